/*
 * Database entry for a game currency, with its conversion ratio and reward presentation. The
 * explicit interface members expose its type, colour info and base name to reward and uniqueness
 * consumers.
 */
using UnityEngine;

namespace Vellatix.Dirt {
[DBText("Title")]
public class GameCurrencyInfo : ScoreCounterInfo, IRewardableItem, IUnique
{
    [DBItemMetaField]
    public float absoluteRatio;

    [DBItemMetaField]
    public GameCurrencyInfo convertResource;

    [NotNullField]
    [DBItemMetaField]
    public RewardItemType type;

    [NotNullField]
    public ItemColorInfo itemColorInfo;

    RewardItemType IRewardableItem.type { get { return type; } }

    ItemColorInfo IRewardableItem.itemColorInfo { get { return itemColorInfo; } }

    string IUnique.name { get { return base.name; } }
}

}
