/*
 * Drives the inherited effect automatically. It plays on Start, and again on each enable when
 * playOnStart is set, and stops on disable. wrapMode selects a single pass, an endless
 * forward-and-back loop, or an endless loop in one direction. Each new play first stops running
 * coroutines so loops never stack.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix
{
	/// <summary> Автоматический эффект </summary>
	public class GUIAutoPlayEffect : GUIEffectManager
	{
		private bool _started;

		public bool playOnStart = true;

		/// <summary> Как проигрывать? </summary>
		public WrapMode wrapMode = WrapMode.PingPong;

		//----------------------------------
		// Methods
		//----------------------------------

		private void Start()
		{
			if (playOnStart)
				Play();
			// Set after the first play so that OnEnable, which runs before Start, doesn't also
			// play on the first enable.
			_started = true;
		}

		private IEnumerator C_PingPong(bool forward)
		{
			while (true)
			{
				yield return PlayEffect(forward);
				yield return PlayEffect(!forward);
			}
		}

		private IEnumerator C_Loop(bool forward)
		{
			while (true)
			{
				yield return PlayEffect(forward);
				// Resets progress to 0 in the play direction so each pass starts again from the
				// beginning.
				effect.SetProgress(forward, 0);
			}
		}

		public void Play()
		{
			PlayWithDirection(true);
		}

		public void PlayInverse()
		{
			PlayWithDirection(false);
		}

		public void PlayWithDirection(bool forward)
		{
			StopAllCoroutines();
			switch (wrapMode)
			{
				case WrapMode.Once:
				case WrapMode.Default:
					PlayEffect(forward);
					break;
				case WrapMode.PingPong:
					StartCoroutine(C_PingPong(forward));
					break;
				case WrapMode.Loop:
					StartCoroutine(C_Loop(forward));
					break;
				default:
					Debug.LogWarning("Unknown play mode: " + wrapMode);
					break;
			}
		}

		public void Stop()
		{
			StopAllCoroutines();
			StopEffect();
		}

		public void SetStart()
		{
			effect.SetProgress(true, 0);
		}

		public void SetEnd()
		{
			effect.SetProgress(true, 1);
		}

		/// <summary>
		/// Stops and rewinds to progress 0; Restart then plays forward from there.
		/// </summary>
		public void Reset()
		{
			Stop();
			SetStart();
		}

		public void Restart()
		{
			Reset();
			Play();
		}

		private void OnEnable()
		{
			if (_started && playOnStart)
				Play();
		}

		private void OnDisable()
		{
			Stop();
		}
	}
}
