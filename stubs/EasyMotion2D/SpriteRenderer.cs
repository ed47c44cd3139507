// Stands in for EasyMotion2D's SpriteRenderer and SpriteTransform: the renderer keeps its colour, depth and render mode and draws nothing.
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteRenderer : MonoBehaviour
	{
		public Color color = Color.white;   // a field, as the scripts write color.a
		public int depth { get; set; }
		public Material renderMode { get; set; }

		// A blank renderer has no attached sprites and no bones.
		public Sprite GetAttachSprite(int index)
		{
			return null;
		}

		public SpriteTransform GetSpriteTransform(string name)
		{
			return null;
		}
	}

	public class SpriteTransform
	{
		public Vector2 position;
	}
}
