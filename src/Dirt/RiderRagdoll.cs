/*
 * Sets up and resets the rider's ragdoll. On first use it records every child rigidbody's local
 * pose and joint link. Bodies with colliders get the shared physics material and a RiderBone that
 * reports collisions back here. Strong collisions with anything outside the Rider layer play a hit
 * sound at the other collider and start a cry. Disabling detaches every joint from its connected
 * body, and enabling again restores the recorded local pose and reconnects the joints, so the
 * ragdoll starts each activation from its initial layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    [RequireComponent(typeof(Rider))]
    public class RiderRagdoll : MonoBehaviour {
        /// <summary>
        /// Snapshot of one body taken in Initialize. Position and rotation are local, so restoring
        /// them is relative to the parent.
        /// </summary>
        private class BodyPartData {
            public Rigidbody body;
            public Transform transform;
            public Vector3 position;
            public Quaternion rotation;
            public CharacterJoint joint;
            public Rigidbody connectedBody;
        }

        public SfxGroup hitsSfx;

        [SerializeField] private PhysicMaterial _material;
        [SerializeField] private ParticleEmitter _dust;

        private List<BodyPartData> _parts = new List<BodyPartData>();
        private bool _isCrying;
        private bool _initialized;
        private RiderSfx _riderSfx;

        public Rider rider { get; private set; }

        // UNITY MESSAGES ----------------------------------------------------- 
        private void Awake() {
            _dust.emit = false;
            useGUILayout = false;
            _riderSfx = GetComponent<RiderSfx>();
            rider = GetComponent<Rider>();
        }

        private void Start() {
            // Initialize is public and may already have run, so the flag keeps parts from being
            // recorded and RiderBones from being added a second time.
            if (!_initialized) {
                Initialize();
            }
        }

        // LOGIC -------------------------------------------------------------- 
        public void Initialize() {
            Rigidbody[] children = GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < children.Length; i++) {
                Rigidbody body = children[i];
                Collider collider = body.GetComponent<Collider>();
                if (collider) {
                    collider.material = _material;
                    var handler = body.gameObject.AddComponent<RiderBone>();
                    handler.ragdoll = this;
                }
                Transform trans = body.transform;
                CharacterJoint joint = body.GetComponent<CharacterJoint>();
                _parts.Add(new BodyPartData {
                    body = body,
                    transform = trans,
                    position = trans.localPosition,
                    rotation = trans.localRotation,
                    joint = joint,
                    connectedBody = joint ? joint.connectedBody : null
                });
            }
            _initialized = true;
        }

        public void OnBoneCollision(Collision coll) {
            if (coll.gameObject.layer == Layer.Rider)
            {
                return;
            }
            // Squared relative speed above 4 means relative speed above 2 units per second,
            // without taking a square root.
            if (coll.relativeVelocity.sqrMagnitude > 4) {
                hitsSfx.PlayRandomAtPoint(coll.transform.position);
                StartCry();
            }
        }

        private void StartCry() {
            if (!_isCrying) {
                StartCoroutine(C_CryAndWait());
            }
        }

        private IEnumerator C_CryAndWait() {
            if (!_isCrying) {
                _isCrying = true;
                _riderSfx.Cry();
                // Waits while the head audio is still playing or is disabled, then 0.3 seconds
                // more, so cries cannot overlap or repeat back to back.
                while (!_riderSfx.headAudioReadyToPlay) {
                    yield return 0;
                }
                yield return new WaitForSeconds(0.3f);
                _isCrying = false;
            }
        }

        private void OnEnable() {
            if (_initialized) {
                for (int i = 0; i < _parts.Count; i++) {
                    BodyPartData data = _parts[i];
                    data.transform.localPosition = data.position;
                    data.transform.localRotation = data.rotation;
                    if (data.joint != null) {
                        data.joint.connectedBody = data.connectedBody;
                    }
                }
            }
            // Cleared here because deactivating the GameObject stops the cry coroutine before it
            // can reset the flag, which would otherwise block every later cry.
            _isCrying = false;
        }

        private void OnDisable() {
            if (_initialized) {
                for (int i = 0; i < _parts.Count; i++) {
                    BodyPartData data = _parts[i];
                    if (data.joint != null) {
                        // Only the link is cleared. OnEnable reattaches the connected body saved
                        // in Initialize.
                        data.joint.connectedBody = null;
                    }
                }
            }

        }
    }
}
