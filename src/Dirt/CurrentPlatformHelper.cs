/*
 * The current platform's links (rate us, support, app update) and the options sent with the
 * server login; each platform's module prefab sets its own values.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CurrentPlatformHelper : MonoBehaviour
	{
		public string[] loginOptions;

		/// <summary>
		/// Empty when the platform has no store page to rate the game.
		/// </summary>
		public string rateUsUrl;

		public string supportLink;
		public string appUpdateUrl;
	}
}
