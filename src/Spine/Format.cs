/*
 * Pixel formats a Spine texture page can declare, from single-channel Alpha to RGBA8888.
 */
namespace Spine {
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
