/*
 * Base for timed GUI effects. Progress runs from 0 to 1, is shaped by an animation curve and is
 * handed to the subclass's SetProgress. Play starts a coroutine that moves progress over a
 * duration, forward or backward, from wherever the last run left it. A new Play or a Stop cancels
 * any run in progress.
 */
namespace Vellatix
{
	using UnityEngine;
	using System.Collections;
	
	public abstract class GUIEffect : MonoBehaviour
	{
		/// <summary>
		/// Progress in forward terms: 0 at the start and 1 at the end, whichever direction last
		/// played.
		/// </summary>
		private float _normalizedTime;
		
		#region Initialization

		[System.NonSerialized]
		private bool _initialized;
		
		public bool CheckInitialization()
		{
			// Initialize is retried on each check until it succeeds once; after that the success
			// is cached.
			if(!_initialized && !Initialize())
			{
				Debug.LogWarning("Not initialized");
				return false;
			}
			else
			{
				_initialized = true;
				return true;
			}
		}
		
		#endregion
		#region Progress
		
		public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		
		[SerializeField]
		private bool _useGameTime;
		
		[SerializeField]
		private float _defaultTime = 0.25f;

		public float defaultTime {  get { return _defaultTime; } }

		public float progress
		{
			get
			{
				return _normalizedTime;
			}
			set
			{
				this.SetProgress(true, value);
			}
		}
		#endregion
		private float GetProgressValue(float time)
		{
			return curve.Evaluate(time);
		}

		#region Animation

		protected class EffectData
		{
			public readonly bool forward;
			public readonly float time;

			public EffectData(bool forward, float time)
			{
				this.forward = forward;
				this.time = time;
			}
		}

		public Coroutine Play(bool forward)
		{
			return Play(forward, _defaultTime);
		}
		
		public Coroutine Play(bool forward, float time)
		{
			if(!enabled)
			{
				Debug.LogWarning("Effect not enabled", this);
				return null;
			}
			if(!this.CheckInitialization())
			{
				return null;
			}
			this.StopCoroutine<EffectData>(C_Play);
			var effectData = new EffectData(forward, time);
			// A zero or negative duration jumps straight to the end state without a coroutine, so
			// the caller gets null.
			if(time <= 0)
			{
				SafeSetProgress(forward, 1f);
				return null;
			}
			return this.StartCoroutine(C_Play, effectData);
		}
		
		private IEnumerator C_Play(EffectData effectData)
		{
			var forward = effectData.forward;
			var time = effectData.time;
			// Reversing midway continues from the current point. Example: at 0.3 played backward,
			// startPercent is 0.7, so only 0.3 of the duration remains and progress falls from 0.3
			// to 0.
			var startPercent = forward ? _normalizedTime : 1f - _normalizedTime;
			var percent = startPercent;
			var startTime = timer;
			while(percent < 1f)
			{
				percent = Mathf.Clamp01((timer - startTime)/time + startPercent);
				SafeSetProgress(forward, percent);
				yield return 0;
			}
			SafeSetProgress(forward, 1f);
		}
		
		public void Stop()
		{
			this.StopCoroutine<EffectData>(C_Play);
		}

		public void SetProgress(bool forward, float percent)
		{
			if(!this.CheckInitialization()) return;
			SafeSetProgress(forward, percent);
		}

		private void SafeSetProgress(bool forward, float percent)
		{
			// A backward percent is mirrored, so 0.7 backward stores 0.3. The curve then maps the
			// stored value.
			_normalizedTime = Mathf.Clamp01(forward ? percent : 1f - percent);
			SetProgress(GetProgressValue(_normalizedTime));
		}

		/// <summary>
		/// Unscaled time keeps effects running while Time.timeScale is zero.
		/// </summary>
		public float timer {  get { return _useGameTime ? Time.time : Time.unscaledTime; } }

		protected abstract void SetProgress(float percent);

		protected virtual bool Initialize()
		{
			return true;
		}

		#endregion
	}
}
