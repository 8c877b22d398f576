// Stand-in for the Unity engine (the engine's script lifecycle): which behaviours are live, Awake/OnEnable/
// OnDisable/OnDestroy as objects are added, (de)activated, enabled or destroyed, and messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		// Behaviours of live (non-prefab) objects, in creation order; destroyed ones are swept each frame.
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

		internal static void Added(MonoBehaviour mb)
		{
			if (mb._gameObject._prefab) return;
			live.Add(mb);
			if (mb._gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb._awoken) { mb._awoken = true; Messages.Lifecycle(mb, "Awake"); }
			if (mb._enabled && !mb._onEnableSent && !mb._destroyed && mb._gameObject.activeInHierarchy)
			{
				mb._onEnableSent = true;
				Messages.Lifecycle(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb._onEnableSent) return;
			mb._onEnableSent = false;
			Messages.Lifecycle(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb._gameObject == null || !mb._gameObject.activeInHierarchy) return;
			if (mb._enabled) Activate(mb);
			else Disable(mb);
		}

		// go's activeInHierarchy flipped: walk it and its self-active children.
		internal static void HierarchyActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed)
				{
					if (active) Activate(mb);
					else { Disable(mb); Coroutines.StopOwner(mb); }
				}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf) HierarchyActivationChanged(child.gameObject, active);
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go._destroyed) return;
			if (go.activeInHierarchy) HierarchyActivationChanged(go, false);
			Transform t = go.transform;
			if (t._parent != null) t._parent._children.Remove(t);
			else SceneManager.RemoveRoot(go);
			foreach (Transform d in Transform.Subtree(t).ToArray())
			{
				foreach (Component c in d.gameObject._components.ToArray()) Finish(c);
				d.gameObject._destroyed = true;
			}
		}

		internal static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead."); return; }
			if (c is MonoBehaviour mb) Disable(mb);
			Finish(c);
			c._gameObject._components.Remove(c);
		}

		static void Finish(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopOwner(mb);
				Coroutines.CancelInvoke(mb, null);
				if (mb._awoken) Messages.Lifecycle(mb, "OnDestroy");
			}
			c._destroyed = true;
		}

		internal static IEnumerable<Type> RequiredComponents(Type type) =>
			type.GetCustomAttributes<RequireComponent>(true).SelectMany(r => new[] { r.m_Type0, r.m_Type1, r.m_Type2 }).Where(t => t != null);
	}

	// Finds script methods by name (any visibility, base classes included) and calls them, logging their exceptions.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

		// argCount: 0 or 1 for that many parameters, -1 for any.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			if (_cache.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 || m.GetParameters().Length == argCount));
			return _cache[(type, name, argCount)] = found;
		}

		internal static object Call(object target, MethodInfo m, object arg)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// A lifecycle message; a returned IEnumerator (e.g. IEnumerator Start) runs as a coroutine.
		internal static void Lifecycle(Object target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Find(target.GetType(), name, hasArg ? 1 : 0);
			if (m == null) return;
			try
			{
				if (Call(target, m, arg) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Debug.LogException(e, target); }
		}

		// SendMessage to every script on an active GameObject (disabled scripts too, as in Unity).
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour) || c._destroyed) continue;
				MethodInfo m = Find(c.GetType(), name, value != null ? 1 : 0) ?? Find(c.GetType(), name, value != null ? 0 : 1);
				if (m == null) continue;
				any = true;
				try
				{
					if (Call(c, m, value) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
				}
				catch (Exception e) { Debug.LogException(e, c); }
			}
			return any;
		}
	}
}
