/*
 * Turns remote push notifications into game events: while enabled it listens on
 * RemoteNotifications, and a payload containing mpInvite raises notifiedMultiplayerInvitation with
 * the sender name.
 */
using System;
using System.Collections.Generic;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameRemoteNotifications : MonoBehaviour
	{
		public static event Action<string> notifiedMultiplayerInvitation;

		private void Awake()
		{
			this._notifications = base.GetComponent<RemoteNotifications>();
		}

		private void OnEnable()
		{
			RemoteNotifications.remoteNotificationReceived += this.OnRemoteNotificationReceived;
		}

		private void OnDisable()
		{
			RemoteNotifications.remoteNotificationReceived -= this.OnRemoteNotificationReceived;
		}

		private void OnRemoteNotificationReceived(RemoteNotificationData notification)
		{
			// The payload must be a Dictionary<string, object> or the cast throws; an invite
			// without senderName throws KeyNotFoundException.
			Dictionary<string, object> dictionary = (Dictionary<string, object>)notification.data;
			if (dictionary.ContainsKey("mpInvite"))
			{
				string obj = dictionary["senderName"].ToString();
				CommonUtils.SafeInvoke<string>(GameRemoteNotifications.notifiedMultiplayerInvitation, obj);
			}
		}

		private RemoteNotifications _notifications;
	}
}
