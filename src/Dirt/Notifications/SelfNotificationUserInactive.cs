/*
 * Schedules a notification days from now; days 3 gives 259200 s.
 */
using System;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationUserInactive : SelfNotification
	{
		public override void CreateNotification()
		{
			int seconds = (int)TimeSpan.FromDays(this.days).TotalSeconds;
			this.Create(seconds);
		}

		public int days;
	}
}
