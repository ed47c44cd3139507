// Stand-in for NGUI's UIPanel: keeps depth and clip offset, draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
}
