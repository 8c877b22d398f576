/*
 * Spawns a particle effect that travels from a GUI element toward the on-screen spot of a game
 * counter. CreateCurrencyEffect looks up the counter's prefab in countersEffects and converts the
 * GUI point into the FX camera's world plane. It then clones the prefab, resets it against this
 * transform and places it at that start. Finally it sets every manipulator of its
 * PlaygroundParticlesC from the counter's target transform. GetCounterPoint keeps one target
 * transform per counter in _counterPoints, creating it on demand and re-aiming it on each call.
 * Start must run first, because ConvertPoint uses the two cameras it fetches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Dirt;
using ParticlePlayground;

namespace Vellatix.Dirt.FX {
public class FXManager : MonoBehaviour
{
	[Serializable]
	public class CounterEffectData
	{
		public GameObject prefab;

		public GameCounterInfo info;
	}

	public CounterEffectData[] countersEffects;

	Dictionary<GameCounterInfo, Transform> _counterPoints = new Dictionary<GameCounterInfo, Transform>();

	Camera _guiCamera;

	Camera _fxCamera;

	void Start()
	{
		_fxCamera = GetComponentInChildren<Camera>();
		_guiCamera = AppModules.GetInstance<GUIGame>().GetComponentInChildren<Camera>();
	}

	public void CreateCurrencyEffect(GameCounterInfo counterInfo, Transform guiPoint)
	{
		GameObject prefab = GetCounterEffect(counterInfo);
		// With no prefab for the counter, the error is logged and nothing is spawned.
		if (prefab == null) {
			Debug.LogError("No prefab for " + counterInfo);
			return;
		}
		var startPosition = ConvertPoint(guiPoint.position);
		var endPoint = GetCounterPoint(counterInfo);
		var effectObj = ObjectUtils.Clone(prefab).transform;
		TransformUtils.ResetPRS(effectObj, transform);
		effectObj.position = startPosition;
		PlaygroundParticlesC ppc = effectObj.GetComponent<PlaygroundParticlesC>();
		// Without the particle component, the clone stays at the start position and no manipulator
		// is aimed.
		if (ppc == null) {
			Debug.LogError("Prefab doesnt have PlaygroundParticlesC", effectObj);
			return;
		}
		ppc.manipulators.ForEach(m => {
			m.transform.SetFromTransform(endPoint);
		});
	}

	Transform GetCounterPoint(GameCounterInfo counterInfo)
	{
		Transform resultPoint;
		// The target is rebuilt when no entry exists or when the cached Transform's object has
		// been destroyed, which Unity's == null reports.
		if (!_counterPoints.TryGetValue(counterInfo, out resultPoint) || resultPoint == null) {
			resultPoint = new GameObject(counterInfo.name).transform;
			TransformUtils.ResetPRS(resultPoint.transform, transform);
			ArrayUtils.AddOrSet(_counterPoints, counterInfo, resultPoint);
		}
		GUIViewGameResourcePoint point = GUIViewGameResourcePoint.GetPoint(counterInfo);
		// With no resource point registered for the counter, the target keeps its previous
		// position, or its reset position if it was just created.
		if (point != null) {
			resultPoint.position = ConvertPoint(point.point.position);
		}
		return resultPoint;
	}

	Vector3 ConvertPoint(Vector3 guiPoint)
	{
		// The GUI world point becomes screen pixels through the GUI camera, then is turned back
		// into world space at the FX camera's near clip plane. Zeroing z afterwards puts every
		// effect point on one plane.
		var screenPoint = _guiCamera.WorldToScreenPoint(guiPoint);
		screenPoint.z = _fxCamera.nearClipPlane;
		var worldPoint = _fxCamera.ScreenToWorldPoint(screenPoint);
		worldPoint.z = 0;
		return worldPoint;
	}

	public GameObject GetCounterEffect(GameCounterInfo info)
	{
		// If several entries share an info, the first one wins; no match gives null.
		var effectData = countersEffects.FirstOrDefault(d => d.info == info);
		return effectData == null ? null : effectData.prefab;
	}
}
}
