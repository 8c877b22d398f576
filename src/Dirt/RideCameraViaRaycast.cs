/*
 * Follow camera that keeps a speed-dependent offset from its target. Position is recomputed in
 * UpdateCamera and rotation in LateUpdate; each eases toward its goal with a spring factor, and
 * UpdateImmediate snaps both instead. Height follows the target but is raised so the camera stays
 * at least groundHeight above any ground the mask hits below it.
 */
using System.Linq;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideCameraViaRaycast : RideCamera
    {
        public float maxTargetSpeed;
        public LayerMask mask;

        public float groundHeight = 2f;
        public float moveSpeed = 1f;
        public float lookSpeed = 1f;
        public Vector3 minMoveAtDelta;
        public Vector3 maxMoveAtDelta;
        public Vector3 minLookAtDelta;
        public Vector3 maxLookAtDelta;

        Vector3 _currentPosition;
        Vector3 _targetPosition;

        Quaternion _currentRotation;
        Quaternion _targetRotation;

        Rigidbody _targetBody;

        float _speedFactor;
        Vector3 _moveAtDelta;
        Vector3 _lookAtDelta;

        public override void SetTarget(Transform target)
        {
            base.SetTarget(target);
            // The target must carry a Rigidbody, since its velocity drives the offsets.
            _targetBody = target.GetComponent<Rigidbody>();
        }

        protected override void UpdateCamera()
        {
            if (!hasTarget)
                return;

            UpdateSpeedFactor();
            UpdatePosition(false);
        }

        void UpdateSpeedFactor()
        {
            // For example, maxTargetSpeed 20 and a body moving at 10 give a factor of 0.5, so both
            // offsets lie halfway between their min and max; a speed of 30 clamps to 1.
            _speedFactor = Mathf.Clamp01(_targetBody.velocity.magnitude / maxTargetSpeed);

            _moveAtDelta = Vector3.Lerp(minMoveAtDelta, maxMoveAtDelta, _speedFactor);
            _lookAtDelta = Vector3.Lerp(minLookAtDelta, maxLookAtDelta, _speedFactor);
        }

        void ResetY()
        {
            var pos = myTransform.position;
            // reset heigh
            var targetPoint = target.position;
            // For example, a target at y 5 with offset y 3 gives 8; if the downward ray hits
            // ground at y 7 and groundHeight is 2, the goal becomes max(8, 7 + 2 + 3) = 12.
            pos.y = targetPoint.y + _moveAtDelta.y;

            _targetPosition.y = pos.y;

            // raycast. find if forwards position above height, use it heigh
            var direction = Vector3.down;
            RaycastHit hit;
            // The ray is cast from the camera's current x and z, not from the new goal's.
            if (Physics.Raycast(pos, direction, out hit, float.MaxValue, mask.value))
                _targetPosition.y = Mathf.Max(_targetPosition.y, hit.point.y + groundHeight + _moveAtDelta.y);
        }

        void ResetXZ()
        {
            var pos = target.position + _moveAtDelta;
            _targetPosition.x = pos.x;
            _targetPosition.z = pos.z;
        }

        void ResetLookAt()
        {
            var targetPoint = target.position + _lookAtDelta;
            // Aims from the camera's current position, so in UpdateImmediate the look direction
            // uses the position just set.
            var lookDirection = targetPoint - cameraTransform.position;
            _targetRotation = Quaternion.LookRotation(lookDirection);
        }

        public override void UpdateImmediate()
        {
            if (!hasTarget)
                return;

            UpdateSpeedFactor();
            UpdatePosition(true);
            UpdateRotation(true);
        }

        void LateUpdate()
        {
            if (!hasTarget)
                return;

            UpdateRotation(false);
        }

        void UpdatePosition(bool immediate)
        {
            ResetY();
            ResetXZ();

            // A non-positive moveSpeed or an immediate update skips easing and jumps straight to
            // the goal.
            var position = moveSpeed > 0 && !immediate
                ? Vector3.Lerp(_currentPosition, _targetPosition, NGUIMath.SpringLerp(moveSpeed, Time.deltaTime))
                : _targetPosition;

            _currentPosition = position;

            myTransform.position = position;
        }

        void UpdateRotation(bool immediate)
        {
            ResetLookAt();

            var rotation = lookSpeed > 0 && !immediate
                ? Quaternion.Lerp(_currentRotation, _targetRotation, NGUIMath.SpringLerp(lookSpeed, Time.deltaTime))
                : _targetRotation;

            _currentRotation = rotation;

            cameraTransform.rotation = rotation;
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            // Draws a 200-unit line along the local z axis while the object is selected.
            Gizmos.DrawLine(new Vector3(0f, 0f, -100f), new Vector3(0f, 0f, 100f));
        }
    }
}
