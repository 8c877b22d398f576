// Stand-in for the Unity engine (what Object.Instantiate does): deep copy of a GameObject tree or an asset.
// Serialized fields are copied as Unity's serializer would: public or [SerializeField] (not [NonSerialized],
// not readonly) fields of serializable types; arrays, List<T> and [Serializable] classes/structs are copied deeply;
// references to UnityEngine.Object inside the copied tree point to the copies, outside ones are kept.
// The engine's own stand-in types (this assembly) copy all their fields, as Unity copies its built-in components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 10;
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				Object copy = (Object)CreateInstance(original.GetType());
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) so.Enable();
				return copy;
			}

			GameObject root = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
			root.name = source.name + "(Clone)";

			// Bring the copy to life: place it, register its behaviours, Awake/OnEnable if active.
			Transform t = root.transform;
			foreach (Transform d in Transform.Subtree(t)) d.gameObject._prefab = false;
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			else SceneManager.AddRoot(root, SceneManager.active);
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			else if (parent != null && worldSpace) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
			foreach (Transform d in Transform.Subtree(t))
				foreach (Component c in d.gameObject._components)
					if (c is MonoBehaviour mb) Lifecycle.live.Add(mb);
			if (root.activeInHierarchy) Lifecycle.HierarchyActivationChanged(root, true);
			return map[original];
		}

		// New objects in limbo (no messages yet) mirroring the source tree; fills map source -> copy.
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true) { layer = source.layer, tag = source.tag };
			go._activeSelf = source._activeSelf;
			Transform st = source.transform, t = go.transform;
			t._localPosition = st._localPosition;
			t._localRotation = st._localRotation;
			t._localScale = st._localScale;
			map[source] = go;
			map[st] = t;
			foreach (Component sc in source._components)
			{
				if (sc is Transform || sc._destroyed) continue;
				var c = (Component)CreateInstance(sc.GetType());
				c._gameObject = go;
				if (c is Behaviour b) b._enabled = ((Behaviour)sc)._enabled;
				go._components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in st._children)
			{
				Transform ct = CloneTree(child.gameObject, map).transform;
				ct._parent = t;
				t._children.Add(ct);
			}
			return go;
		}

		static object CreateInstance(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
			|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

		internal static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly;

		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsStandIn(f.DeclaringType))
			&& IsSerializableType(f.FieldType);

		// Fields of an object's own class and its bases, down to the engine base classes (cached per type).
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerialized(f)) list.Add(f);
				return _fields[type] = list.ToArray();
			}
		}

		internal static bool IsSerializableType(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Type)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
			return IsStandIn(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Type) return value;
			if (depth >= MaxDepth) return null;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t, list.Count);
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (!IsSerializableType(t)) return t.IsValueType ? value : null;
			object result = t.IsValueType ? RuntimeHelpers.GetObjectValue(value) : CreateInstance(t);   // a fresh box for a struct
			CopyFields(value, result, map, depth + 1);
			return result;
		}
	}
}
