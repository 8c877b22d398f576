/*
 * Database record for a quest type, with a custom-action flag.
 */
using Vellatix.Json;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBText("Description")]
	public class QuestTypeInfo : DBItem
	{
		public bool hasCustomAction;
	}
}
