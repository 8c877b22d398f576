/*
 * Shows a rewarded ad for an AdsTargetInfo and then sends the target's server command, whose
 * callback (set by the caller) shows the reward. The game carries no ad network: PlatformShowAds
 * reports every ad as not shown, and then the command is not sent but finished as failed, so the
 * caller's callback runs with a false result flag and grants nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Ads
{
	public class GameAds : MonoBehaviour
	{
		public const string AdsNotShownError = "Ads not shown";

		public Coroutine ShowAds(AdsTargetInfo ads, ServerCommand command)
		{
			return StartCoroutine(C_ShowAds(ads, command));
		}

		IEnumerator C_ShowAds(AdsTargetInfo ads, ServerCommand command)
		{
			bool? shown = null;
			PlatformShowAds(ads, r => shown = r);

			while (shown == null)
				yield return 0;

			if (shown.Value)
			{
				yield return command.start();
				yield break;
			}

			Debug.LogWarningFormat("Ads for {0} not shown", ads);
			var result = new Hash();
			result.Set("result", false);
			result.Set("error", AdsNotShownError);
			command.result = result;
			command.hasError = true;
			command.done = true;
			command.finished = true;
			CommonUtils.SafeInvoke(command.callback);
			CommonUtils.SafeInvoke(command.argumentedCallback, command);
		}

		/// <summary>
		/// Shows the ad and reports whether it was watched to the end.
		/// </summary>
		protected virtual void PlatformShowAds(AdsTargetInfo ads, Action<bool> completed)
		{
			Debug.Log("No ads network: ads not shown");
			completed(false);
		}
	}
}
