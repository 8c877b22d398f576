/*
 * Schedules a notification daysAfter days past the current season's end, skipped without season
 * data; secondsBeforeEnd 3600 with daysAfter 1 gives 90000 s.
 */
using System;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationSeasonFinish : SelfNotification
	{
		public override void CreateNotification()
		{
			RankedSeasons instance = AppModules.GetInstance<RankedSeasons>();
			if (instance.hasSeasonData)
			{
				SeasonData currentSeasonData = instance.currentSeasonData;
				double secondsFromDays = TimeSpan.FromDays(this.daysAfter).TotalSeconds;
				double seconds = currentSeasonData.secondsBeforeEnd + secondsFromDays;
				this.Create((int)seconds);
			}
		}

		public int daysAfter;
	}
}
