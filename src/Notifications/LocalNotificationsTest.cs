using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Notifications {
public class LocalNotificationsTest : LocalNotifications
{
	private readonly List<LocalNotificationData> _scheduledNotifications = new List<LocalNotificationData>();

	/// <summary>
	/// The notifications scheduled since the last clear.
	/// </summary>
	public IList<LocalNotificationData> scheduledNotifications
	{
		// Callers get a read-only view, so they cannot add or remove entries.
		get { return _scheduledNotifications.AsReadOnly(); }
	}

	protected override void PlatfromClearNotifactions()
	{
		Debug.LogFormat("Clear {0} local notifications", _scheduledNotifications.Count);
		_scheduledNotifications.Clear();
	}

	protected override void PlatformScheduleNotification(LocalNotificationData notificationData)
	{
		_scheduledNotifications.Add(notificationData);
		Debug.LogFormat("Local notification in {0} s: {1} / {2} / {3} ({4})", notificationData.seconds,
			notificationData.title, notificationData.subtitle, notificationData.tickerText, notificationData.extraData);
	}
}
}
