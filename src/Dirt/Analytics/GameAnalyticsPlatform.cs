/*
 * Analytics platform whose senders write each resource or design call as a formatted log line
 * through DebuggableUtils. Resource events are tagged Sink or Source and use the currency's name.
 */
using System;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	public class GameAnalyticsPlatform : AnalyticsPlatform
	{
		public override void SendSinkEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
			DebuggableUtils.LogFormat(this, "addResourceEvent({0},{1},{2},{3},{4})", new object[]
			{
				"Sink",
				currency.name,
				count,
				eventName,
				contextItem
			});
		}

		public override void SendSourceEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
			DebuggableUtils.LogFormat(this, "addResourceEvent({0},{1},{2},{3},{4})", new object[]
			{
				"Source",
				currency.name,
				count,
				eventName,
				contextItem
			});
		}

		public override void SendDesignEvent(string eventName, object value)
		{
			if (value == null)
			{
				DebuggableUtils.LogFormat(this, "addDesignEvent({0})", new object[]
				{
					eventName
				});
				return;
			}
			// A non-null value goes through Convert.ToSingle, so an int 2 is logged as 2. A value
			// that cannot be converted makes the call throw.
			float num = Convert.ToSingle(value);
			DebuggableUtils.LogFormat(this, "addDesignEventWithValue({0},{1})", new object[]
			{
				eventName,
				num
			});
		}
	}
}
