// Stand-in for NGUI's UISprite: keeps the sprite name, draws nothing.
public class UISprite : UIWidget
{
	public string spriteName;
}
