/*
 * Counts bike-based quest progress for the local player. The base coroutine waits until the ride
 * has started and its countdown has run out. It then loops once per life: it waits while the
 * player is dead, fetches the current bike's IBikeDynamic, calls OnBikeCreated, and calls
 * UpdateBike every frame until death or finish. The subclasses add up forward distance, time spent
 * in a wheel state, or completed flips, and GetSteps reports the count rounded down.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt {
public abstract class RideQuestStepsHandlerBike : RideQuestStepsHandler {
    /// <summary>
    /// Wheel-contact states tested by CanUseState. None matches no state at all.
    /// </summary>
    public enum WheelsMode {
        None       = 0,
        AnyWheel   = 1,
        RearWheel  = 2,
        FrontWheel = 3,
        Air        = 4
    }

    void Start() {
        StartCoroutine(C_Update());
    }

    IEnumerator C_Update() {
        var ride = Ride.instance;
        // Keeps waiting while the ride has not started or the start countdown is still above zero.
        while (!ride.isRideStarted || ride.timeBeforeStart > 0f) {
            yield return 0;
        }

        var player    = ride.localPlayer;
        var stateData = player.stateData;
        while (!stateData.finished) {
            while (stateData.dead) {
                yield return 0;
            }

            // Fetched again for each life, so the handler follows whichever bike the unit holds
            // after a respawn.
            var bike = player.unit.bike.GetComponent<IBikeDynamic>();
            OnBikeCreated(bike);

            while (!stateData.dead && !stateData.finished) {
                UpdateBike(bike);

                yield return 0;
            }
        }
    }

    protected virtual void OnBikeCreated(IBikeDynamic bike) {}

    protected virtual void UpdateBike(IBikeDynamic bike) {}

    /// <summary>
    /// Example: front wheel in the air and rear wheel grounded matches AnyWheel and RearWheel, but
    /// not FrontWheel or Air.
    /// </summary>
    public static bool CanUseState(IBikeDynamic bike, WheelsMode mode) {
        var frontIsGrounded = bike.frontWheel.isGrounded;
        var rearIsGrounded  = bike.rearWheel.isGrounded;
        switch (mode) {
            case WheelsMode.AnyWheel: return frontIsGrounded || rearIsGrounded;
            case WheelsMode.RearWheel: return !frontIsGrounded && rearIsGrounded;
            case WheelsMode.FrontWheel: return frontIsGrounded && !rearIsGrounded;
            case WheelsMode.Air: return !frontIsGrounded && !rearIsGrounded;
        }

        return false;
    }
}

public class RideQuestStepsHandlerBikeDistance : RideQuestStepsHandlerBike {
    public WheelsMode mode;

    float _position;
    float _totalDistance;

    public override int GetSteps() {
        return Mathf.FloorToInt(_totalDistance);
    }

    /// <summary>
    /// Resetting to the new bike's z makes the first delta start from its position, not from where
    /// the last life ended.
    /// </summary>
    protected override void OnBikeCreated(IBikeDynamic bike) {
        ResetState(bike);
    }

    /// <summary>
    /// Only positive z movement is added. _position advances every frame, even when the mode does
    /// not match, so those frames' distance is skipped and not carried over. Example: z going from
    /// 10 to 12.5 in a matching mode adds 2.5.
    /// </summary>
    protected override void UpdateBike(IBikeDynamic bike) {
        var position = bike.transform.position.z;
        var delta    = position - _position;
        if (delta > 0f && CanUseState(bike, mode)) {
            _totalDistance += delta;
        }

        _position = position;
    }

    void ResetState(IBikeDynamic bike) {
        _position = bike.transform.position.z;
    }
}

public class RideQuestStepsHandlerBikeTime : RideQuestStepsHandlerBike {
    public WheelsMode mode;

    double _currentTimer;
    float  _totalTime;

    public override int GetSteps() {
        return Mathf.FloorToInt(_totalTime);
    }

    protected override void OnBikeCreated(IBikeDynamic bike) {
        ResetState();
    }

    /// <summary>
    /// Adds the change in the ride timer since the previous frame. Example: 12.30 then 12.32 adds
    /// 0.02 when the wheel mode matches.
    /// </summary>
    protected override void UpdateBike(IBikeDynamic bike) {
        var timer = Ride.instance.timer;
        var delta = (float) (timer - _currentTimer);
        if (delta > 0f && CanUseState(bike, mode)) {
            _totalTime += delta;
        }

        _currentTimer = timer;
    }

    void ResetState() {
        _currentTimer = Ride.instance.timer;
    }
}

public class RideQuestStepsHandlerFlip : RideQuestStepsHandlerBike {
    public float flipAngle = 300f;

    public bool frontFlip;
    public bool backFlip;

    float   _sumAngle;
    Vector3 _prevDirection;

    int _flips;

    public override int GetSteps() {
        return _flips;
    }

    protected override void OnBikeCreated(IBikeDynamic bike) {
        ResetState();
    }

    /// <summary>
    /// Adds the signed angle between this frame's forward and the previous direction, measured
    /// around the bike's right axis. A positive sum counts as a back flip and any other sum as a
    /// front flip, each only when that flip type is enabled. The sum resets when a wheel touches
    /// the ground or the sum reaches flipAngle, even if that flip type is off.
    /// </summary>
    protected override void UpdateBike(IBikeDynamic bike) {
        var direction = bike.transform.forward;
        var angle     = MathUtils.Angle(direction, _prevDirection, bike.transform.right);
        _sumAngle += angle;

        // Example: with flipAngle 300, a sum of -310 gives floor(1.03) = 1. fliped is true, and
        // the negative sum makes it a front flip.
        var fliped = Mathf.FloorToInt(Mathf.Abs(_sumAngle / flipAngle)) > 0;

        var isBack  = _sumAngle > 0f;
        var isFront = !isBack;

        if (fliped) {
            if (isBack && backFlip) {
                _flips++;
            }
            else if (isFront && frontFlip) {
                _flips++;
            }
        }

        var isGrounded = bike.frontWheel.isGrounded || bike.rearWheel.isGrounded;
        if (fliped || isGrounded) {
            ResetState();
        }
        else {
            _prevDirection = direction;
        }
    }

    void ResetState() {
        _sumAngle      = 0f;
        _prevDirection = Vector3.forward;
    }

    Vector3 GetDirection(IBikeDynamic bike) {
        return bike.transform.forward;
    }
}

public class RideQuestStepsHandlerUseNitro : RideQuestStepsHandler {
    int _counter;

    public override int GetSteps() {
        return _counter;
    }

    void OnEnable() {
        BikeDynamicNitro.nitroUsed += OnNitroUsed;
    }

    void OnDisable() {
        BikeDynamicNitro.nitroUsed -= OnNitroUsed;
    }

    /// <summary>
    /// Counts nitro uses from the local player's unit only. Nitro on an object with no RideUnit
    /// above it is ignored.
    /// </summary>
    void OnNitroUsed(BikeDynamicNitro nitro) {
        var unit = nitro.GetComponentInParent<RideUnit>();
        if (unit != null && unit.ridePlayer.IsLocalPlayer()) {
            _counter++;
        }
    }
}
}
