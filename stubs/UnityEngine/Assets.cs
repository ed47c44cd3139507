// Stands in for Unity's asset types (TextAsset, Texture, Texture2D, RenderTexture, Material, Shader, AudioClip, AnimationClip with its AnimationEvents, Sprite): blank, nothing is drawn or played.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; } = 1;
		public virtual int height { get; protected set; } = 1;
		public TextureWrapMode wrapMode { get; set; }
	}

	// Pixels are kept so what a script writes it can read back; encoding gives the raw pixel bytes.
	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		void Resize(int w, int h) { this.width = w; this.height = h; m_pixels = new Color[w * h]; }
		public void SetPixel(int x, int y, Color color) { m_pixels[y * width + x] = color; }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public byte[] EncodeToPNG() { return Encode(); }
		public byte[] EncodeToJPG() { return Encode(); }
		byte[] Encode()
		{
			var b = new byte[m_pixels.Length * 4];
			for (int i = 0; i < m_pixels.Length; i++)
			{
				Color c = m_pixels[i];
				b[i * 4] = (byte)(c.r * 255); b[i * 4 + 1] = (byte)(c.g * 255); b[i * 4 + 2] = (byte)(c.b * 255); b[i * 4 + 3] = (byte)(c.a * 255);
			}
			return b;
		}
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		// Nothing is drawn, so a shader property has nowhere to go.
		public bool HasProperty(string propertyName) { return true; }
		public void SetFloat(string propertyName, float value) { }
		public void SetInt(string propertyName, int value) { }
	}

	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class AnimationClip : Object
	{
		internal readonly System.Collections.Generic.List<AnimationEvent> m_events = new System.Collections.Generic.List<AnimationEvent>();
		public float length { get { return 1f; } }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	// A call by name that a clip makes on its object at a time of the clip.
	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class Sprite : Object { }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }
}
