/*
 * Base component for one analytics backend. Awake finds its AnalyticsPlatformInfo database entry
 * and then calls the Init hook. SendEvent reads typed fields out of the event JSON and passes them
 * to one of three virtual senders, which do nothing here and are overridden by concrete platforms.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsPlatform : MonoBehaviour, IDebuggable
	{
		[SerializeField]
		private DebugSettings _debugSettings;
		private AnalyticsPlatformInfo _info;

		public AnalyticsPlatformInfo info
		{
			get
			{
				return _info;
			}
		}

		public DebugSettings debugSettings
		{
			get
			{
				return _debugSettings;
			}
		}

		private void Awake()
		{
			_info = DBUtils.GetDBItem<AnalyticsPlatformInfo>(this);
			Init();
		}

		protected virtual void Init()
		{
		}

		public virtual void SendEvent(AnalyticsEventData eventData)
		{
			IDictionary<string, object> jsonEventData = eventData.jsonEventData;
			AnalyticEventType eventType = eventData.eventType;
			string eventName = eventData.eventName;
			switch (eventType)
			{
				case AnalyticEventType.ResourceSource:
					// Resource events read currency, count and contextItem, with null, 0 and an
					// empty string given as defaults.
					SendSourceEvent(eventName, jsonEventData.GetDBItem<GameCurrencyInfo>("currency", null), jsonEventData.GetInt32("count", 0), jsonEventData.GetString("contextItem", string.Empty));
					break;

				case AnalyticEventType.ResourceSink:
					SendSinkEvent(eventName, jsonEventData.GetDBItem<GameCurrencyInfo>("currency", null), jsonEventData.GetInt32("count", 0), jsonEventData.GetString("contextItem", string.Empty));
					break;

				case AnalyticEventType.Design:
					// Design events forward only the raw value field, null by default, so an
					// override can tell a bare event from one that carries a value.
					SendDesignEvent(eventName, jsonEventData.GetValue("value", null));
					break;

				// Any other event type logs a warning and sends nothing.
				default:
					Debug.LogWarningFormat("Unkown event type: {0}", new object[]
					{
						eventType
					});
					break;
			}
		}

		public virtual void SendSinkEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
		}

		public virtual void SendSourceEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
		}

		public virtual void SendDesignEvent(string eventName, object value)
		{
		}
	}
}
