/*
 * ScriptableObject asset that exposes an assigned object as IObjectReferenceable's target.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ObjectRefInfo : ScriptableObject, IObjectReferenceable
    {
        public Object target;

        Object IObjectReferenceable.target { get { return target; } }
    }
}
