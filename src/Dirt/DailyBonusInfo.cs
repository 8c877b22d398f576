/*
 * Database item defining a daily bonus: its cooldown in seconds, its slots, ads target and lock
 * requirements. lockItems is also served through ILockable.
 */
using UnityEngine;
using Vellatix.Dirt.Ads;

namespace Vellatix.Dirt
{
public class DailyBonusInfo : DBItem, ILockable
{
    [DBItemMetaField]
    public float bonusCooldown;
    [NotNullField, DBItemMetaField]
    public DailyBonusSlotInfo[] slots;
    [NotNullField, DBItemMetaField]
    public AdsTargetInfo bonusAds;
    [NotNullField, DBItemMetaField]
    public ItemLockData[] lockItems;

    ItemLockData[] ILockable.lockItems { get { return lockItems; } }
}
}
