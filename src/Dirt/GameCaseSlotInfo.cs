/*
 * Database item for one case slot, carrying its integer index.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class GameCaseSlotInfo : DBItem
	{
		[DBItemMetaField]
		public int index;
	}
}
