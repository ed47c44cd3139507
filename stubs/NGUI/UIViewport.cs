// Stand-in for NGUI's UIViewport: keeps the camera it follows, draws nothing.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
}
