/*
 * Carries one analytics event: its type, its target platform, its name and the raw JSON fields.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsEventData
	{
		public AnalyticEventType eventType;

		public AnalyticsPlatformInfo platformInfo;

		public string eventName;

		public IDictionary<string, object> jsonEventData;
	}
}
