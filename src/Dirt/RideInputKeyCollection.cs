/*
 * Holds the input keys enabled across the game and copies their current values into a
 * RideInputState on request.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public static class RideInputKeyCollection
    {
        public static void AddInputKey (IRideInputKey key)
        {
            _inputKeys.Add (key);
        }

        public static void RemoveInputKet (IRideInputKey key)
        {
            _inputKeys.Remove(key);
        }

        /// <summary>
        /// The state is cleared first, then the keys are read in registration order. The first key
        /// with a positive value claims its slot. A key reading 0 or a negative value leaves the
        /// slot open, so a later key with the same info can still overwrite it. For example, if two
        /// torque buttons read 0 and then 1, the result is 1.
        /// </summary>
        public static void ReadState (RideInputState state)
        {
            state.ClearState();
            for (int i = 0; i < _inputKeys.Count; i++)
            {
                var key = _inputKeys[i];
                if (state.HasValue(key.info)) continue;
                state.SetValue(key.info, key.value);
            }
        }

        /// <summary>
        /// Static, so keys from every scene and view share one list.
        /// </summary>
        static readonly List<IRideInputKey> _inputKeys = new List<IRideInputKey>();
    }
}
