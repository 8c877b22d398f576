/*
 * Entry point for analytics events that arrive as JSON. ParseAndSendEvent builds an
 * AnalyticsEventData from the platform, eventType and eventName fields and passes it to the
 * platform that AnalyticsManager returns. It then raises sentEventData so listeners such as
 * AnalyticsEventDuplicator can react.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
    public class ServerAnalyticsManager : MonoBehaviour
    {
        public static event Action<AnalyticsEventData> sentEventData;

        public static void ParseAndSendEvent(IDictionary<string, object> jsonEventData)
        {
            AnalyticsPlatformInfo platformInfo = jsonEventData.GetDBItem<AnalyticsPlatformInfo>("platform", null);
            // An event whose platform field does not resolve to a database item is dropped before
            // anything is sent.
            if (platformInfo == null)
            {
                return;
            }
            string eventTypeName = jsonEventData.GetString("eventType", string.Empty);
            AnalyticEventType result;
            // An eventType string that does not parse to AnalyticEventType drops the event
            // quietly.
            if (!eventTypeName.TryParseEnum(true, out result))
            {
                return;
            }
            string eventName = jsonEventData.GetString("eventName", string.Empty);
            AnalyticsEventData analyticsEventData = new AnalyticsEventData
            {
                platformInfo = platformInfo,
                eventType = result,
                eventName = eventName,
                jsonEventData = jsonEventData
            };
            SendEvent(analyticsEventData);
            // This fires even when SendEvent found no platform for the event.
            ServerAnalyticsManager.sentEventData.SafeInvoke(analyticsEventData);
        }

        public static void SendEvent(AnalyticsEventData eventData)
        {
            AnalyticsPlatformInfo platformInfo = eventData.platformInfo;
            AnalyticsPlatform platform = AppModules.GetInstance<AnalyticsManager>().GetPlatform(platformInfo);
            if (platform == null)
            {
                return;
            }
            platform.SendEvent(eventData);
        }
    }
}
