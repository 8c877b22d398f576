/*
 * App action that can start when any daily bonus entry is off cooldown and unlocked, and that
 * links to targetAction.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
public class AppActionDailyBonus : AppActionLinkBase
{
    public AppAction targetAction;

    public override bool canStart
    {
        get
        {
            return AppModules.GetInstance<DailyBonus>().entries.Any(e => !e.hasCooldown && e.info.IsUnlocked());
        }
    }
    public override AppAction GetLink()
    {
        return targetAction;
    }
}
}
