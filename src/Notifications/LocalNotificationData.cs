/*
 * Plain data for one local notification; seconds is the delay before it fires.
 */
using UnityEngine;

namespace Vellatix.Notifications {
public class LocalNotificationData
{
	public int seconds;
	public string title;
	public string subtitle;
	public string tickerText;
	public string extraData;
	}
}
