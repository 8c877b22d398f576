/*
 * Drives engine sound for one bike from its throttle input and rear wheel. Start adds four looping
 * 3D audio sources, all silent at first, unless the bike has a BikeMute, in which case the
 * component removes itself. Update runs a three-state machine (Idle, Forsage, Rev) that sets
 * target volumes, and each source fades toward its target every frame. A coroutine keeps changing
 * a random offset for the idle pitch.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class BikeEngine : MonoBehaviour {
    private enum State {Forsage, Rev, Idle}
    private State _state = State.Idle;

    private IBikeDynamic _dynamic;
    public float torque = 200;
    [SerializeField] private AudioClip _idleClip;
    [SerializeField] private AudioClip _gearClip;
    [SerializeField] private AudioClip _forsageClip;
    [SerializeField] private AudioClip[] _revClips;

    private AudioSource _idle;
    private AudioSource _gear;
    private AudioSource _forsage;
    private AudioSource _rev;

    private float _rpm;
    private float _randomPunch;

    private float _idleVolume;
    private float _gearVolume;
    private float _forsageVolume;
    private float _revVolume;

    private Rigidbody _rigidbody;
    private bool _isLocal;

    private void Start() {
        var mute = GetComponentInParent<BikeMute>();
        if (mute) {
            // Under a muted bike the component removes itself before any audio sources are
            // created.
            DestroyImmediate(this);
            return;
        }
        var ride = GetComponentInParent<RideUnit>();
        if (ride != null && ride.ridePlayer != null) {
            // The local player's bike is louder and audible farther away, as set by `max` and
            // `maxDistance`.
            _isLocal = RidePlayerUtils.IsLocalPlayer(ride.ridePlayer);
        }
        _dynamic = GetComponentInParent<IBikeDynamic>();
        _rigidbody = _dynamic.transform.GetComponent<Rigidbody>();
        _idle = gameObject.AddComponent<AudioSource>();
        _idle.clip = _idleClip;
        _idle.loop = true;
        _idle.Play();
        _idle.maxDistance = maxDistance;
        _idle.spatialBlend = 1;

        _gear = gameObject.AddComponent<AudioSource>();
        _gear.clip =_gearClip;
        _gear.loop = true;
        _gear.Play();
        _gear.maxDistance = maxDistance;
        _gear.spatialBlend = 1;
        
        _forsage = gameObject.AddComponent<AudioSource>();
        _forsage.clip =_forsageClip;
        _forsage.loop = true;
        _forsage.Play();
        _forsage.maxDistance = maxDistance;
        _forsage.spatialBlend = 1;

        _rev = gameObject.AddComponent<AudioSource>();
        _rev.clip =_forsageClip;
        _rev.loop = true;
        _rev.Play();
        _rev.maxDistance = maxDistance;
        _rev.spatialBlend = 1;
        
        _idle.volume = 0;
        _idleVolume = 0;
        _gear.volume = 0;
        _forsage.volume = 0;
        _rev.volume = 0;

        StartCoroutine(c_updateRandomPitch());
    }

    /// <summary>
    /// Target volume for the active sound: 0.6 for the local player, 0.2 for others.
    /// </summary>
    private float max { get { return _isLocal ? 0.6f : 0.2f; } }
    private float maxDistance { get { return _isLocal ? 2000 : 1000f; } }

    private void Update() {
        if (Sfx.mute) {
            _idle.volume = 0;
            _gear.volume = 0;
            _forsage.volume = 0;
            _rev.volume = 0;
            return;
        }
        if (_dynamic == null) {
            _idle.volume = max;
            _gear.volume = 0;
            _forsage.volume = 0;
            _rev.volume = 0;
            return;
        }
        
        var input = _dynamic.lastInput;
        var inputTorque = input == null ? 0 : input.torque;
        // The cast assumes the rear wheel is a BikePhysicalWheel; any other wheel type throws
        // here.
        var wheel = (BikePhysicalWheel) _dynamic.rearWheel;
        var rpm = _dynamic.rearWheel.rpm;
        var lastCollisionTime = wheel.lastCollisionTime;
        if (_state == State.Idle) {
            if (inputTorque > 0.9f && wheel.isGrounded) {
                _state = State.Forsage;
                _forsageVolume = max;
                _forsage.time = 0;
                _idleVolume = 0;
                _revVolume = 0;
            }
        } else if (_state == State.Rev) {
            if (inputTorque > 0.9f && wheel.isGrounded) {
                _state = State.Forsage;
                _forsageVolume = max;
                _idleVolume = 0;
                _revVolume = 0;
            }
            else if (_rev.time > _rev.clip.length - 0.1f) {
                _state = State.Idle;
                _forsageVolume = 0;
                _idleVolume = max;
                _revVolume = 0;
            }
        } else if (_state == State.Forsage) {
            // Leaves full throttle when input falls below 0.1 or the wheel has had no collision
            // for 0.05 s, which covers both releasing the throttle and leaving the ground.
            if (inputTorque < 0.1f || Time.time - lastCollisionTime > 0.05f) {
                _state = State.Rev;
                _forsageVolume = 0;
                _idleVolume = 0;
                _revVolume = max;
                // The rev source jumps straight to `max` and then fades toward 0.7 of it through
                // the lerp below.
                _rev.volume = max;
                _rev.clip = ArrayUtils.RandomItem(_revClips);
                _rev.time = 0;
                _rev.Play();
            }
        }
        // Example: rpm 1000 gives pitch 0.8, and rpm 2000 or more reaches the cap of 1.0.
        _forsage.pitch = Mathf.Min(1, 0.6f + 0.2f * (rpm / 1000));
        _idle.pitch = 0.8f + _randomPunch;

        // A factor of deltaTime*10 moves about a sixth of the way to the target per frame at 60
        // fps, so fades last a few tenths of a second.
        _idle.volume = Mathf.Lerp(_idle.volume, _idleVolume, Time.deltaTime * 10);
        _rev.volume = Mathf.Lerp(_rev.volume, 0.7f * _revVolume, Time.deltaTime * 10);
        _forsage.volume = Mathf.Lerp(_forsage.volume, _forsageVolume, Time.deltaTime * 10);
    }

    /// <summary>
    /// Runs for the component's lifetime, picking an idle pitch offset within ±0.1 every 1–4
    /// seconds.
    /// </summary>
    private System.Collections.IEnumerator c_updateRandomPitch() {
        while (true) {
            _randomPunch = Random.Range(-0.1f, 0.1f);
            yield return new WaitForSeconds(Random.Range(1f, 4f));
        }
    }
}
}
