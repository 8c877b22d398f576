/*
 * Time module that shows a duration by its largest non-zero unit only, using the localized Day,
 * Hour, Minute and Second texts of its database item.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt.Text
{
	public class CompactLocalizationTime : CustomLocalizationTime
	{
		public const string DayKey = "Day";
		public const string HourKey = "Hour";
		public const string MinuteKey = "Minute";
		public const string SecondKey = "Second";

		public override IEnumerable<string> GetRequiredKeys()
		{
			var info = this.GetDBItem();
            yield return DBText.GetTextKey(info, DayKey);
            yield return DBText.GetTextKey(info, HourKey);
			yield return DBText.GetTextKey(info, MinuteKey);
			yield return DBText.GetTextKey(info, SecondKey);
		}

		public override void LoadText(Dictionary<string, string> text)
		{
		}

		public override string GetTimeTitle(TimeSpan time)
		{
			var info = this.GetDBItem();
			// Example: 1 day 5 hours gives the Day text with 1; 0:03:20 gives the Minute text with
			// 3; a zero span gives the Second text with 0.
			if (time.Days > 0)
			{
				return DBText.GetText(info, DayKey, time.Days);
			}
			if (time.Hours > 0)
			{
				return DBText.GetText(info, HourKey, time.Hours);
			}
			if (time.Minutes > 0)
			{
				return DBText.GetText(info, MinuteKey, time.Minutes);
			}
			return DBText.GetText(info, SecondKey, time.Seconds);
		}
	}
}
