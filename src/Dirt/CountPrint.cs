/*
 * Turns an integer count into display text; subclasses override Print to show it raw, through a
 * format string, scaled by a ratio, or as hours, minutes and seconds.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CountPrint : MonoBehaviour
	{
		public virtual string Print(int count)
		{
			return count.ToString();
		}
	}

	public class CountPrintFormat : CountPrint
	{
		public string format = "{0}";

		public override string Print(int count)
		{
			return string.Format(format, count);
		}
	}

	public class CountPrintRatio : CountPrint
	{
		public float ratio;

		public override string Print(int count)
		{
			return (Mathf.RoundToInt(count * ratio)).ToString();
		}
	}

	public class CountPrintTime : CountPrint
	{
		public override string Print(int count)
		{
			var timeSpan = TimeSpan.FromSeconds(count);
			// Hours are not wrapped at 24: 90000 seconds prints 25:00:00.
			return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}
}
