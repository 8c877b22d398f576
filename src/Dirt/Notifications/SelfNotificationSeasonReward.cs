/*
 * Schedules a notification hours after the next season starts, skipped without season data;
 * secondBeforeNextStart 600 with hours 2 gives 7800 s.
 */
using System;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationSeasonReward : SelfNotification
	{
		public override void CreateNotification()
		{
			RankedSeasons instance = AppModules.GetInstance<RankedSeasons>();
			if (instance.hasSeasonData)
			{
				SeasonData currentSeasonData = instance.currentSeasonData;
				double secondsFromHours = TimeSpan.FromHours(this.hours).TotalSeconds;
				double seconds = currentSeasonData.secondBeforeNextStart + secondsFromHours;
				this.Create((int)seconds);
			}
		}

		public int hours;
	}
}
