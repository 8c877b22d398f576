/*
 * Database stat with an optional parent, a progress curve, min/max bounds and a bike power factor
 * of 1.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class StatInfo : DBItem
	{
		public StatInfo parent;
		
		public AnimationCurve progressCurve;
		
		public float minValue;
		public float maxValue;
		
		public float bikePower = 1.0f;
	}
}
