/*
 * Presents a GlobalRankedLevelInfo as an IPlayableBaseEntry. Title, unlock state and lock source
 * are all read from the info itself, while index and minBikePower are fixed at zero, so there is
 * no bike power requirement.
 */
using System;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt
{
	public class GlobalRankedLevelEntry : DBItemEntry<GlobalRankedLevelInfo>, IPlayableBaseEntry
	{
		public GlobalRankedLevelEntry(GlobalRankedLevelInfo info) : base(info)
		{}
		
		IPlayableInfo IPlayableBaseEntry.info
		{ get { return info; } }
		
		public int index
		{ get { return 0; } }
		        
		bool IPlayableBaseEntry.canPlay
		{ get { return info.IsUnlocked(); } }

		int IPlayableBaseEntry.minBikePower
		{ get { return 0; } }
		
		string IPlayableBaseEntry.title
		{ get { return info.GetTitle(); } }

		ILockable IPlayableBaseEntry.lockSource
		{ get { return info; } }
	}
}
