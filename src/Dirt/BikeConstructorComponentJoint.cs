/*
 * Fixes a joint's connected anchor so that it matches where the joint point actually sits. The
 * joint point must be found; a missing connected body point falls back to this component's
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentJoint : BikeConstructorComponent {
        public string jointPointName;
        public string connectedBodyName;

        public override void Init(Transform root, Dictionary<string, Transform> points) {
            Transform jointPoint = points.GetValue(jointPointName);
            if(jointPoint == null) {
                LogNoPointError(jointPointName);
                return;
            }

            var joint = jointPoint.GetComponent<Joint>();

            Transform connectedBodyPoint = points.GetValue(connectedBodyName);

            if(jointPoint != null && connectedBodyPoint == null) {
                connectedBodyPoint = transform;
            }

            if(connectedBodyPoint != null && jointPoint != null) {
                // The joint's anchor, placed in world space by the joint point, is turned into the connected point's
                // local space. Automatic setup is turned off so the physics engine keeps this
                // anchor instead of working out its own.
                var connectedAnchor = connectedBodyPoint.InverseTransformPoint(jointPoint.TransformPoint(joint.anchor));

                joint.autoConfigureConnectedAnchor = false;
                joint.connectedAnchor = connectedAnchor;
            }
        }
    }
}
