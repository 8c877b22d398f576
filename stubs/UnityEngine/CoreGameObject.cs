// Stand-in for the Unity engine (UnityEngine.GameObject): holds a Transform and components; activation with
// OnEnable/OnDisable through the hierarchy, component lookup, tags/layers and SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _prefab;          // part of a loaded prefab asset: kept in limbo, never live
		internal SceneData _scene;      // set on root objects only
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			_prefab = prefab;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!prefab) SceneManager.AddRoot(this, SceneManager.active);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		/// <summary>
		/// This stub takes any int for layer, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// This stub accepts any string as a tag, and CompareTag is a plain string comparison.
		/// Unity rejects setting a tag that is not defined in the Tag Manager, and CompareTag
		/// reports an error for one.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) => this.tag == tag;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && !_prefab && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
		// Prefab assets are never active in a scene, but searches inside them follow their activeSelf flags.
		bool activeForSearch => _prefab ? _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeForSearch) : activeInHierarchy;
		public Scene scene => new Scene(_transform.root.gameObject._scene);

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Lifecycle.HierarchyActivationChanged(this, !was);
		}

		// --- components ---
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return _transform;
			foreach (Type req in Lifecycle.RequiredComponents(componentType))
				if (!req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AssetReader.FillDefaults(c, 0);
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour mb) Lifecycle.Added(mb);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() => _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) => _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();
		public void GetComponents(Type type, List<Component> results) { results.Clear(); results.AddRange(GetComponents(type)); }

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => ComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => ComponentsInChildren(type, includeInactive).ToArray();

		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type) => ComponentsInParent(type, false).FirstOrDefault();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => ComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => ComponentsInParent(type, includeInactive).ToArray();

		// Depth first, this object first; inactive objects are skipped unless includeInactive.
		internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeForSearch) yield break;
			foreach (Component c in GetComponents(type)) yield return c;
			foreach (Transform child in _transform._children.ToArray())
				if (includeInactive || child.gameObject._activeSelf)
					foreach (Component c in child.gameObject.ComponentsInChildren(type, includeInactive)) yield return c;
		}
		IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
		{
			for (Transform t = _transform; t != null; t = t._parent)
				if (includeInactive || t.gameObject.activeForSearch)
					foreach (Component c in t.gameObject.GetComponents(type)) yield return c;
		}

		// --- messages ---
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in Transform.Subtree(_transform).ToArray()) any |= Messages.Send(t.gameObject, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = _transform; t != null; t = t._parent) any |= Messages.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// --- static lookup ---
		// By name, or by path "a/b" below an object named a; active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/', 2);
			foreach (GameObject go in SceneManager.AllGameObjects())
				if (go.name == parts[0] && go.activeInHierarchy)
				{
					Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}

		internal override void DestroyNow() => Lifecycle.DestroyGameObject(this);
	}
}
