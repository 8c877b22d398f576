/*
 * Sends analytics through the Kochava tracker. Init initializes the tracker, Start sends one View
 * event, and design events are sent by name alone, with their value ignored.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt.Analytics
{
    public class KochavaPlatformImplementation : AnalyticsPlatform
    {
        protected override void Init()
        {	
            Kochava.Tracker.Initialize();
        }

        private void Start()
        {
            var kochavaEvent = new Kochava.Event(Kochava.EventType.View);
            Kochava.Tracker.SendEvent(kochavaEvent);
        }
		
        public override void SendDesignEvent(string eventName, object value)
        {
            Kochava.Tracker.SendEvent(eventName);
        }
    }
}
