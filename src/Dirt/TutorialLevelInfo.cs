/*
 * DB description of a tutorial ride: scene, bots, track, lock conditions and rewards, exposed
 * through the lock, reward and playable interfaces. GetModule and GetEntry both resolve through
 * the Tutorial module, so lookups from this info land on that module's level entries.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
    [DBText("Title")]
    public class TutorialLevelInfo : DBItem, ICompletable, ILockable, IPlayableInfo,
        IRewardableSource, ICurrencyRewardableSource, IUnique
    {
        [NotNullField]
        [DBItemMetaField]
        public RideSceneInfo sceneInfo;
        [DBItemMetaField]
        public int botsCount;
        public bool backToMap;

        [NotNullField]
        [DBItemMetaField]
        public string track;
        [DBItemMetaField]
        public int trackLength;

        [NotNullField]
        [DBItemMetaField]
        public ItemLockData[] lockItems;
        [NotNullField]
        [DBItemMetaField]
        public CustomRewardData[] rewardItems;
        [NotNullField]
        [DBItemMetaField]
        public CurrencyRewardData[] rewardCurrencies;

        ItemLockData[] ILockable.lockItems { get { return lockItems; } }
        CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies { get { return rewardCurrencies; } }
        CustomRewardData[] IRewardableSource.rewardItems { get { return rewardItems; } }

        IPlayableModuleBase IPlayableInfo.GetModule() { return AppModules.GetInstance<Tutorial>(); }

        /// <summary>
        /// The returned entry is the TutorialLevelEntry created in Tutorial.Init for this info.
        /// </summary>
        ICompletableEntry ICompletable.GetEntry() { return AppModules.GetInstance<Tutorial>().GetItemEntry(this); }

        /// <summary>
        /// Maps IUnique.name to the DB item name.
        /// </summary>
        string IUnique.name { get { return base.name; } }

    }
}
