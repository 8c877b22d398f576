/*
 * Turns held keyboard keys into ride inputs. Each InputKey reports a value of 1 while any of its
 * key codes is held, and 0 otherwise. The whole set is added to RideInputKeyCollection while this
 * component is enabled and removed through RemoveInputKet when it is disabled.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeControlByInput : MonoBehaviour
    {
        public InputKey[] inputKeys;

        [Serializable]
        public class InputKey : IRideInputKey
        {
            public RideInputKeyInfo info;
            public KeyCode[] keys;

            RideInputKeyInfo IRideInputKey.info
            {
                get { return info; }
            }

            float IRideInputKey.value
            {
                get { return pressed ? 1f : 0f; }
            }

            public bool pressed
            {
                get
                {
                    // With an empty keys array the key is never pressed.
                    for (int i = 0; i < keys.Length; i++)
                    {
                        KeyCode key = keys[i];
                        if (Input.GetKey(key))
                            return true;
                    }

                    return false;
                }
            }
        }

        void OnEnable()
        {
            ArrayUtils.ForEach(inputKeys, RideInputKeyCollection.AddInputKey);
        }

        void OnDisable()
        {
            ArrayUtils.ForEach(inputKeys, RideInputKeyCollection.RemoveInputKet);
        }
    }
}
