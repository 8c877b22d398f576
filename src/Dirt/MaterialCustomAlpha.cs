/*
 * Animates the alpha of this renderer's material along a curve. Each instance starts at a random
 * phase and advances at a random speed between minSpeed and maxSpeed.
 */
using UnityEngine;
using Vellatix;
namespace Vellatix.Dirt {
public class MaterialCustomAlpha : MonoBehaviour
{
	public AnimationCurve alpha = AnimationCurve.Linear(0, 0, 1, 1);

	public float minSpeed = 1f;

	public float maxSpeed = 2f;

	float _speed;

	float _currentPercent;

	Material _material;

	void Awake()
	{
		_speed = Random.Range(minSpeed, maxSpeed);
		_currentPercent = Random.Range(0, 1f);
		// Renderer.material gives this object its own material instance, so other objects sharing
		// the asset are unaffected.
		_material = GetComponent<Renderer> ().material;
		// PingPong makes the curve bounce back and forth past its last key, so _currentPercent can
		// keep growing without wrapping.
		alpha.postWrapMode = WrapMode.PingPong;
	}

	void Update()
	{
		_currentPercent += Time.deltaTime * _speed;
		var resultColor = _material.color;
		resultColor.a = alpha.Evaluate(_currentPercent);
		_material.color = resultColor;
	}
}
}
