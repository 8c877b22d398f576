/*
 * IK drivers, each bound to an Animator and a target transform, that copy the target's pose into
 * the animator's body, goal, hint or look-at values when UpdateIK is called. RiderIKPart holds the
 * shared binding and the guard. CreatePart builds a part on a new game object that is placed
 * against the animator's transform.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderIKBody : RiderIKPart
    {
        protected override void UpdatePart()
        {
            animator.bodyPosition = target.position;
            animator.bodyRotation = target.rotation;
        }
    }

    public class RiderIKGoalController : RiderIKPart
    {
        public AvatarIKGoal goal;
        /// <summary>
        /// Zero by default, so the goal leaves the animation untouched until a weight is set.
        /// </summary>
        public float weight = 0;

        protected override void UpdatePart()
        {
            animator.SetIKPositionWeight(goal, weight);
            animator.SetIKRotationWeight(goal, weight);
            animator.SetIKPosition(goal, target.position);
            animator.SetIKRotation(goal, target.rotation);
        }
    }

    public class RiderIKHead : RiderIKPart
    {
        protected override void UpdatePart()
        {
            // In Unity's parameter order: full look-at weight, body 0.3, head 0.6, eyes 1, clamp
            // 0.5.
            animator.SetLookAtWeight(1, 0.3f, 0.6f, 1, 0.5f);
            animator.SetLookAtPosition(target.position);
        }
    }

    public class RiderIKHintController : RiderIKPart
    {
        public AvatarIKHint hint;
        public float weight = 0;

        protected override void UpdatePart()
        {
            animator.SetIKHintPosition(hint, target.position);
            animator.SetIKHintPositionWeight(hint, weight);
        }
    }

    public abstract class RiderIKPart : MonoBehaviour
    {
        public Animator animator;
        public Transform target;

        public bool ikEnabled;

        public void UpdateIK()
        {
            // A part does nothing until ikEnabled is set and both references exist; CreatePart
            // leaves ikEnabled false.
            if (ikEnabled && animator != null && target != null)
            {
                UpdatePart();
            }
        }

        protected abstract void UpdatePart();

        public static T CreatePart<T>(Animator animator, Transform target) where T : RiderIKPart
        {
            var go = new GameObject(typeof(T).Name);
            TransformUtils.ResetPRS(go.transform, animator.transform);

            var part = go.AddComponent<T>();
            part.animator = animator;
            part.target = target;
            return part;
        }
    }
}
