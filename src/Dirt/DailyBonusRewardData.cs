/*
 * Serializable reward data that adds a per-row multiplier to CustomRewardData.
 */
using System;

namespace Vellatix.Dirt
{
[Serializable]
public class DailyBonusRewardData : CustomRewardData
{
    [DBItemMetaField]
    public float rowMultiplier;
}
}
