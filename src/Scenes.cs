/*
 * Drives scene changes with one coroutine that moves through PreLoading, Loading and PostLoading
 * back to Ready, raising static events at each step and tracking a loading fraction. A scene is
 * either a real Unity scene or a prefab instantiated inside a shared prefab scene, and that shared
 * scene is only reloaded when it is not already active. Scenes flagged stack are kept in a back
 * stack, and each element carries a JSON hash. Leaving a stacked scene fires SceneSaveData into
 * that hash, and returning to it fires SceneLoadData from it. SaveStack and LoadStack serialize
 * that stack into a hash and rebuild it, then reopen its top scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vellatix.Json;

namespace Vellatix {
	public class Scenes : MonoBehaviour, IDebuggable {
	#region Constants
		/// <summary>
		/// Share of the loading fraction given to the scene load; when asset clearing is skipped,
		/// the clearing share is added to it, giving 0.8.
		/// </summary>
		public const float LoadSceneMaxProgress = 0.6f;
		public const float SceneObjectsMaxProgress = 0.2f;
		public const float ResourceClearMaxProgress = 0.2f;
	#endregion

	#region Static.Events
		public static event Action SceneHide;
		public static event Action SceneShow;
		public static event Action SceneReady;
		public static event Action<object[]> SceneParams;
	#endregion
	
	#region Events
		/// <summary>
		/// Both receive the "scene" child of the matching stack element: SceneSaveData before a
		/// stacked scene is left, SceneLoadData after it is returned to or restored.
		/// </summary>
		public static event Action<Json.Hash> SceneLoadData;
		public static event Action<Json.Hash> SceneSaveData;
	#endregion

	#region Fields
		[SerializeField]
		private DebugSettings _debugSettings;
		[SerializeField]
		private SceneInfo _mainScene;
		[SerializeField]
		private SceneInfo _prefabScene;
		
		/// <summary>
		/// Back stack with the most recent scene last; only SceneInfo entries with stack set are
		/// ever pushed.
		/// </summary>
		private List<StackElementData> _stackElements = new List<StackElementData>();
		private SceneState _sceneState;
		private SceneInfo _currentSceneInfo;
		private GameObject _currentScenePrefab;		
		
		private float _loadingProgress;
	#endregion
	
	#region Properties
		public SceneInfo mainScene {
			get { return _mainScene; }
		}

		public SceneInfo currentScene {
			get { return _currentSceneInfo; }
		}
		
		/// <summary>
		/// A scene that is not stacked is absent from the stack, so the top element is the previous
		/// scene; a stacked current scene is itself the top, so the previous one sits one below it.
		/// </summary>
		public SceneInfo prevScene {
			get {
				if (_currentSceneInfo != null && !_currentSceneInfo.stack) {
					return _stackElements.Count > 0 ? _stackElements[_stackElements.Count - 1].info : null;
				}
				return _stackElements.Count > 1 ? _stackElements[_stackElements.Count - 2].info : null;
			}
		}
		
		/// <summary>
		/// True from the moment a load starts until it reaches Ready; StartLoadScene and LoadStack
		/// refuse to begin while it is set.
		/// </summary>
		public bool sceneLoading {
			get { return _sceneState != SceneState.Ready; }
		}
		
		public SceneState state {
			get { return _sceneState; }
		}
		
		public float loadingProgress {
			get { return _loadingProgress; }
		}

		DebugSettings IDebuggable.debugSettings {
			get { return _debugSettings; }
		}
	#endregion
		
	#region Instance
		private static Scenes _instance;
		
		public static Scenes instance {
			get { return _instance; }
		}
	#endregion
		
	#region Unity
		private void Awake() {
			if (!this.CheckGlobalInstance(ref _instance)) {
				return;
			}

			var name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			_currentSceneInfo = DB.GetItem<SceneInfo>(name);
			
			// push main scene
			if (_currentSceneInfo != _mainScene) {
				// Pushing the main scene first means going back from a different start scene leads
				// to it.
				PushElement(_mainScene);
			}
			
			if (_currentSceneInfo == null) {
				this.LogWarningFormat("Current scene is not SceneInfo: \"{0}\"", name);
			}
			else {
				// push current scene
				PushElement(_currentSceneInfo);
				
				InitializeStartScene();
			}

			_sceneState = SceneState.Ready;
		}
		
		/// <summary>
		/// Reuses a DBResource already registered for this scene before falling back to
		/// instantiating the prefab at the origin.
		/// </summary>
		private void InitializeStartScene() {
			if (_currentSceneInfo.sceneIsPrefab) {
				var res = DBResource.resources.FirstOrDefault(r => r.item == _currentSceneInfo);
				if (res != null) {
					_currentScenePrefab = res.gameObject;
				}
				else {
					var prefab = _currentSceneInfo.LoadPrefab();
					_currentScenePrefab = ObjectUtils.Clone(prefab, Vector3.zero, Quaternion.identity);
				}
			}
		}
	#endregion
		
	#region Load
		public Coroutine LoadPrevScene() {
			return LoadPrevScene(null, null, null);
		}

		/// <summary>
		/// Passes isBack, so C_LoadScene pops the current scene and restores the previous scene's
		/// saved state instead of pushing it again.
		/// </summary>
		public Coroutine LoadPrevScene(IEnumerator preHide, IEnumerator preShow, IEnumerator preReady) {
			var prevInfo = prevScene;
			if (prevInfo == null) {
				this.LogError("No prev scene");
				return null;	
			}
			
			return StartLoadScene(prevInfo, preHide, preShow, preReady, true, false, null);
		}

		public Coroutine LoadScene(SceneInfo sceneInfo) {
			return StartLoadScene(sceneInfo, null, null, null, false, false, null);
		}

		public Coroutine LoadScene(SceneInfo sceneInfo, IEnumerator preHide, IEnumerator preShow, IEnumerator preReady, params object[] args) {
			return StartLoadScene(sceneInfo, preHide, preShow, preReady, false, false, args);
		}
				
		/// <summary>
		/// Every public load goes through here. It logs and returns null while another load runs;
		/// otherwise it bundles the options into a SceneLoadingData and starts C_LoadScene.
		/// </summary>
		private Coroutine StartLoadScene(SceneInfo sceneInfo, IEnumerator preHide, IEnumerator preShow, IEnumerator preReady, bool isBack, bool restore, object[] args) {
			if (sceneLoading) {
				this.LogError("Some scene already loading");
				return null;
			}
			
			var data = new SceneLoadingData {
				info = sceneInfo,
				preHide = preHide,
				preShow = preShow,
				preReady = preReady,
				args = args,
				isBack = isBack,
				restore = restore
			};
			
			return this.StartCoroutine(C_LoadScene, data);
		}

		private class SceneLoadingData {
			public SceneInfo info;
			public IEnumerator preHide;
			public IEnumerator preShow;
			public IEnumerator preReady;
			public object[] args;
			public bool isBack;
			public bool restore;
		}
		
		private IEnumerator C_LoadScene(SceneLoadingData data) {
			var sceneInfo = data.info;
			var sceneArgs = data.args;
			var scenePreHide = data.preHide;
			var scenePreShow = data.preShow;
			var scenePreReady = data.preReady;
			var isBack = data.isBack;
			var restore = data.restore;
			_loadingProgress = 0;
			
			// state = preloading
			_sceneState = SceneState.PreLoading;
			this.LogFormat("Scene {0} state: {1}", sceneInfo, _sceneState, sceneInfo);
			
			// Going back drops the current scene's element first; a restore from LoadStack skips
			// saving because the stack has just been replaced.
			if (isBack) {
				PopElement(true);
			}
			else if (!restore) {
				SaveCurrentSceneState();
			}

			// Hide
			var startTime = Time.realtimeSinceStartup;

			if (scenePreHide != null) {
				yield return this.StartCoroutine(scenePreHide);
			}
			
			CommonUtils.SafeInvoke(SceneHide);
			
			var preLoadingTime = Time.realtimeSinceStartup - startTime;
			startTime = Time.realtimeSinceStartup;
			
			// state = loading			
			_sceneState = SceneState.Loading;
			this.LogFormat("Scene {0} state: {1}", sceneInfo, _sceneState, sceneInfo);

			// load
			var needClearAssets = true;
			
			var prefabMode = sceneInfo.sceneIsPrefab;
			// Destroy only takes effect at the end of the frame, so one frame is yielded before
			// loading continues.
			if (_currentScenePrefab != null) {
				// start async destroy prefab
				Destroy(_currentScenePrefab);
				yield return null; // wait one frame
			}

			var currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			// The Unity scene is loaded unless the target is a prefab and the prefab scene is
			// already active with a known current scene. Example: moving between two prefab scenes
			// skips LoadSceneAsync and only swaps prefabs.
			if (!prefabMode || _currentSceneInfo == null || currentSceneName != _prefabScene.name) {
				// load from resources
				var beforeTime = Time.realtimeSinceStartup;
				var sceneName = prefabMode ? _prefabScene.name : sceneInfo.name;
				this.LogFormat("Start level loading \"{0}\"", sceneName);
				
				// A full scene load turns off the asset clearing below, and the clearing share of
				// progress goes to the load instead.
				needClearAssets = false;
				var loadLevelAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
				while (!loadLevelAsync.isDone) {
					UpdateLoadingPercent(loadLevelAsync.progress, 0, needClearAssets);
					yield return null;
				}
				this.LogFormat("Finish level loading {0}; Loading time: {1} s", sceneName, Time.realtimeSinceStartup - beforeTime);
				yield return null;
			}
			// Marks the load share complete even when no Unity scene was loaded.
			UpdateLoadingPercent(1, 0, needClearAssets);

			if (prefabMode) {
				// start load prefab
				var prefab = sceneInfo.LoadPrefab();
				
				this.Log("Create scene prefab");
				_currentScenePrefab = ObjectUtils.Clone(prefab, Vector3.zero, Quaternion.identity);
				yield return null;
			}
			UpdateLoadingPercent(1, 0, needClearAssets);
			_currentSceneInfo = sceneInfo;
			
			var loadingTime = Time.realtimeSinceStartup - startTime;
			startTime = Time.realtimeSinceStartup;
			
			// state = postloading
			_sceneState = SceneState.PostLoading;
			this.LogFormat("Scene {0} state: {1}", sceneInfo, _sceneState, sceneInfo);
			
			// show scene
			if (scenePreShow != null) {
				yield return this.StartCoroutine(scenePreShow);
			}
					
			if (sceneArgs != null && ArrayUtils.Any(sceneArgs)) {
				CommonUtils.SafeInvoke(SceneParams, sceneArgs);
			}
			
			// load state
			if (isBack || restore) {
				LoadCurrentSceneState();
			}
			else {
				PushElement(_currentSceneInfo);
			}

			CommonUtils.SafeInvoke(SceneShow);
						
			// clear assets
			if (needClearAssets) {
				// Only reached on the prefab-only path; progress then rises from 0.6 to 0.8 as
				// unused assets are released.
				var resourceClearAsync = Resources.UnloadUnusedAssets();
				while (!resourceClearAsync.isDone) {
					UpdateLoadingPercent(1, resourceClearAsync.progress, needClearAssets);
					yield return null;
				}
			}
			UpdateLoadingPercent(1, 1, needClearAssets);
			
			// Set to 1 here whatever the shares summed above, whose total is 0.8.
			_loadingProgress = 1;
			
			// scene ready
			if (scenePreReady != null) {
				yield return this.StartCoroutine(scenePreReady);
			}
						
			var postLoadingTime = Time.realtimeSinceStartup - startTime;

			_sceneState = SceneState.Ready;
			this.LogFormat("Scene {0} state: {1}", sceneInfo, _sceneState, sceneInfo);

			CommonUtils.SafeInvoke(SceneReady);
			
			this.LogFormat("Preloading time: {0}; loading time: {1}; postloading time: {2}", preLoadingTime, loadingTime, postLoadingTime);
		}
		
		/// <summary>
		/// Maps the two step fractions onto one value. With clearing, scene 0.5 and clear 0 give
		/// 0.3; without it the scene share is 0.8, so 0.5 gives 0.4. A value below the stored one
		/// is logged and dropped, so progress never moves backwards within a load.
		/// </summary>
		private void UpdateLoadingPercent(float sceneProgress, float clearProgress, bool needClearAssets) {
			var loadSceneMaxProgress = LoadSceneMaxProgress;
			var resourceClearMaxProgress = ResourceClearMaxProgress;
			if (!needClearAssets) {
				loadSceneMaxProgress += resourceClearMaxProgress;
				resourceClearMaxProgress = 0;
			}
			var prog = sceneProgress * loadSceneMaxProgress + clearProgress * resourceClearMaxProgress;
			if (prog < _loadingProgress) {
				this.LogWarning("Decreased scene loading progress");
			}
			else {
				_loadingProgress = prog;
			}
		}
	#endregion
		
	#region Stack
		private bool PushElement(SceneInfo info) {
			StackElementData data;
			return PushElement(info, out data);
		}
		
		/// <summary>
		/// Returns false without adding anything when the scene is not stacked or the top element
		/// already belongs to it, so opening the same scene twice does not duplicate its entry.
		/// </summary>
		private bool PushElement(SceneInfo info, out StackElementData data) {
			if (!info.stack) {
				data = null;
				return false;
			}

			var elem = PopElement(false);
			if (elem != null && elem.info == info) {
				data = null;
				return false;
			}
			
			data = new StackElementData(info);
			_stackElements.Add(data);
			
			return true;
		}
		
		/// <summary>
		/// Returns null both for an empty stack and when the current scene is not stacked; with
		/// remove set, the top element is dropped only when it is returned.
		/// </summary>
		private StackElementData PopElement(bool remove) {
			if (!_stackElements.Any()) {
				return null;
			}

			if (!_currentSceneInfo.stack) {
				return null;
			}

			var data = _stackElements.Last();
			if (remove) {
				_stackElements.RemoveAt(_stackElements.Count - 1);
			}
			return data;
		}
		
		/// <summary>
		/// Acts only when the top element belongs to the current scene, handing SceneSaveData that
		/// element's "scene" child hash to fill in.
		/// </summary>
		public void SaveCurrentSceneState() {
			if (_currentSceneInfo == null || !_currentSceneInfo.stack) {
				return;
			}
			
			var elem = PopElement(false);
			if (elem == null) {
				this.LogError("no data in stack");
				return;
			}
			
			if (_currentSceneInfo != elem.info) {
				this.LogError("uncorrect data for scene");
				return;
			}
			
			this.Log("Save scene state ", _currentSceneInfo);
			CommonUtils.SafeInvoke(SceneSaveData, elem.data.GetChildOrCreate<Json.Hash>("scene"));			
		}

		private void LoadCurrentSceneState() {
			if (!_currentSceneInfo.stack) {
				return;
			}
			
			var elem = PopElement(false);
			if (elem == null) {
				this.LogError("no data in stack");
				return;
			}
			
			if (_currentSceneInfo != elem.info) {
				this.LogError("uncorrect data for scene");
				return;
			}
			
			this.Log("Load scene state ", _currentSceneInfo);
			CommonUtils.SafeInvoke(SceneLoadData, elem.data.GetChildOrCreate<Json.Hash>("scene"));			
		}

		/// stack = [["sceneInfo", <sceneInfo>, "sceneData": {...}], 1: [...], ...];
		public void SaveStack(Json.Hash data) {
			// Existing content is cleared first, so the keys run exactly from 0 to count minus 1
			// in stack order.
			data.Clear();
			
			var index = 0;
			foreach (var e in _stackElements) {
				var elemData = new Json.Hash();
				elemData.Set("sceneInfo", (DBItem) e.info);
				elemData.Set("sceneData", (object) e.data);
				
				data.Set((index++).ToString(), (object) elemData);
			}
		}
		
		public Coroutine LoadStack(Json.Hash data) {
			if (sceneLoading) {
				this.LogError("Some scene already loading");
				return null;
			}

			return this.StartCoroutine(C_LoadStack(data));
		}
		
		private IEnumerator C_LoadStack(Json.Hash data) {
			// создать и загрузить список
			var list = new List<StackElementData>();
			
			// Keys are parsed as integers so that 10 sorts after 9; a key that is not numeric
			// makes int.Parse throw.
			var datas = data.ToArraySorted((n) => int.Parse(n.Key));
			SceneInfo currentInfo = null;
			foreach (var d in datas) {
				var elemData = d.Value as Json.Hash;

				var info = elemData.GetDBItem<SceneInfo>("sceneInfo");
				var sceneData = elemData.GetChild<Json.Hash>("sceneData");
				var elem = new StackElementData(info, sceneData);
				
				list.Add(elem);	
				
				// The last element in key order, the top of the stack, becomes the scene to open.
				currentInfo = info;
			}

			// сохранить загруженный список
			_stackElements.Clear();
			// The stack is replaced before loading so that the restore path's
			// LoadCurrentSceneState finds the loaded top element and passes its saved data to
			// SceneLoadData.
			_stackElements.AddRange(list);
			
			// запускать нужную сцену без сохранения состояния
			yield return StartLoadScene(currentInfo, null, null, null, false, true, null);
		}
		
		/// <summary>
		/// Pairs a stacked scene with the hash whose "scene" child holds the state exchanged
		/// through SceneSaveData and SceneLoadData.
		/// </summary>
		[Serializable]
		private class StackElementData {
			public SceneInfo info;
			public readonly Json.Hash data;
			
			public StackElementData(SceneInfo info, Json.Hash data) {
				this.info = info;
				this.data = data;
			}

			public StackElementData(SceneInfo info) : this(info, new Json.Hash()) {
			}
		}
	#endregion
	}
}
