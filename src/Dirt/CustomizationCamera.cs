/*
 * Works as an orbit rig that also updates in the editor. Each frame Update moves this transform to
 * position, clamps the angles x and y to their ranges, rotates by them, and pulls the child camera
 * back along cameraAxis by distance. CustomizationCameraPoint objects supply the targets. SetPoint
 * blends toward a target over time in a coroutine and keeps blocked true until the blend ends.
 * SetPointImmidiate and Reset copy the target values at once. Starting any move stops the one
 * already running.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class CustomizationCamera : MonoBehaviour
    {
        public Transform cameraTransform;

        public CustomizationCameraPoint defaultCameraPosition;

        public float defaultTime;

        public Vector3 position;

        public float distance;

        public float x;

        public float y;

        public float minY;

        public float maxY;

        public float minX;

        public float maxX;

        /// <summary>
        /// Local direction the camera looks along; the camera sits at minus distance along it. With
        /// Vector3.left and a distance of 5, the camera sits at local (5, 0, 0) facing negative x.
        /// </summary>
        public Vector3 cameraAxis = Vector3.left;

        public bool blocked { get; private set; }

        void Awake()
        {
            if (defaultCameraPosition != null)
            {
                // With a time of 0 the blend loop never runs, so the coroutine finishes inside
                // StartCoroutine: values jump to the point and blocked ends false.
                SetPoint(defaultCameraPosition, 0);
            }
        }

        public void SetPoint(CustomizationCameraPoint point)
        {
            SetPoint(point, defaultTime);
        }

        public void SetPoint(CustomizationCameraPoint point, float time)
        {
            StopAllCoroutines();
            StartCoroutine(C_SetPoint(point, time));
        }

        /// <summary>
        /// Unlike the blend, this does not normalize the angles or call Update, so the transforms
        /// change and the angles are clamped on the next Update.
        /// </summary>
        public void SetPointImmidiate(CustomizationCameraPoint point)
        {
            StopAllCoroutines();
            position = point.transform.position;
            x = point.transform.eulerAngles.y;
            y = point.transform.eulerAngles.z;
            distance = point.distance;
            blocked = false;
        }

        void Update()
        {
            transform.position = position;

            // Clamping writes back into x and y, so a value outside its range stays pulled to the
            // limit. x drives rotation about the y axis and y drives rotation about the z axis.
            y = Mathf.Clamp(MathUtils.NormalizeAngle(y), minY, maxY);
            x = Mathf.Clamp(MathUtils.NormalizeAngle(x), minX, maxX);
            transform.rotation = Quaternion.Euler(0, x, y);
            cameraTransform.localRotation =  Quaternion.LookRotation(cameraAxis);
            cameraTransform.localPosition = cameraAxis * -distance;
        }

        IEnumerator C_SetPoint(CustomizationCameraPoint point, float time)
        {
            // blocked stays true until the target values are applied, and it also stays true if
            // StopAllCoroutines cuts the blend short.
            blocked = true;

            Vector3 angles = point.transform.eulerAngles;
            float targetX = MathUtils.NormalizeAngle(angles.y);
            float targetY = MathUtils.NormalizeAngle(point.transform.eulerAngles.z);
            float targetDistance = point.distance;
            Vector3 targetPosition = point.transform.position;

            float startTime = GetTime();
            float endTime = startTime + time;
            float startX = x;
            float startY = y;
            float startDistance = distance;
            Vector3 startPosition = transform.position;

            while (GetTime() < endTime)
            {
                // Example: a start at 10 with time 2 gives an end of 12; at 11 percent is 0.5.
                // LerpAngle takes the shorter arc, so 350 to 10 passes through 0.
                float percent = Mathf.InverseLerp(startTime, endTime, GetTime());
                this.x = Mathf.LerpAngle(startX, targetX, percent);
                this.y = Mathf.LerpAngle(startY, targetY, percent);
                this.distance = Mathf.Lerp(startDistance, targetDistance, percent);
                this.position = Vector3.Lerp(startPosition, targetPosition, percent);
                yield return 0;
            }

            // Exact target values are applied after the last frame, and Update is called so the
            // transforms match them in this same frame.
            x = targetX;
            y = targetY;
            distance = targetDistance;
            position = targetPosition;
            Update();

            blocked = false;
        }

        float GetTime()
        {
            // Time.time is scaled game time, so a timeScale of 0 freezes a blend in progress.
            return Time.time;
        }

        /// <summary>
        /// Unity also calls Reset when the component is added or reset in the editor. It requires
        /// defaultCameraPosition to be set, and unlike SetPointImmidiate it does not stop a blend
        /// that is running.
        /// </summary>
        [ContextMenu("Reset")]
        public void Reset()
        {
            position = defaultCameraPosition.transform.position;
            x = defaultCameraPosition.transform.eulerAngles.y;
            y = defaultCameraPosition.transform.eulerAngles.z;
            distance = defaultCameraPosition.distance;
        }
    }
}
