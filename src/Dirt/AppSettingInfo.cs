/*
 * Setting item type whose DBPrefab attribute names AppSetting as its prefab type, titled by its
 * Title text.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBPrefab(typeof(AppSetting))]
	public class AppSettingInfo : SettingInfo
	{

	}
}
