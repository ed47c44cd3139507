/*
 * The three texture wrap modes, numbered 0 to 2 in declaration order.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
