// Stand-in for the Unity engine (the player loop): EngineLoop is what tests and the examples call in the
// engine's place. One RunFrame = posted actions, finished async operations, Start of new behaviours,
// FixedUpdate per fixed step (+ WaitForFixedUpdate), Update, Invoke timers, coroutines, LateUpdate,
// WaitForEndOfFrame, then pending Destroy. Exceptions from scripts are logged and the loop goes on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly Stopwatch _clock = Stopwatch.StartNew();
		static double _realBase, _stamp, _lastFrameReal = -1;
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly List<(Object obj, float time)> _destroyLater = new List<(Object, float)>();

		// null: real time, frames paced to Application.targetFrameRate (60 if unset) by sleeping;
		// a value: every frame advances game and real time by it, with no sleeping.
		public static float? timeStep;
		public static bool quitRequested { get; private set; }
		public static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();

		// Runs the action on the loop's thread at the start of the next frame.
		public static void Post(Action action) => mainThreadQueue.Enqueue(action);

		internal static float Realtime() => (float)(timeStep.HasValue ? _realBase : _realBase + _clock.Elapsed.TotalSeconds - _stamp);

		public static void Reset()
		{
			SceneManager.Reset();
			foreach (ScriptableObject so in ScriptableObject._live.ToArray()) so.DestroyNow();
			AssetReader.Clear();
			Lifecycle.live.Clear();
			Coroutines.Clear();
			_destroyQueue.Clear();
			_destroyLater.Clear();
			while (mainThreadQueue.TryDequeue(out _)) { }
			Time._time = Time._deltaTime = Time._unscaledTime = Time._unscaledDeltaTime = Time._fixedTime = Time._fixedUnscaledTime = Time._timeSinceLevelLoadStart = 0f;
			Time.smoothDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			_realBase = 0;
			_stamp = _clock.Elapsed.TotalSeconds;
			_lastFrameReal = -1;
			quitRequested = false;
			PlayerPrefs.Reload();
		}

		public static void RunFrame()
		{
			if (quitRequested) return;
			AdvanceTime();
			while (mainThreadQueue.TryDequeue(out Action action))
				try { action(); } catch (Exception e) { Debug.LogException(e); }
			Coroutines.RunOperations();

			MonoBehaviour[] all = Lifecycle.live.ToArray();
			foreach (MonoBehaviour mb in all)
				if (!mb._started && mb.isActiveAndEnabled) { mb._started = true; Messages.Lifecycle(mb, "Start"); }

			while (Time.fixedDeltaTime > 0f && Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-5f)
			{
				Time._fixedTime += Time.fixedDeltaTime;
				Time._fixedUnscaledTime += Time.fixedUnscaledDeltaTime;
				Time._inFixedStep = true;
				Send(all, "FixedUpdate");
				Coroutines.Resume(Coroutines.Phase.Fixed);
				Time._inFixedStep = false;
			}
			Send(all, "Update");
			Coroutines.RunInvokes();
			Coroutines.Resume(Coroutines.Phase.Update);
			Send(all, "LateUpdate");
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			DestroyPending();
			Lifecycle.live.RemoveAll(mb => mb._destroyed);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !quitRequested; i++) RunFrame();
		}

		// Runs frames until the game clock (unscaled) has advanced by the given seconds.
		public static void RunFor(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end && !quitRequested) RunFrame();
		}

		// Runs frames until the condition holds (true) or the timeout in real seconds passes (false).
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (quitRequested || watch.Elapsed.TotalSeconds > timeoutSeconds) return condition();
				RunFrame();
			}
			return true;
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Lifecycle.live.ToArray())
				if (!mb._destroyed && mb._gameObject.activeInHierarchy) Messages.Lifecycle(mb, "OnApplicationPause", paused, true);
		}

		// Application.Quit: OnApplicationQuit to every live behaviour, PlayerPrefs saved, the loop stops.
		internal static void Quit()
		{
			if (quitRequested) return;
			foreach (MonoBehaviour mb in Lifecycle.live.ToArray())
				if (!mb._destroyed && mb._gameObject.activeInHierarchy) Messages.Lifecycle(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			quitRequested = true;
		}

		static void Send(MonoBehaviour[] all, string message)
		{
			foreach (MonoBehaviour mb in all)
				if (mb._started && mb.isActiveAndEnabled) Messages.Lifecycle(mb, message);
		}

		static void AdvanceTime()
		{
			double dt;
			if (timeStep.HasValue)
			{
				dt = timeStep.Value;
				_realBase += dt;
				_stamp = _clock.Elapsed.TotalSeconds;
			}
			else
			{
				double interval = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
				if (_lastFrameReal >= 0)
				{
					double wait = _lastFrameReal + interval - Realtime();
					if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
				dt = _lastFrameReal >= 0 ? Realtime() - _lastFrameReal : interval;
			}
			_lastFrameReal = Realtime();
			Time.frameCount++;
			Time._unscaledDeltaTime = (float)dt;
			Time._unscaledTime += (float)dt;
			Time._deltaTime = Math.Min((float)dt, Time.maximumDeltaTime) * Time.timeScale;
			Time._time += Time._deltaTime;
			Time.smoothDeltaTime = Time.frameCount == 1 ? Time._deltaTime : Time.smoothDeltaTime * 0.8f + Time._deltaTime * 0.2f;
		}

		// --- Destroy bookkeeping ---
		internal static void DestroyAtEndOfFrame(Object obj) => _destroyQueue.Add(obj);
		internal static void DestroyLater(Object obj, float time) => _destroyLater.Add((obj, time));
		internal static void SceneLoaded() => Time._timeSinceLevelLoadStart = Time._time;

		static void DestroyPending()
		{
			foreach (var d in _destroyLater.Where(d => d.time <= Time._time).ToArray())
			{
				_destroyLater.Remove(d);
				Object.Destroy(d.obj);
			}
			while (_destroyQueue.Count > 0)
			{
				Object obj = _destroyQueue[0];
				_destroyQueue.RemoveAt(0);
				obj._destroyPending = false;
				if (!obj._destroyed) obj.DestroyNow();
			}
		}
	}
}
