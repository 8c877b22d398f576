/*
 * Base behaviour whose subclasses must provide an OnCreated method.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public abstract class LocalContextComponent : MonoBehaviour
    {
        public abstract void OnCreated();
    }
}
