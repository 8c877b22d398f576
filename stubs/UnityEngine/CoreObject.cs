// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object; identity, destroyed-is-null
// comparison, Instantiate (deep copy of a GameObject tree, see CoreCloner.cs), Destroy and the Find* searches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal readonly int _id = ++_nextId;
		internal bool _destroyed;
		internal bool _destroyPending;
		string _name = "";

		public virtual string name { get => _name; set => _name = value ?? ""; }

		public int GetInstanceID() => _id;
		public override int GetHashCode() => _id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		// --- Instantiate ---
		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		// --- Destroy ---
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj) || IsPrefabAsset(obj, false)) return;
			if (t > 0f) EngineLoop.DestroyLater(obj, Time.time + t);
			else if (!obj._destroyPending) { obj._destroyPending = true; EngineLoop.DestroyAtEndOfFrame(obj); }
		}
		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsNull(obj) && !IsPrefabAsset(obj, allowDestroyingAssets)) obj.DestroyNow();
		}
		static bool IsPrefabAsset(Object obj, bool allowed)
		{
			bool asset = (obj as GameObject ?? (obj as Component)?.gameObject)?._prefab == true;
			if (asset && !allowed) Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
			return asset && !allowed;
		}
		/// <summary>
		/// A component or child object here moves its whole root hierarchy into the
		/// DontDestroyOnLoad scene, while Unity only warns that DontDestroyOnLoad works for root
		/// GameObjects or components on them and leaves the object where it is.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
		}

		// Runs OnDisable/OnDestroy where due and marks this object destroyed.
		internal virtual void DestroyNow() { _destroyed = true; }

		// --- Find ---
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => FindAll(type).ToArray();

		// Live scene objects (active GameObjects, their components) and live ScriptableObjects/assets of the type.
		static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in SceneManager.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c) && !c._destroyed) yield return c;
			}
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				foreach (ScriptableObject so in ScriptableObject._live)
					if (type.IsInstanceOfType(so) && !so._destroyed) yield return so;
		}
	}
}
