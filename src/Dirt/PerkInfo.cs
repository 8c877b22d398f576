/*
 * Database perk item with minimum and maximum values stored as metadata.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	[DBText("Description")]
	public class PerkInfo : DBItem
	{
		[DBItemMetaField]
		public float minValue;
		[DBItemMetaField]
		public float maxValue;
	}
}
