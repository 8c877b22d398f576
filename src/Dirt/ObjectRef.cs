/*
 * Component that exposes an inspector-assigned object as IObjectReferenceable's target.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ObjectRef : MonoBehaviour, IObjectReferenceable
    {
        public Object target;

        Object IObjectReferenceable.target { get { return target; } }
    }
}
