/*
 * Base exhaust effect bound to a BikeExhaustPipe. Until Init supplies the pipe it does nothing and
 * reports itself as a disabled data source. After that, each frame it derives throttle and
 * full-throttle flags as 0 or 1 from the bike's input and rear wheel. It also samples the
 * rigidbody's velocity at the pipe, calls the subclass hook UpdateExhaust, and then pushes the
 * values to data-binding receivers.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeExhaust : MonoBehaviour, IDataSource {
        private IBikeDynamic _dynamic;
        private Transform _pipeTransform;
        private Rigidbody _rigidbody;

        private BikeExhaustPipe _pipe;

        private float _rpm;
        private float _forsage;
        private Vector3 _worldVelocity;

        public float rpm { get { return _rpm; } }
        public float forsage { get { return _forsage; } }
        public Vector3 worldVelocity { get { return _worldVelocity; }}
        public float worldVelocityMagnitude { get { return _worldVelocity.magnitude; } }
        public Vector3 worldVelocityDirection { get { return _worldVelocity.normalized; } }

        private readonly DataEventReceivers _receivers = new DataEventReceivers();
        public bool sourceEnabled { get { return _pipe != null; } }
        public DataEventReceivers receivers { get { return _receivers; } }

        public void Init(BikeExhaustPipe pipe) {
            _pipe = pipe;
            _pipeTransform = pipe.transform;
            _dynamic = GetComponentInParent<IBikeDynamic>();
            _rigidbody = _dynamic.transform.GetComponent<Rigidbody>();
            // The subclass Init hook runs before the first receiver update, so subclasses can set
            // up their components first.
            Init();
            DataBindingUtils.UpdateReceivers(this);
        }

        protected virtual void Init() { }
        
        private void Update() {
            if (_pipe == null) {
                return;
            }
            _rpm = 0;
            _forsage = 0;
            // Both flags are reset to 0 every frame; throttle needs torque of at least 0.9, and
            // full throttle also needs the rear wheel grounded.
            if (_dynamic.transform != null && _dynamic.lastInput != null && _dynamic.lastInput.torque >= 0.9f) {
                _rpm = 1;
                if (_dynamic.rearWheel.isGrounded) {
                    _forsage = 1;
                }
            }
            // GetPointVelocity includes the body's rotation, so the value is the velocity of the
            // pipe itself, not only of the bike's centre.
            _worldVelocity = _rigidbody.GetPointVelocity(_pipeTransform.position);
            
            UpdateExhaust();
            DataBindingUtils.UpdateReceivers(this);
        }

        protected virtual void UpdateExhaust() { }
    }
}
