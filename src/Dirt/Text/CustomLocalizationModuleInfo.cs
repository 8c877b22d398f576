/*
 * Database entry for a localization module prefab; priority orders creation.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Text
{
	[DBPrefab(typeof(CustomLocalizationModule))]
	public class CustomLocalizationModuleInfo : DBItem
	{
		public int priority;
	}
}
