/*
 * Schedules device notifications: Awake instantiates one SelfNotification prefab per
 * SelfNotificationInfo under this object, and CreateNotifications asks each enabled one to
 * schedule itself through the LocalNotifications module.
 */
using System;
using System.Collections.Generic;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class GameLocalNotifications : MonoBehaviour
	{
		private void Awake()
		{
			this._localNotifications = AppModules.GetInstance<Vellatix.Notifications.LocalNotifications>();
			// AddRange enumerates the lazy Select at once, so all prefabs exist after Awake.
			IEnumerable<SelfNotification> collection = DB.GetItems<SelfNotificationInfo>().Select((SelfNotificationInfo i) => DBUtils.InstantiatePrefab<SelfNotification>(i, base.transform));
			this._selfNotifications.AddRange(collection);
		}

		public void ClearNotifactions()
		{
			Debug.Log("Clear local notifications");
			this._localNotifications.ClearNotifactions();
		}

		public void CreateNotifications()
		{
			// Nothing is scheduled until the server profile has loaded.
			if (!AppModules.GetInstance<ServerProfile>().hasData)
			{
				return;
			}
			Debug.Log("Create local notifications");
			this._selfNotifications.Where(new Func<SelfNotification, bool>(this.NotificationEnabled)).ForEach(delegate (SelfNotification s)
			{
				s.CreateNotification();
			});
		}

		private bool NotificationEnabled(SelfNotification notification)
		{
			// An instance counts as enabled when its settingInfo's boolean value is true.
			return notification.info.settingInfo.boolean;
		}

		private List<SelfNotification> _selfNotifications = new List<SelfNotification>();

		private Vellatix.Notifications.LocalNotifications _localNotifications;
	}
}
