// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): script base class; its lifecycle messages are found
// by reflection (see CoreLifecycle.cs) and called by EngineLoop; coroutines and Invoke timers run in the loop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnableSent;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!CanRunCoroutine()) return null;
			return Coroutines.Start(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0) ?? Messages.Find(GetType(), methodName, -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this); return null; }
			if (!CanRunCoroutine()) return null;
			IEnumerator routine = (IEnumerator)Messages.Call(this, m, value);
			return routine != null ? Coroutines.Start(this, routine, methodName) : null;
		}
		bool CanRunCoroutine()
		{
			if (_gameObject != null && _gameObject.activeInHierarchy && !_destroyed) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
			return false;
		}
		/// <summary>
		/// A null IEnumerator or Coroutine gives Unity a NullReferenceException ("routine is
		/// null"); here a null Coroutine is skipped and a null IEnumerator is only used as the
		/// value to match against running routines.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c._routine == routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c._methodName == methodName);
		public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

		public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
		public bool IsInvoking() => Coroutines.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
