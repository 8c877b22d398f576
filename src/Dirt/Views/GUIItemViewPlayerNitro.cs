/*
 * Exposes a PlayerNitro item's cooldown readiness and cooldown progress, from 0 to 1, to a GUI
 * item view for binding.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIItemViewPlayerNitro : GUIItemView
    {
        public PlayerNitro playerNitro
        {
            get { return GetItem<PlayerNitro>(); }
        }

        public bool cooldownReady
        {
            get { return playerNitro.cooldownReady; }
        }

        public float cooldownProgress
        {
            get { return playerNitro.cooldownProgress; }
        }
    }
}
