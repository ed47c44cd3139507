// Stand-in for NGUI's UIScrollView: holds its scroll bar, scrolls nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
}
