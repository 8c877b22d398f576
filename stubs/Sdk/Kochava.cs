// Stand-in for the Kochava tracker (Kochava.Tracker, Event, EventType): tracked events are written to the log,
// nothing is sent.
using UnityEngine;

namespace Kochava
{
	public enum EventType
	{
		View,
		Purchase
	}

	public class Event
	{
		public readonly EventType eventType;

		public double price;

		public string currency;

		public string name;

		string _receipt;

		public Event(EventType eventType)
		{
			this.eventType = eventType;
		}

		/// <summary>
		/// The signature argument is ignored in this stub, unlike the Kochava SDK, which keeps it
		/// with the receipt data.
		/// </summary>
		public void setReceiptFromGooglePlayStore(string receiptData, string signature)
		{
			_receipt = receiptData;
		}

		public override string ToString()
		{
			return eventType + " name=" + name + " price=" + price + " " + currency + (_receipt != null ? " receipt=" + _receipt : string.Empty);
		}
	}

	public static class Tracker
	{
		static bool _initialized;

		public static void Initialize()
		{
			_initialized = true;
			Debug.Log("Kochava: tracker initialized (not sending)");
		}

		public static void SendEvent(Event kochavaEvent)
		{
			Log(kochavaEvent.ToString());
		}

		public static void SendEvent(string eventName)
		{
			Log(eventName);
		}

		static void Log(string text)
		{
			if (!_initialized)
				Debug.LogWarning("Kochava: event before Initialize: " + text);
			else
				Debug.Log("Kochava: event " + text);
		}
	}
}
