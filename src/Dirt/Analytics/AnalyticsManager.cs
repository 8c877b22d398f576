/*
 * Creates one analytics platform object for each AnalyticsPlatformInfo that is implemented here
 * (its own prefab, or that of its supported implementation, cloned under this module) and hands
 * it out by its info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsManager : MonoBehaviour
	{
		readonly Dictionary<AnalyticsPlatformInfo, AnalyticsPlatform> _platforms = new Dictionary<AnalyticsPlatformInfo, AnalyticsPlatform>();

		void Awake()
		{
			foreach (var platformInfo in DB.GetItems<AnalyticsPlatformInfo>().Where(i => i.Implemented()))
			{
				var implementation = platformInfo.GetSupportedImplementationOrSelf();
				var prefab = DBUtils.LoadPrefab<AnalyticsPlatform>(implementation);
				if (prefab == null)
				{
					Debug.LogErrorFormat("No analytics platform prefab for {0}", implementation);
					continue;
				}

				var platform = prefab.Clone();
				platform.name = platformInfo.name;
				platform.transform.ResetPRS(transform);
				_platforms.AddOrSet(platformInfo, platform);
			}
		}

		/// <summary>
		/// Null when the platform is not supported here.
		/// </summary>
		public AnalyticsPlatform GetPlatform(AnalyticsPlatformInfo platformInfo)
		{
			return platformInfo == null ? null : _platforms.GetValue(platformInfo);
		}
	}
}
