/*
 * Platform-neutral front for local notifications. Public calls forward to virtual hooks, and the
 * initialise hook runs in Awake. The clear and schedule hooks throw unless a subclass overrides
 * them.
 */
using System;
using UnityEngine;

namespace Vellatix.Notifications {
public abstract class LocalNotifications : MonoBehaviour
{
	private void Awake()
	{
		PlatfromInitialize();
	}

	protected virtual void PlatfromInitialize()
	{}

	public void ClearNotifactions()
	{
		PlatfromClearNotifactions();
	}

	protected virtual void PlatfromClearNotifactions()
	{
		throw new NotImplementedException();
	}

	public void ScheduleNotification(LocalNotificationData notificationData)
	{
		PlatformScheduleNotification(notificationData);
	}

	protected virtual void PlatformScheduleNotification(LocalNotificationData notificationData)
	{
		throw new NotImplementedException();
	}
}
}
