/*
 * Tutorial progress module. It builds one level entry per TutorialLevelInfo and one usage entry
 * per TutorialActionInfo from the DB, refreshes them on profile reload, picks the next playable
 * level, and saves changed action counts locally. CheckLockItems is a separate MonoBehaviour that
 * exposes its lockItems through ILockable, so LocakableUtils can report it as locked or unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
    public class CheckLockItems : MonoBehaviour, ILockable
    {
        ItemLockData[] ILockable.lockItems { get { return lockItems; } }

        public bool locked { get { return LocakableUtils.IsLocked(this); } }

        public bool unlocked { get { return LocakableUtils.IsUnlocked(this); } }

        public ItemLockData[] lockItems;
    }

    public class Tutorial : PlayableModule<TutorialLevelInfo, TutorialLevelEntry>
    {
        private Dictionary<TutorialActionInfo, TutorialActionEntry> _tutorialActions = new Dictionary<TutorialActionInfo, TutorialActionEntry>();

        public TutorialLevelInfo currentTutorialLevel
        {
            get
            {
                // The order of items decides which level comes next: the first one that is both
                // unlocked and uncompleted. The result is null when every level is completed or
                // locked.
                return items.FirstOrDefault(l => l.IsUncompleted() && l.IsUnlocked());
            }
        }

        protected override void Init()
        {
            foreach (var info in DB.GetItems<TutorialLevelInfo>())
            {
                AddItemEntry(new TutorialLevelEntry(info));
            }

            foreach (var info in DB.GetItems<TutorialActionInfo>())
            {
                // Dictionary.Add throws on a duplicate key, so each action info may appear only
                // once.
                _tutorialActions.Add(info, new TutorialActionEntry(info));
            }
        }

        /// <summary>
        /// reset is not used. Level completion comes from the server data, and action counts are
        /// recomputed from their synced and locally saved values.
        /// </summary>
        public override void Reload(bool reset, ServerProfileData data)
        {
            entries.ForEach(l => l.Reload(data));

            ReloadTutorailActions();
        }

        public void ReloadTutorailActions()
        {
            _tutorialActions.Values.ForEach(a => a.Reload());
        }

        /// <summary>
        /// Does nothing when currentTutorialLevel is null.
        /// </summary>
        public void StartNextTutorialLevel()
        {
            var level = currentTutorialLevel;
            if (level == null)
            {
                return;
            }

            Play(level, true);
        }

        public TutorialActionEntry GetActionEntry(TutorialActionInfo info)
        {
            return _tutorialActions.GetValue(info);
        }

        public void SyncTutorialActions()
        {
            // Only entries whose current count differs from the synced count are written.
            SyncLocalActions(_tutorialActions.Values);
        }

        private void SyncLocalActions(ICollection<TutorialActionEntry> list)
        {
            foreach (var item in list)
            {
                if (item.changed)
                {
                    item.SaveLocal();
                }
            }
        }
    }
}
