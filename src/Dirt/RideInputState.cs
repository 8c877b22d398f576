/*
 * Fixed set of input value slots, one per key info given to the constructor. The slots are found
 * through a dictionary and reset to 0 by ClearState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideInputState
    {
        public class KeyState
        {
            public RideInputKeyInfo key;
            public float value;
        }

        private Dictionary<RideInputKeyInfo, KeyState> _keys = new Dictionary<RideInputKeyInfo, KeyState> ();

        private readonly KeyState[] _states;

        public RideInputState (IList<RideInputKeyInfo> keys)
        {
            // If the list contains a key twice, both states go into _states, but only the later
            // one stays reachable through the dictionary.
            _states = keys.SelectArray(k => new KeyState() { key = k });
            _states.ForEach(s => _keys.AddOrSet(s.key, s));
            ClearState();
        }

        public void ClearState ()
        {
            _states.ForEach(s => s.value = 0);
        }

        public KeyState GetState (RideInputKeyInfo key)
        {
            return _keys.GetValue(key);
        }

        public float GetValue (RideInputKeyInfo key)
        {
            return GetState(key).value;
        }

        /// <summary>
        /// Only positive values count, so a negative value, such as an accelerometer tilt to the
        /// left, leaves the slot open to be overwritten.
        /// </summary>
        public bool HasValue (RideInputKeyInfo key)
        {
            return GetValue (key) > 0;
        }

        public void SetValue (RideInputKeyInfo key, float value)
        {
            GetState(key).value = value;
        }
    }
}
