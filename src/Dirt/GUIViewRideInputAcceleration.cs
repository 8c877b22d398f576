/*
 * Feeds the device accelerometer's sideways tilt into the ride input collection as one input key,
 * for as long as the component is enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRideInputAcceleration : GUIView, IRideInputKey
    {
        public RideInputKeyInfo keyInfo;
        public float ratio = 1;

        RideInputKeyInfo IRideInputKey.info { get { return keyInfo; } }

        /// <summary>
        /// Input.acceleration.x is scaled by ratio, for example 0.3 × 2 = 0.6. The value is 0 on
        /// devices without an accelerometer.
        /// </summary>
        float IRideInputKey.value { get { return SystemInfo.supportsAccelerometer ? Input.acceleration.x * ratio : 0; } }

        private void OnEnable()
        {
            RideInputKeyCollection.AddInputKey (this);
        }

        private void OnDisable()
        {
            RideInputKeyCollection.RemoveInputKet (this);
        }
    }
}
