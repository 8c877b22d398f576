/*
 * Marks the end of a ride. When a collider that belongs to a bike enters its trigger, it defers to
 * the end of the frame and then passes that bike's ride player to Ride.instance.Finish. When Ride
 * raises localPlayerFinished, it plays its particle bursts and both sets of clips at its position.
 * Awake stops the particles, so they stay off until that event.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class RideFinishPoint : MonoBehaviour {
    public AudioClip[] clips;

    [SerializeField] ParticleSystem[] _explodes;

    [SerializeField] AudioClip[] _finishClips;
    Transform _transform;

    void Awake() {
        _transform = transform;
        _explodes.ForEach(e => e.Stop());
    }

    public float positionZ {
        get { return _transform.position.z; }
    }

    void OnTriggerEnter(Collider coll) {
        var bike = coll.GetComponentInParent<BikeConstructor>();
        if (bike != null) {
            this.WaitForEndOfFrame(() => LocalPlayerFinished(bike));
        }
    }

    /// <summary>
    /// Searches upward from the bike for a RideUnit. A bike without a unit or a ride player is
    /// logged as a warning and is not finished.
    /// </summary>
    void LocalPlayerFinished(BikeConstructor bike) {
        var unit = bike.GetComponentInParent<RideUnit>();
        if (unit != null && unit.ridePlayer != null) {
            Ride.instance.Finish(unit.ridePlayer);
        }
        else {
            Debug.LogWarning("Unkown bike");
        }
    }

    /// <summary>
    /// Paired with OnDisable, so a disabled finish point neither plays effects nor holds a handler.
    /// </summary>
    void OnEnable() {
        Ride.localPlayerFinished += OnLocalPlayerFinished;
    }

    void OnDisable() {
        Ride.localPlayerFinished -= OnLocalPlayerFinished;
    }

    void OnLocalPlayerFinished() {
        _explodes.ForEach(e => e.Play());
        SfxQueue.PlayClipAtPoint(clips, transform.position);
        SfxQueue.PlayClipAtPoint(_finishClips, transform.position);
    }
}
}
