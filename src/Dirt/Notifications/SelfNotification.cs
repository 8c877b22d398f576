/*
 * Base for notifications that schedule themselves: Awake loads the matching SelfNotificationInfo,
 * subclasses compute a delay, and Create fills in the Title and SubTitle texts before handing the
 * data to LocalNotifications.
 */
using System;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public abstract class SelfNotification : MonoBehaviour
	{
		public SelfNotificationInfo info { get; private set; }

		private void Awake()
		{
			this.info = DBUtils.GetDBItem<SelfNotificationInfo>(this);
		}

		protected void CreateAt(DateTime dateTime)
		{
			// The delay counts from SyncTime.serverTimer.now and truncates: a target 90.7 s ahead
			// gives 90.
			int num = (int)(dateTime - SyncTime.serverTimer.now).TotalSeconds;
			this.Create(num);
		}

		protected void Create(int seconds)
		{
			// Zero or negative delays schedule nothing.
			if (seconds > 0)
			{
				LocalNotificationData dataInfo = new LocalNotificationData
				{
					seconds = seconds,
					title = this.info.GetText("Title"),
					subtitle = this.info.GetText("SubTitle")
				};
				this.Create(dataInfo);
			}
		}

		protected void Create(LocalNotificationData data)
		{
			AppModules.GetInstance<Vellatix.Notifications.LocalNotifications>().ScheduleNotification(data);
		}

		public abstract void CreateNotification();
	}
}
