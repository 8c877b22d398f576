/*
 * Stretches this object along direction so that its length matches the distance to point, every
 * frame in edit mode too.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
    [ExecuteInEditMode]
    public class ScaleTo : MonoBehaviour {
        public Transform point;
        public Transform relativeTo;

        public Vector3 direction = Vector3.forward;
        public float baseScale = 1f;

        private void Update() {
            if(point == null) return;

            ForceUpdate();
        }

        public void ForceUpdate() {
            var distance = Vector3.Distance(transform.position, point.position);

            if(relativeTo != null) {
                var lossyScale = relativeTo.lossyScale;
                // The distance is divided by relativeTo's average lossy scale, clamped at 0.000001
                // to avoid dividing by zero.
                var scale = Mathf.Max(0.000001F, Math.Abs(lossyScale.x + lossyScale.y + lossyScale.z)/3);
                distance /= scale;
            }

            // Only the direction axis changes; the other axes stay at 1. A distance of 3 with
            // baseScale 1.5 gives z = 2.
            transform.localScale =
                Vector3.one - direction
                + direction*(distance/baseScale);
        }
    }
}
