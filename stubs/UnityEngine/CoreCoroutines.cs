// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation) and its coroutine/Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// An IEnumerator that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _until;
	}

	// A pending engine operation (scene load, resource load, unload); EngineLoop completes it on a later frame.
	public class AsyncOperation : YieldInstruction
	{
		internal Action _onComplete;
		public bool isDone { get; private set; }
		/// <summary>
		/// In this stub, progress is only ever 0, then 0.9 while allowSceneActivation is false,
		/// then 1 once TryComplete runs. In Unity, it rises step by step while the load is under
		/// way.
		/// </summary>
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation(Action onComplete) { _onComplete = onComplete; Coroutines.operations.Add(this); }

		// Called by the loop at frame start; returns true when finished.
		internal bool TryComplete()
		{
			if (!allowSceneActivation) { progress = 0.9f; return false; }
			try { _onComplete?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			isDone = true;
			progress = 1f;
			return true;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _methodName;
		internal object _wait;          // what it yielded last
		internal float _until;          // for WaitForSeconds
		internal int _yieldFrame;
		internal bool _done;
		internal readonly List<Coroutine> _waiters = new List<Coroutine>();

		internal Coroutine() { }

		// Runs until the next yield that has to wait (or the end); waiting parents resume when it ends.
		internal void Step()
		{
			while (!_done)
			{
				if (_owner == null || _owner._destroyed) { _done = true; return; }
				bool moved;
				try { moved = _routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, _owner); moved = false; }
				if (!moved) { Finish(); return; }
				object y = _routine.Current;
				_wait = y;
				_yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) _until = Time.time + w._seconds;
				else if (y is IEnumerator nested) _wait = y = Coroutines.Start(_owner, nested, null);
				if (y is Coroutine child)
				{
					if (child._done) continue;
					child._waiters.Add(this);
				}
				return;
			}
		}

		void Finish()
		{
			_done = true;
			foreach (Coroutine w in _waiters.ToArray())
				if (!w._done && w._wait == this) w.Step();
		}

		// Ready to resume in the given phase of this frame.
		internal bool Ready(Coroutines.Phase phase)
		{
			switch (_wait)
			{
				case WaitForEndOfFrame _: return phase == Coroutines.Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Coroutines.Phase.Fixed;
				case Coroutine _: return false;
				case AsyncOperation op: return phase == Coroutines.Phase.Update && op.isDone;
				case WaitForSeconds _: return phase == Coroutines.Phase.Update && _yieldFrame < Time.frameCount && Time.time >= _until;
				default: return phase == Coroutines.Phase.Update && _yieldFrame < Time.frameCount;
			}
		}
	}

	internal static class Coroutines
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		class InvokeTimer { public MonoBehaviour owner; public string method; public float time, repeat; }

		static readonly List<Coroutine> _running = new List<Coroutine>();
		static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { _owner = owner, _routine = routine, _methodName = methodName };
			_running.Add(c);
			c.Step();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in _running)
				if (c._owner == (object)owner && match(c)) c._done = true;
		}
		internal static void StopOwner(MonoBehaviour owner) => Stop(owner, c => true);

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine c in _running.ToArray())
				if (!c._done && c.Ready(phase)) c.Step();
			_running.RemoveAll(c => c._done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
			_invokes.Add(new InvokeTimer { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			_invokes.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		internal static bool IsInvoking(MonoBehaviour owner, string method) =>
			_invokes.Exists(t => t.owner == (object)owner && (method == null || t.method == method));

		internal static void RunInvokes()
		{
			foreach (InvokeTimer t in _invokes.ToArray())
			{
				if (t.time > Time.time || !_invokes.Contains(t)) continue;
				if (t.repeat > 0f) t.time += t.repeat;
				else _invokes.Remove(t);
				if (t.owner._destroyed) { _invokes.Remove(t); continue; }
				if (t.owner._gameObject.activeInHierarchy) Messages.Lifecycle(t.owner, t.method);
			}
		}

		internal static void RunOperations()
		{
			foreach (AsyncOperation op in operations.ToArray())
				if (op.TryComplete()) operations.Remove(op);
		}

		internal static void Clear()
		{
			_running.Clear();
			_invokes.Clear();
			operations.Clear();
		}
	}
}
