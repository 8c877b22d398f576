/*
 * Attaches and configures bot controllers. When the ride reports that units were initialised or
 * that players changed, every player whose type is listed gets a controller component of the
 * configured type. The component is added if missing, enabled only for local players, and given a
 * difficulty value mapped through a curve. RideBotControllerTest also reads the track mask and
 * nitro switch from here.
 */
using System;
using System.Collections.Generic;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt {

public class RideBots : MonoBehaviour {

	///---

	public RidePlayerType[] playerTypes;
	[SerializedType(typeof(IRideBotController))]
	public string controllerTypeName;
	public LayerMask trackLayerMask;
	public bool nitroEnabled;

	[SerializeField] private AnimationCurve _difficult;
	[SerializeField] private float _minDifficult;
	[SerializeField] private float _maxDifficult;

	Type _controllerType;

	///---

	void Awake () {
		// The controller type is resolved once. UpdateBots relies on it having been set before any
		// ride event arrives.
		_controllerType = controllerTypeName.DeserializeType();
	}

	void OnEnable () {
		Ride.unitsInited += UpdateBots;
		Ride.playersChanged += UpdateBots;
	}

	void OnDisable () {
		Ride.unitsInited -= UpdateBots;
		Ride.playersChanged -= UpdateBots;
	}

	void UpdateBots () {
		Ride ride = Ride.instance;

		IEnumerable<IRidePlayer> players = LinqReplacement.Where(ride.players, p => LinqReplacement.Contains(playerTypes, p.playerType));
		foreach (IRidePlayer player in players) {
			GameObject unit = player.unit.gameObject;

			Component controller = unit.GetComponent(_controllerType);
			if (controller == null) {
				controller = unit.AddComponent(_controllerType);
			}
			IRideBotController botController = (IRideBotController)controller;
			// Remote players keep the component but have it disabled, so only the local simulation
			// drives that bot.
			botController.enabled = player.isLocal;

			botController.SetDifficult(GetDifficultValue(ride.GetBotDifficult(player)));
		}
	}

	public float GetDifficultValue (float difficult) {
		// The raw difficulty is normalised between the min and max, clamped to 0..1, then shaped
		// by the curve. For example, min 0, max 10 and raw 5 evaluate the curve at 0.5.
		return _difficult.Evaluate(Mathf.InverseLerp(_minDifficult, _maxDifficult, difficult));
	}
}}
