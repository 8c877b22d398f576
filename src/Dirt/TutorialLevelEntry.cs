/*
 * Per-level tutorial state. Only completion is stored, read from server profile data, and the rest
 * forwards to the level info through explicit interface members.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class TutorialLevelEntry : DBItemEntry<TutorialLevelInfo>, IPlayableBaseEntry, ICompletableEntry
    {
        private bool _completed;

        public TutorialLevelEntry(TutorialLevelInfo info)
            : base(info)
        {
        }

        public bool completed { get { return _completed; } }

        ICompletable ICompletableEntry.info { get { return info; } }
        IPlayableInfo IPlayableBaseEntry.info { get { return info; } }
        /// <summary>
        /// Tutorial levels have no index or bike power requirement, so both are fixed at 0.
        /// </summary>
        public int index { get { return 0; } }
        public int minBikePower { get { return 0; } }

        public bool canPlay { get { return info.IsUnlocked() && info.IsUncompleted(); } }

        string IPlayableBaseEntry.title { get { return info.GetTitle(); } }

        ILockable IPlayableBaseEntry.lockSource { get { return info; } }

        public void Reload(ServerProfileData data)
        {
            // completed stays false until the first Reload. Its key comes from GetItemKey with
            // "isCompleted".
            _completed = data.GetBool(GetItemKey("isCompleted"));
        }
    }
}
