/*
 * Start gate: the first trigger entry by any collider plays its particle bursts and clips. Later
 * entries do nothing because _isPassing stays set. positionZ exposes the gate's z position.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class RideStartPoint : MonoBehaviour {
    public AudioClip[] clips;

    bool       _isPassing;
    Transform  _transform;

    [SerializeField] ParticleSystem[] _explodes;

    public float positionZ {
        get { return _transform.position.z; }
    }

    void Awake() {
        _transform = transform;
        _explodes.ForEach(e => e.Stop());
    }

    void OnTriggerEnter(Collider coll) {
        if (!_isPassing) {
            _explodes.ForEach(e => e.Play());
            SfxQueue.PlayClipAtPoint(clips, transform.position);

            _isPassing = true;
        }
    }
}
}
