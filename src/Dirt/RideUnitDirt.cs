/*
 * Drives the dirt look of one ride unit's bike and rider materials. When this unit respawns, one
 * coroutine per wheel FX uses wheel rotation and the contact surface's dirt data to update
 * currentDirtValue and _dirtAlpha. Other coroutines push that alpha and the scene's dirt color
 * into the bike and rider materials every frame. When it dies, all coroutines stop, and only the
 * ragdoll rider keeps being updated, with the alpha now fixed.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt {
public class RideUnitDirt : RideUnitComponent {
    public AnimationCurve alphaCurve;
    public float          startAlpha;
    public float          endAlpha;
    public string         materialProperty;
    public float targetDirtValue;
    public float currentDirtValue;

    float   _dirtAlpha;
    Color   _materialColor;
    RideSceneFX _module;

    /// <summary>
    /// Reads the scene FX module and its dirt color once, before any respawn handler uses them.
    /// </summary>
    protected override void Init() {
        _module        = Ride.GetModule<RideSceneFX>();
        _materialColor = _module.fxData.unitDirtColor;

        base.Init();
    }

    void OnEnable() {
        Ride.playerRespawn += OnPlayerRespawn;
        Ride.playerDie += OnPlayerDie;
    }

    void OnDisable() {
        Ride.playerRespawn -= OnPlayerRespawn;
        Ride.playerDie -= OnPlayerDie;
    }

    void OnPlayerRespawn(IRidePlayer ridePlayer) {
        if (IsMe(ridePlayer)) {
            StopAllCoroutines();

            var bikeObject     = unit.bike.gameObject;
            var wheelModules = bikeObject.GetComponentsInChildren<BikeWheelFX>(true);
            // Without wheel FX, none of the coroutines start, so the bike and rider materials are
            // left unchanged.
            if (!wheelModules.Any()) {
                Debug.LogWarning("No wheels FX");
                return;
            }

            foreach (var module in wheelModules) {
                StartCoroutine(C_UpdateWheel(module));
            }

            StartCoroutine(C_UpdateBikeDirt(bikeObject));
            StartCoroutine(C_UpdateRiderDirt(unit.rider));
        }
    }

    void OnPlayerDie(IRidePlayer ridePlayer) {
        if (IsMe(ridePlayer)) {
            StopAllCoroutines();
            StartCoroutine(C_UpdateRiderDirt(unit.riderRagdoll.rider));
        }
    }

    IEnumerator C_UpdateBikeDirt(GameObject bike) {
        var bikeDirt = bike.GetComponent<BikeDirt>();

        while (bikeDirt != null) {
            for (var i = 0; i < bikeDirt.dirtModels.Count; i++) {
                var bikePartModel = bikeDirt.dirtModels[i];
                UpdateMaterial(bikePartModel.modelRenderer.material);
            }

            yield return 0;
        }
    }

    IEnumerator C_UpdateRiderDirt(Rider rider) {
        var riderDirt = rider.GetComponent<RiderDirt>();

        while (riderDirt != null) {
            UpdateMaterial(riderDirt.material);

            yield return 0;
        }
    }

    /// <summary>
    /// Writes the alpha to the configured float property, and the dirt color when the shader has
    /// _Color. Null materials are skipped.
    /// </summary>
    void UpdateMaterial(Material material) {
        if (material == null) {
            return;
        }

        material.SetFloat(materialProperty, _dirtAlpha);
        if (material.HasProperty("_Color")) {
            material.color = _materialColor;
        }
    }

    IEnumerator C_UpdateWheel(BikeWheelFX wheelFX) {
        var bike      = unit.bike;
        var bikeTransform = bike.transform;
        var bikeBody  = bike.GetComponent<Rigidbody>();
        var state = unit.ridePlayer.stateData;

        var wheelTransform = wheelFX.transform;
        var prevRotation   = wheelTransform.rotation;
        // Runs until the wheel FX object is destroyed or the player dies.
        while (wheelFX != null && !state.dead) {
            var rotation = wheelTransform.rotation;
            var angle    = Quaternion.Angle(prevRotation, rotation);

            var data = _module.GetDirtData(wheelFX.contactMaterial);

            var motorFactor = 0f;

            var dirtProgress = data == null ? 0f : (data.unitDirtValuePerSpeed * angle * motorFactor) / 360f;

            // Kept within 0..targetDirtValue. The fill ratio passes through alphaCurve into a
            // blend of startAlpha and endAlpha. Example: a value of 5 with target 10 gives a ratio
            // of 0.5, and a curve result of 0.5 gives the midpoint of the two alphas.
            currentDirtValue = Mathf.Clamp(currentDirtValue + dirtProgress, 0f, targetDirtValue);

            _dirtAlpha = Mathf.Lerp(startAlpha, endAlpha, alphaCurve.Evaluate(Mathf.InverseLerp(0f, targetDirtValue, currentDirtValue)));

            prevRotation = rotation;

            yield return 0;
        }
    }
}
}
