/*
 * Finds the local player's RidePlayerPerks on enable, and again whenever the ride creates units.
 * It exposes that object's nitro and durability perks to the view. The view's source counts as
 * enabled only once perks are found. Each lookup ends with OnBehaviourUpdated so bindings refresh.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIViewRideLocalPlayerPerks : GUIView
    {
        RidePlayerPerks _perks;

        public override bool sourceEnabled
        {
            get { return base.sourceEnabled && _perks != null; }
        }

        public PlayerNitro playerNitro
        {
            get { return _perks.SafeGet((p) => p.GetPerk<PlayerNitro>()); }
        }

        public PlayerDurability playerDurability
        {
            get { return _perks.SafeGet((p) => p.GetPerk<PlayerDurability>()); }
        }

        //
        // EVENTS
        //

        void OnEnable()
        {
            Ride.unitsCreated += FindPerks;
            FindPerks();
        }

        void OnDisable()
        {
            Ride.unitsCreated -= FindPerks;
            // Dropping the reference disables the source until the next enable.
            _perks = null;
        }

        void FindPerks()
        {
            if (Ride.instance == null)
            {
                UnityEngine.Debug.LogError("No Ride.instance");
                _perks = null;
                return;
            }
            _perks = Ride.instance.localPlayer.SafeGet((p) => p.unit).SafeGet((u) => u.GetComponent<RidePlayerPerks>());
            OnBehaviourUpdated();
        }
    }
}
