// Stand-in for NGUI's UITexture: keeps the texture, draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
