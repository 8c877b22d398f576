/*
 * Copies analytics events sent to other platforms onto the platform component on this GameObject.
 * While enabled it listens to ServerAnalyticsManager. An event is sent again under this platform
 * when its source platform and type match an entry in events, and its name and JSON data stay as
 * they are.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	[RequireComponent(typeof(AnalyticsPlatform))]
	public class AnalyticsEventDuplicator : MonoBehaviour
	{
		[Serializable]
		public class EventInfo
		{
			[NotNullField]
			public AnalyticsPlatformInfo platformInfo;

			public AnalyticEventType eventType;
		}

		public EventInfo[] events;

		private AnalyticsPlatform _platform;

		private void Awake()
		{
			_platform = GetComponent<AnalyticsPlatform>();
		}

		private void OnEnable()
		{
			ServerAnalyticsManager.sentEventData += OnSentEvent;
		}

		private void OnDisable()
		{
			ServerAnalyticsManager.sentEventData -= OnSentEvent;
		}

		private void OnSentEvent(AnalyticsEventData eventData)
		{
			// Events that already target this platform are skipped, so it never gets them twice.
			if (eventData.platformInfo == _platform.info)
			{
				return;
			}
			if (!events.Any((EventInfo i) => i.platformInfo == eventData.platformInfo && i.eventType == eventData.eventType))
			{
				return;
			}
			_platform.SendEvent(new AnalyticsEventData
			{
				platformInfo = _platform.info,
				eventType = eventData.eventType,
				eventName = eventData.eventName,
				jsonEventData = eventData.jsonEventData
			});
		}
	}
}
