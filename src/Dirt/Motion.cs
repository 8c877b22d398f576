/*
 * Moves and rotates this object's transform to a target pose over a duration, shaping position and
 * rotation with separate inspector curves. Every MoveTo overload ends in the four-argument one,
 * which starts the coroutine that does the work.
 */
using System.Collections;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class Motion : MonoBehaviour
    {
        [SerializeField]
        AnimationCurve _translationFunc;

        [SerializeField]
        AnimationCurve _rotationFunc;

		public float defaultTime = 0.5f;
        
        public Coroutine MoveTo(Transform target)
        {
            return MoveTo(target.position, target.rotation, defaultTime);
        }

        public Coroutine MoveTo(Transform target, float duration)
        {
            return MoveTo(target.position, target.rotation, duration);
        }

        public Coroutine MoveTo(Vector3 position, Quaternion rotation)
        {
            return MoveTo(position, rotation, defaultTime);
        }

        public Coroutine MoveTo(Vector3 position, Quaternion rotation, float duration)
        {
            // Stops all coroutines on this component, so a new move replaces one already in
            // progress.
            StopAllCoroutines();
            return StartCoroutine(C_Move(position, rotation, duration));
        }

        IEnumerator C_Move(Vector3 position, Quaternion rotation, float duration)
        {
            // Waits one frame before reading the start pose.
            yield return 0;

            var trans = transform;
            var startPos = trans.position;
            var endPos = position;
            var startRot = trans.rotation;
            var endRot = rotation;
            var startTime = Time.time;
            // A duration of zero or less skips the loop and snaps straight to the end pose.
            while (Time.time - startTime < duration)
            {
                // Normalized progress: for example, 0.25 s into a 0.5 s move gives 0.5 to both
                // curves.
                var t = (Time.time - startTime) / duration;
                trans.position = Vector3.Lerp(startPos, endPos, _translationFunc.Evaluate(t));
                trans.rotation = Quaternion.Lerp(startRot, endRot, _rotationFunc.Evaluate(t));
                yield return new WaitForEndOfFrame();
            }

            trans.position = endPos;
            trans.rotation = endRot;
        }
    }
}
