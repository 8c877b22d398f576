/*
 * Usage counter for one tutorial action. currentUsageCount is compared against the synced count to
 * detect changes and against maxUsageCount to allow use.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class TutorialActionEntry : DBItemEntry<TutorialActionInfo>
    {
        public int currentUsageCount;
        public int syncedUsageCount;

        public TutorialActionEntry(TutorialActionInfo info)
            : base(info)
        {
        }

        public bool changed { get { return currentUsageCount != syncedUsageCount; } }

        public bool canUse { get { return currentUsageCount < info.maxUsageCount; } }
        
        public void Reload()
        {
            // Takes the larger count, so synced 0 with a locally saved 1 gives 1.
            currentUsageCount = Mathf.Max(syncedUsageCount, info.settings.GetInt32("count"));
        }

        public void SaveLocal()
        {
            info.settings.Set("count", currentUsageCount);
            DBSettingsUtils.UpdateSettings(info);
        }
    }
}
