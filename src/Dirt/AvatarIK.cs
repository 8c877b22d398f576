/*
 * Drives Animator IK from marker components found under the RiderIK object. Init binds each
 * runtime point to the first transform under a given root whose name matches pointName. Unity's IK
 * pass then calls OnAnimatorIK, and each bound point writes its transform into a goal, hint,
 * look-at or body pose. Clear unbinds the runtime points and stops updates until Init runs again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(Animator))]
    public class RiderIK : MonoBehaviour
    {
        List<RiderIKPoint> _points = new List<RiderIKPoint>();
        private Animator _animator;
        

        public void Init(Transform root)
        {
            _animator = GetComponent<Animator>();
            _points.Clear();
            // The true argument includes inactive children, so disabled markers are collected too.
            GetComponentsInChildren<RiderIKPoint>(true, _points);
            var pointComps = root.GetComponentsInChildren<Transform>(true);
            foreach (var point in _points.Where(p => p.runtimePoint))
            {
                var pointComp = pointComps.FirstOrDefault(t => t.name == point.pointName);
                // A missing name is only logged; the point is still assigned null.
                if (pointComp == null)
                {
                    Debug.LogErrorFormat("No IK point with name \"{0}\"", point.pointName );
                }
                point.point = pointComp;
            }
        }

        public void Clear()
        {
            _animator = null;
            foreach (var point in _points.Where(p => p.runtimePoint))
            {
                point.point = null;
            }
        }

        void OnAnimatorIK(int layer)
        {
            // Only the base layer's pass runs the points, so they apply once even when other
            // layers also have an IK pass.
            if (layer == 0 && _animator != null)
            {
                UpdateIK();
            }
        }

        public void UpdateIK()
        {
            foreach(var point in  _points.Where(p => p.point.IsAlive()))
            {
                point.UpdateIK(_animator);
            }
        }
    }

    public abstract class RiderIKPoint : MonoBehaviour
    {
        public float weight = 1.0f;
        /// <summary>
        /// Points with runtimePoint false keep the transform set on them, and RiderIK never rebinds
        /// or clears them.
        /// </summary>
        public bool runtimePoint = true;
        public string pointName;
        public Transform point;

        public abstract void UpdateIK(Animator animator);
    }

    public class RiderIKPointAvatarGoal : RiderIKPoint
    {
        public AvatarIKGoal goal;

        public override void UpdateIK(Animator animator)
        {
            animator.SetIKPositionWeight(goal, weight);
            animator.SetIKRotationWeight(goal, weight);
            animator.SetIKPosition(goal, point.position);
            animator.SetIKRotation(goal, point.rotation);
        }
    }

    public class RiderIKPointAvatarHint : RiderIKPoint
    {
        public AvatarIKHint hint;

        public override void UpdateIK(Animator animator)
        {
            animator.SetIKHintPosition(hint, point.position);
            animator.SetIKHintPositionWeight(hint, weight);
        }
    }

    public class RiderIKPointAvatarHead : RiderIKPoint
    {

        public override void UpdateIK(Animator animator)
        {
            // weight scales the whole look-at; the other values follow Unity's order: body 0.3,
            // head 0.6, eyes 1, clamp 0.5.
            animator.SetLookAtWeight(weight, 0.3f, 0.6f, 1, 0.5f);
            animator.SetLookAtPosition(point.position);
        }
    }

    public class RiderIKPointAvatarBody : RiderIKPoint
    {

        public override void UpdateIK(Animator animator)
        {
            // The body pose is set outright; weight is not used.
            animator.bodyPosition = point.position;
            animator.bodyRotation = point.rotation;
        }
    }
}
