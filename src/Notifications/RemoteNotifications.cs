/*
 * Turns platform push-notification callbacks into static events. Awake calls the overridable
 * PlatfromInitialize, where a subclass starts platform registration. Later, platform code reports
 * back through the protected Remote* and OnRemoteNotificationReceived methods, which set the
 * registration state and raise the events. Because the events are static, subscribers hear from
 * every instance.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Vellatix.Notifications
{
	public class RemoteNotificationData
	{
		public DateTime time;
		public object data;
	}

	public abstract class RemoteNotifications : MonoBehaviour
	{
		#region Static members

		public static event Action registrationCompleted;
		public static event Action<RemoteNotificationData> remoteNotificationReceived;

		#endregion

		#region Instance members

		/// <summary>
		/// Filled only while saveNotifications is true; emptied only by ClearNotifications.
		/// </summary>
		private readonly List<RemoteNotificationData> _notifications = new List<RemoteNotificationData>() ;

		public bool saveNotifications;

		public string registrationId { get; private set; }
		public string registrationError { get; private set; }
		public bool isInited { get; private set; }

		public IEnumerable<RemoteNotificationData> notifications
		{
			// Wrapped read-only, so callers cannot add or remove entries.
			get { return _notifications.AsReadOnly(); }
		}

		private void Awake()
		{
			PlatfromInitialize();
		}

		protected virtual void PlatfromInitialize()
		{
		}

		protected void OnRemoteNotificationReceived(object obj)
		{
			// Stamped with local time at arrival.
			var notification = new RemoteNotificationData()
			{
				time = DateTime.Now,
				data = obj
			};

			if (saveNotifications)
			{
				_notifications.Add(notification);
			}

			CommonUtils.SafeInvoke(remoteNotificationReceived, notification);
		}

		protected void RemoteRegistrationSucceeded(string id)
		{
			Debug.Log("Remote registration succeeded: " + id);
			registrationId = id;
			registrationError = null;
			// Set on failure as well, so isInited only means registration has finished;
			// registrationError tells success from failure.
			isInited = true;

			CommonUtils.SafeInvoke(registrationCompleted);
		}

		protected void RemoteRegistrationFailed(string error)
		{
			Debug.LogWarning("Remote registration failed: " + error);
			registrationId = null;
			registrationError = error;
			isInited = true;

			CommonUtils.SafeInvoke(registrationCompleted);
		}

		public void ClearNotifications()
		{
			_notifications.Clear();
		}
		#endregion
	}
}
