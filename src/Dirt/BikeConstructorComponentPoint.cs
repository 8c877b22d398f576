/*
 * Passes the target point and this transform to TransformUtils.AssignPRSFrom.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentPoint : BikeConstructorComponentSimple {
        protected override void Init(Transform root, Transform target) {
            TransformUtils.AssignPRSFrom(target, transform);
        }
    }
}
