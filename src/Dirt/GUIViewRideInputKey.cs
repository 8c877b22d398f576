/*
 * Turns a hold button, or a one-shot Click call, into a 0/1 ride input key, registered with the
 * input collection while enabled.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRideInputKey : GUIView, IRideInputKey
    {
        public RideInputKeyInfo keyInfo;
        public GUIHoldButton button;

        RideInputKeyInfo IRideInputKey.info { get { return keyInfo; } }
        float IRideInputKey.value { get { return pressed ? 1 : 0; } }

        private bool _clicked;
        public bool pressed
        {
            get
            {
                // A Click is consumed by the first read of pressed, which returns true and clears
                // the flag. That read counts as one press even if the button is not held.
                if (_clicked)
                {
                    _clicked = false;
                    return true;
                }
                // With no button assigned, only Click can produce a press.
                return button != null && button.pressed;
            }
        }

        public void Click()
        {
            _clicked = true;
        }

        private void OnEnable()
        {
            RideInputKeyCollection.AddInputKey (this);
        }

        private void OnDisable()
        {
            RideInputKeyCollection.RemoveInputKet(this);
        }
    }
}
