/*
 * Holds numbers in memory only as values XORed with a random per-instance key and decodes them on
 * each read.
 */
using System;
using UnityEngine;

namespace Vellatix
{
	public class SafeFloat
    {
        private readonly int _key;
        private readonly int _round;
        private int _rationalPart;
        private int _irrationalPart;

		public SafeFloat(int round)
        {
            _key = SecurityUtils.GetRandomValue(0, int.MaxValue);
			// The rounding digits are clamped to 0..9 and stored as a power of ten.
			_round = (int) UnityEngine.Mathf.Pow(10f, UnityEngine.Mathf.Clamp(round, 0, 9));
            value = 0f;
        }

		public float value
        {
			get
            {
                var rational = _rationalPart ^ _key;
				var irrational = _irrationalPart ^ _key;
				return rational + ((float) irrational)/_round;
            }

			set
            {
				// Splits the value into its floor and a rounded, scaled fraction. With round 2,
				// 3.147 stores 3 and 15 and reads back as 3.15; -1.25 stores -2 and 75 and reads
				// back as -1.25.
				var rational = UnityEngine.Mathf.FloorToInt(value);
				var currency = UnityEngine.Mathf.RoundToInt((value - rational)*_round);
				_irrationalPart = currency ^ _key;
				_rationalPart = rational ^ _key;
            }
        }
    }

	[Serializable]
	public class SafeInt32
	{
		/// <summary>
		/// Both fields are serialized, so the key travels with the encoded value and a restored
		/// instance still decodes correctly.
		/// </summary>
		[SerializeField] 
		private int _codeKey;

		[SerializeField]
		private int _value;

		public SafeInt32()
		{
			_codeKey = SecurityUtils.GetRandomValue(0, int.MaxValue);
			value = 0;
		}

		public int value
		{
			get
			{
				var value = _value ^ _codeKey;
				return value;
			}
			set
			{
				_value = value ^ _codeKey;
			}
		}
	}

	public class SafeInt64
	{
		private readonly long _codeKey;
		private long _value;

		public SafeInt64()
		{
			_codeKey = SecurityUtils.GetRandomValue(0, long.MaxValue);
			value = 0;
		}

		public long value
		{
			get
			{
				var value = _value ^ _codeKey;
				return value;
			}
			set { _value = value ^ _codeKey; }
		}
	}
}
