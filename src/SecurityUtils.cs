/*
 * Random numbers drawn from the cryptographic generator, with a new RNGCryptoServiceProvider for
 * each draw.
 */
using System;
using System.Security.Cryptography;

namespace Vellatix
{
	public static class SecurityUtils
	{
		public static float GetRandomValue()
		{
			return (float) NextDouble();
		}

		public static int GetRandomValue(int min, int max)
		{
			if (min > max)
			{
				throw new ArgumentOutOfRangeException("min");
			}

			return (int) (min + (long) (((long) max - min)*NextDouble()));
		}

		public static long GetRandomValue(long min, long max)
		{
			var value = NextDouble();
			return min + (long) ((max - min)*value);
		}

		private static double NextDouble()
		{
			var bytes = new byte[8];
			using (var generator = new RNGCryptoServiceProvider())
			{
				generator.GetBytes(bytes);
			}

			// Keeps the top 53 of 64 random bits, a double's mantissa width, and divides by 2^53,
			// giving a value from 0 up to but below 1.
			return (BitConverter.ToUInt64(bytes, 0) >> 11)/(double) (1UL << 53);
		}
	}
}
