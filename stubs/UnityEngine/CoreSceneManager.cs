// Stand-in for the Unity engine (UnityEngine.SceneManagement: Scene, SceneManager, LoadSceneMode): scenes are
// named lists of root GameObjects; loading makes a new empty scene and, in single mode, destroys the objects of
// the old scenes except those kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		static int _nextHandle;
		internal readonly int handle = ++_nextHandle;
		internal string name;
		internal int buildIndex = -1;
		internal bool isLoaded = true;
		internal readonly List<GameObject> roots = new List<GameObject>();
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene>
	{
		internal readonly SceneData _data;
		internal Scene(SceneData data) { _data = data; }

		public string name => _data?.name;
		public int buildIndex => _data?.buildIndex ?? -1;
		public bool isLoaded => _data != null && _data.isLoaded;
		public bool IsValid() => _data != null;
		/// <summary>
		/// A scene that is invalid or already unloaded gives an empty array here, while Unity
		/// throws an ArgumentException for a scene that is not valid or not loaded.
		/// </summary>
		public GameObject[] GetRootGameObjects() => _data?.roots.ToArray() ?? new GameObject[0];
		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			if (_data != null) rootGameObjects.AddRange(_data.roots);
		}

		public bool Equals(Scene other) => _data == other._data;
		public override bool Equals(object other) => other is Scene s && Equals(s);
		public override int GetHashCode() => _data?.handle ?? 0;
		public static bool operator ==(Scene a, Scene b) => a._data == b._data;
		public static bool operator !=(Scene a, Scene b) => a._data != b._data;
	}

	public static class SceneManager
	{
		static readonly List<SceneData> _loaded = new List<SceneData>();
		static SceneData _dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
		internal static SceneData active;

		static SceneManager() { Reset(); }

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		public static int sceneCount => _loaded.Count;
		public static Scene GetActiveScene() => new Scene(active);
		public static Scene GetSceneAt(int index) => new Scene(_loaded[index]);
		static Scene GetSceneByName(string name) => new Scene(_loaded.FirstOrDefault(s => s.name == name));
		public static bool SetActiveScene(Scene scene)
		{
			if (scene._data == null || !_loaded.Contains(scene._data)) return false;
			SetActive(scene._data);
			return true;
		}
		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			// A child object or an invalid scene is silently ignored here, while Unity throws an
			// ArgumentException for either.
			if (go.transform.parent != null || scene._data == null) return;
			RemoveRoot(go);
			AddRoot(go, scene._data);
		}

		// Loading takes effect at the start of the next frame, as in Unity.
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
		public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new AsyncOperation(() => Load(sceneName, -1, mode));
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => new AsyncOperation(() => Load("Scene" + sceneBuildIndex, sceneBuildIndex, mode));
		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		/// <summary>
		/// Unloading the last loaded scene still goes ahead here and leaves no loaded scene, while
		/// Unity refuses with an error to unload the last loaded scene.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene scene) => new AsyncOperation(() => Unload(scene._data));

		/// <summary>
		/// Any name or index loads: the new scene is always empty, and scenes loaded by index are
		/// named "Scene" plus the index, while Unity loads the scene's saved contents and logs an
		/// error for a scene missing from the build settings.
		/// </summary>
		static void Load(string name, int buildIndex, LoadSceneMode mode)
		{
			var scene = new SceneData { name = name, buildIndex = buildIndex };
			if (mode == LoadSceneMode.Single)
				foreach (SceneData old in _loaded.ToArray()) Unload(old, false);
			_loaded.Add(scene);
			EngineLoop.SceneLoaded();
			if (mode == LoadSceneMode.Single) SetActive(scene);
			sceneLoaded?.Invoke(new Scene(scene), mode);
		}

		static void Unload(SceneData scene, bool pickActive = true)
		{
			if (scene == null || !_loaded.Remove(scene)) return;
			foreach (GameObject go in scene.roots.ToArray()) Lifecycle.DestroyGameObject(go);
			scene.isLoaded = false;
			sceneUnloaded?.Invoke(new Scene(scene));
			if (pickActive && scene == active && _loaded.Count > 0) SetActive(_loaded[0]);
		}

		static void SetActive(SceneData scene)
		{
			if (scene == active) return;
			SceneData old = active;
			active = scene;
			activeSceneChanged?.Invoke(new Scene(old), new Scene(scene));
		}

		// --- engine internals ---
		internal static void AddRoot(GameObject go, SceneData scene)
		{
			go._scene = scene;
			scene.roots.Add(go);
		}
		internal static void RemoveRoot(GameObject go)
		{
			go._scene?.roots.Remove(go);
			go._scene = null;
		}
		internal static void MoveToDontDestroy(GameObject root)
		{
			if (root._prefab || root._scene == _dontDestroy) return;
			RemoveRoot(root);
			AddRoot(root, _dontDestroy);
		}

		// Roots of the loaded scenes and of the DontDestroyOnLoad scene.
		internal static IEnumerable<GameObject> AllRoots() => _loaded.Append(_dontDestroy).SelectMany(s => s.roots).ToArray();
		internal static IEnumerable<GameObject> AllGameObjects() => AllRoots().SelectMany(r => Transform.Subtree(r.transform)).Select(t => t.gameObject);

		// Destroys every object and starts over with one empty active scene.
		internal static void Reset()
		{
			foreach (GameObject go in AllRoots()) Lifecycle.DestroyGameObject(go);
			_loaded.Clear();
			_dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
			active = new SceneData { name = "SampleScene", buildIndex = 0 };
			_loaded.Add(active);
		}
	}
}
