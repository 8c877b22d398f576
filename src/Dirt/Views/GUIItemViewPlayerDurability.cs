/*
 * Exposes a PlayerDurability item's durability progress, from 0 to 1, to a GUI item view for
 * binding.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewPlayerDurability : GUIItemView
    {
        public PlayerDurability playerDurability
        {
            get { return GetItem<PlayerDurability>(); }
        }

        public float durabilityProgress
        {
            get { return playerDurability.durabilityProgress; }
        }
    }
}
