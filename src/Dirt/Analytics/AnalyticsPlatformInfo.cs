/*
 * Database entry for one analytics platform; its DBPrefab attribute ties it to AnalyticsPlatform.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	[DBPrefab(typeof(AnalyticsPlatform), true)]
	public class AnalyticsPlatformInfo : DBItem
	{
	}
}
