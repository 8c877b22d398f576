/*
 * Packs a color into one 32-bit number, 8 bits per channel in the order red, green, blue, alpha
 * (0xRRGGBBAA), and unpacks it again.
 */
using UnityEngine;

namespace Vellatix
{
	public static class ColorUtils
	{
		public static int ColorToInt32(Color color)
		{
			return (ToByte(color.r) << 24) | (ToByte(color.g) << 16) | (ToByte(color.b) << 8) | ToByte(color.a);
		}

		public static Color Int32ToColor(int value)
		{
			return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
		}

		private static int ToByte(float channel)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
		}
	}
}
