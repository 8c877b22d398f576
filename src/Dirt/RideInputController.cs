/*
 * Each physics step, reads every registered input key into a RideInputState and turns the values
 * into tilt, torque, brake and nitro for the local player's bike. The result is sent to the bike's
 * IBikeDynamic. The loop runs as a coroutine that starts when the local player appears, either
 * already in Start or later on respawn. It stops on death or when the scene is hidden. The input
 * mode comes from inputSettingInfo and is refreshed when that setting changes. Before the ride has
 * fully started, and after the player finishes, the computed input is overridden.
 */
using Vellatix.NGUI;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideInputController : MonoBehaviour, IRideInputController
    {
        /// <summary>
        /// Supplies the RideInputModeInfo whose autoTorque flag decides whether the torque and
        /// brake keys are read at all.
        /// </summary>
        public SettingInfo		inputSettingInfo;
        public RideInputKeyInfo	torqueKey;
        public RideInputKeyInfo	brakeKey;
        public RideInputKeyInfo	tiltLeftKey;
        public RideInputKeyInfo	tiltRightKey;
        public RideInputKeyInfo	nitroKey;
        /// <summary>
        /// Passed to ForceBrake on every step after the player has finished.
        /// </summary>
        public float 			forceBrake = 15.0f;

        private Ride						_ride;
        private IRidePlayer					_player;
        private RideInputModeInfo 			_inputMode;

        void Start()
        {
            _ride = Ride.instance;
            _player = _ride.localPlayer;
            // If the bike already exists when this component starts, the loop begins immediately.
            // Otherwise it waits for the respawn event.
            if (_player != null && _player.unit.bike != null) OnLocalPlayerCreated ();
        }

        private void OnEnable ()
        {
            Ride.localPlayerRespawn += OnLocalPlayerCreated;
            Ride.localPlayerDie += OnLocalPlayerDie;
            Scenes.SceneHide += OnSceneHide;
            SettingInfo.settingChanged += OnSettingChanged;
        }

        private void OnDisable ()
        {
            Ride.localPlayerRespawn -= OnLocalPlayerCreated;
            Ride.localPlayerDie -= OnLocalPlayerDie;
            Scenes.SceneHide -= OnSceneHide;
            SettingInfo.settingChanged -= OnSettingChanged;
        }

        private void OnSettingChanged (SettingInfo info)
        {
            if (inputSettingInfo == info) _inputMode = inputSettingInfo.GetItem<RideInputModeInfo>();
        }

        private void OnLocalPlayerDie ()
        {
            MonoBehaviourUtils.StopCoroutine (this, C_UpdateInput);
        }

        private void OnSceneHide ()
        {
            MonoBehaviourUtils.StopCoroutine (this, C_UpdateInput);
        }

        private void OnLocalPlayerCreated ()
        {
            _player = _ride.localPlayer;
            MonoBehaviourUtils.RestartCoroutine (this, C_UpdateInput);
        }

        private IEnumerator C_UpdateInput()
        {
            // Waits until the end of the current frame before reading the player's unit and bike.
            yield return new WaitForEndOfFrame();

            // Holds one value slot per RideInputKeyInfo in the DB. The state is cleared and
            // refilled by ReadState every step.
            var inputState = new RideInputState(DB.GetItems<RideInputKeyInfo>());
            var unit = _player.unit;
            var bike = unit.bike;
            var bikeDynamic = bike.GetComponent<IBikeDynamic>();
        
            // Reread on every restart, so a setting changed while the loop was stopped is still
            // picked up.
            _inputMode = inputSettingInfo.GetItem<RideInputModeInfo> ();

            while (bikeDynamic != null)
            {
                // Uses the same test as GUIViewRideTimers.fullyStarted: the ride has started and
                // the countdown is at or below zero.
                bool started = _ride.isRideStarted && _ride.timeBeforeStart <= 0;
                bool finished = _player.stateData.finished;

                bool autoTorque = _inputMode.autoTorque;
                float tilt = 0;
                float torque = 0;
                float brake = 0;
                float nitro = 0;

                RideInputKeyCollection.ReadState(inputState);

                // The left key's value is subtracted from the right key's. Holding both keys at 1
                // gives 0.
                tilt = inputState.GetValue(tiltRightKey) - inputState.GetValue(tiltLeftKey);

                nitro = inputState.GetValue(nitroKey);

                // Auto torque keeps full throttle and ignores both the torque key and the brake
                // key.
                if (autoTorque)
                {
                    torque = 1.0f;
                    brake = 0.0f;
                }
                else
                {
                    torque = inputState.GetValue(torqueKey);
                    brake = inputState.GetValue(brakeKey);
                }

                // Finishing overrides all key input. Lerp clamps its t, so whenever deltaTime is
                // 0.02 s or more, t = 1 and the tilt is exactly -0.1. At 0.01 s the tilt lands
                // halfway toward -0.1.
                if (finished)
                {
                    torque = 0;
                    tilt = UnityEngine.Mathf.Lerp(tilt, -0.1f, Time.deltaTime * 50);
                    brake = 1;
                    nitro = 0;
                    bikeDynamic.ForceBrake(forceBrake);
                }
                else if (!started)
                {
                    torque = 0;
                    brake = 1;
                    tilt = 0;
                    nitro = 0;
                }

                bikeDynamic.UpdateInput(new BikeDynamicInput()
                                            {
                    brakes = brake,
                    torque = torque,
                    tilt = tilt,
                    nitro = nitro,
                });

                // Sends one input update per physics step.
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
