/*
 * Plays the rider's suit-change animation. While enabled it listens to RiderMenu's static
 * suitChanged event. It then sets the Animator's SuitChanged trigger and SuitIndex from the rider
 * and suit data of the RiderMenu on the same object.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderCustomizationAnimations : MonoBehaviour
    {
        RiderMenu _riderMenu;

        public Rider rider { get { return _riderMenu.rider; } }

        void Awake()
        {
            _riderMenu = GetComponent<RiderMenu>();
        }

        void OnEnable()
        {
            RiderMenu.suitChanged += OnSuitChanged;
        }

        void OnDisable()
        {
            RiderMenu.suitChanged -= OnSuitChanged;
        }

        void OnSuitChanged()
        {
            // The rider is looked up when the event fires, because RiderMenu shows a different
            // rider object for each suit.
            var animator = rider.GetComponent<Animator>();
            var info = _riderMenu.riderData.suitInfo;
            animator.SetTrigger("SuitChanged");
            animator.SetInteger("SuitIndex", info.index);
        }
    }
}
