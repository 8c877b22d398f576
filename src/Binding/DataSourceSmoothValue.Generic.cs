/*
 * Animates a float from its current value toward a target and raises a data change on every frame,
 * so bindings follow the motion. ChangeTo stops any running animation. It then either jumps
 * straight to the target or starts a coroutine that eases through the curve, using real or scaled
 * time. Disabling the component snaps the value to the target.
 */
using System;

using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding sources/Smooth value")]
	public class DataSourceSmoothValue : DataSource
	{
		[SerializeField] private bool _useRealTime;
		[SerializeField] private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		[SerializeField] private float _defaultTime = 0.5f;

		private float _currentValue;
		private float? _targetValue;

		/// <summary>
		/// The source stays disabled until a target is first set, and until then reading
		/// targetValue throws because the cast meets a null.
		/// </summary>
		public override bool sourceEnabled { get { return _targetValue != null; } }

		public float targetValue
		{
			get { return (float)_targetValue; }
			set { ChangeTo(value, _defaultTime); }
		}
		public int targetValueInt { get { return (int)targetValue; } set { targetValue = value; } }

		public float currentValue { get { return _currentValue; } set { _currentValue = value; } }
		public int currentValueInt { get { return (int)currentValue; } set { _currentValue = value; } }

		protected float GetTime() { return _useRealTime ? Time.realtimeSinceStartup : Time.time; }

		public Coroutine ChangeFromTo(float start, float target, float duration)
		{
			_currentValue = start;
			return ChangeTo(target, duration);
		}

		public Coroutine ChangeTo(float target, float duration)
		{
			// A target within 0.001 of the current one is ignored and returns null, so setting 5
			// and then 5.0005 neither restarts the animation nor notifies.
			if (_targetValue != null && Math.Abs((float)_targetValue - target) < 0.001f) return null;

			this.StopCoroutine((Func<float, System.Collections.IEnumerator>)C_Update);
			// sourceEnabled is checked before the target is stored, so the first call always jumps
			// to the value instead of animating.
			if (duration <= 0f || !sourceEnabled)
			{
				_targetValue = target;
				_currentValue = target;
				OnDataChanged();
				return null;
			}

			_targetValue = target;

			return this.StartCoroutine((Func<float, System.Collections.IEnumerator>)C_Update, duration);
		}

		private System.Collections.IEnumerator C_Update(float duration)
		{
			float startTime = GetTime();
			float endTime = startTime + duration;
			float startValue = _currentValue;
			float endValue = (float)_targetValue;
			while (GetTime() < endTime)
			{
				// This is the elapsed fraction before the curve is applied. For example, with a
				// duration of 0.5, at 0.25 s in it is 0.5.
				float percent = Mathf.InverseLerp(startTime, endTime, GetTime());
				percent = _curve.Evaluate(percent);
				_currentValue = Mathf.Lerp(startValue, endValue, percent);

				OnDataChanged();
				yield return 0;
			}

			// The loop exits while the last fraction is still below 1, so this line lands exactly
			// on the end value.
			_currentValue = endValue;
			OnDataChanged();
		}

		private void OnDisable()
		{
			// Snapping here means a coroutine stopped by disabling never leaves the value midway.
			if (_targetValue != null)
			{
				this.StopCoroutine((Func<float, System.Collections.IEnumerator>)C_Update);
				_currentValue = (float)_targetValue;
				OnDataChanged();
			}
		}
	}
}
