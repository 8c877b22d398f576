/*
 * Formats a duration as hours, minutes and seconds with no localized text; hours are not wrapped,
 * so 26 hours 5 minutes gives 26:05:00.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt.Text
{
	public class CustomLocalizationTimeHmsFormat : CustomLocalizationTime
	{
		public override void LoadText(Dictionary<string, string> text)
		{
		}

		public override string GetTimeTitle(TimeSpan time)
		{
			var hours = (int)time.TotalHours;
			var minutes = time.Minutes;
			var seconds = time.Seconds;
			return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		}
	}
}
