/*
 * Spine texture filtering modes: nearest, linear, and the mipmap combinations.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
