using System;
using UnityEngine;

namespace Vellatix.Notifications {
public class RemoteNotificationsTest : RemoteNotifications
{
	protected override void PlatfromInitialize()
	{
		RemoteRegistrationSucceeded("test-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// The platform's message with a received notification (sent to this object as a native plugin would).
	/// </summary>
	private void PlatformNotificationReceived(object data)
	{
		Debug.LogFormat("Remote notification received: {0}", data);
		OnRemoteNotificationReceived(data);
	}
}
}
