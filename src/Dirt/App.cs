/*
 * Acts as the app-wide singleton that turns Unity lifecycle callbacks into static events and
 * listener notifications. Awake picks the current platform entry and Start looks up its build,
 * then waits for the main scene to finish loading before it fires reloadSettings and gameStart. On
 * pause, resume and quit, the registered AppListner components are notified first and the static
 * events after them. Pausing and quitting also save the Registry. Resuming after the game has
 * started runs a short check on the server connection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Vellatix;
using Vellatix.Server;
using Vellatix.Private;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt {

public class App : MonoBehaviour {

	#region Main

	/// <summary>
	/// Backing delegates for the static events below. Because they are static, subscriptions
	/// outlive any App instance, and each one is fired through SafeInvoke.
	/// </summary>
	static Action _appUnpaused;
	static Action _appPaused;
	static Action _appQuited;
	static Action _gameStart;
	static Action _reloadSettings;
	static Action _mainMenuLoaded;

	static App _instance;

	public SettingInfo termsOfUseInfo;

	/// <summary>
	/// _gameStarted allows the connection check to run after a resume, and _menuWasLoaded makes
	/// OnSceneReady skip the first scene it sees.
	/// </summary>
	bool _gameStarted;
	bool _menuWasLoaded;

	public static event Action appUnpaused {
		add {
			_appUnpaused += value;
		}
		remove {
			_appUnpaused -= value;
		}
	}

	public static event Action appPaused {
		add {
			_appPaused += value;
		}
		remove {
			_appPaused -= value;
		}
	}

	public static event Action appQuited {
		add {
			_appQuited += value;
		}
		remove {
			_appQuited -= value;
		}
	}

	public static event Action gameStart {
		add {
			_gameStart += value;
		}
		remove {
			_gameStart -= value;
		}
	}

	public static event Action reloadSettings {
		add {
			_reloadSettings += value;
		}
		remove {
			_reloadSettings -= value;
		}
	}

	public static event Action mainMenuLoaded {
		add {
			_mainMenuLoaded += value;
		}
		remove {
			_mainMenuLoaded -= value;
		}
	}

	public static App instance {
		get {
			return _instance;
		}
	}

	public static bool isQuited {
		get; private set;
	}

	public BuildInfo buildInfo {
		get; private set;
	}

	public AppPlatformInfo platformInfo {
		get; private set;
	}

	public bool isMainMenu {
		get {
			var scenes = Scenes.instance;
			return scenes.currentScene == scenes.mainScene;
		}
	}

	/// <summary>
	/// Becomes true only after AppEnterPoint has loaded the main scene, because that is the point
	/// where its progress is set to 1.
	/// </summary>
	public static bool isAppInited {
		get {
			return AppEnterPoint.initProgress >= 1f;
		}
	}

	void Awake()
	{
		this.CheckGlobalInstance<App>(ref _instance);
		platformInfo = FindCurrentPlatform();
		Debug.Log("Current app platform: "+platformInfo, platformInfo);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start()
	{
		if (platformInfo == null) {
			Debug.LogError("No app platform info");
			return;
		}
		buildInfo = FindBuild(platformInfo);
		StartCoroutine(C_StartGame());
	}

	/// <summary>
	/// The list is re-sorted by priority on every add, so pause, unpause and quit notifications
	/// reach listeners in that order.
	/// </summary>
	public static void AddListner(AppListner listner)
	{
		_listners.Add(listner);
		_listners.Sort((l)=>l.priority);
	}

	public static void RemoveListner(AppListner listner)
	{
		_listners.Remove(listner);
	}

	/// <summary>
	/// Settings are reloaded before gameStart fires, so start handlers read current values.
	/// </summary>
	IEnumerator C_StartGame()
	{
		while (!isMainMenu)
			yield return new WaitForEndOfFrame();
		var scenes = Scenes.instance;
		while (scenes.sceneLoading)
			yield return 0;
		_gameStarted = true;
		_reloadSettings.SafeInvoke();
		_gameStart.SafeInvoke();
	}

	void OnApplicationPause(bool pause)
	{
		// A check still running from an earlier resume is stopped first, so at most one check runs
		// at a time.
		this.StopCoroutine(C_CheckConnection);
		if (pause) {
			Debug.Log("Pause");
			_listners.ForEach((l)=>l.InvokeAppPaused());
			_appPaused.SafeInvoke();
			Registry.SaveAll();
		}
		else {
			Debug.Log("Unpause");
			_listners.ForEach((l)=>l.InvokeAppUnpaused());
			_appUnpaused.SafeInvoke();
		}
		if (!pause && _gameStarted)
			this.StartCoroutine(C_CheckConnection);
	}

	void OnApplicationQuit()
	{
		Debug.Log("Quit");
		_listners.ForEach((l)=>l.InvokeAppQuited());
		_appQuited.SafeInvoke();
		Registry.SaveAll();
	}

	/// <summary>
	/// Watches the server for up to one second of real time. If the connection is down when the
	/// loop ends, whether it dropped during that second or was never up, it asks for a reconnect.
	/// If it stays connected for the full second, nothing happens.
	/// </summary>
	IEnumerator C_CheckConnection()
	{
		var server = GameServer.instance;
		var endTime = Time.realtimeSinceStartup+1f;
		while (server.connected && Time.realtimeSinceStartup < endTime)
			yield return 0;
		if (!server.connected) {
			Debug.Log("Disconnect while app pause handler");
			server.Reconnect();
		}
	}

	/// <summary>
	/// The first scene shown only sets the flag. After that, each time the main scene is shown,
	/// mainMenuLoaded fires, which marks a return to the menu.
	/// </summary>
	void OnSceneReady()
	{
		if (isMainMenu && _menuWasLoaded)
			_mainMenuLoaded.SafeInvoke();
		_menuWasLoaded = true;
	}

	void OnEnable()
	{
		Scenes.SceneShow += OnSceneReady;
	}

	void OnDisable()
	{
		Scenes.SceneShow -= OnSceneReady;
	}

	/// <summary>
	/// Wipes PlayerPrefs and every DBStore in the Registry, then fires reloadSettings, reloads the
	/// server profile and calls UpdateSetting on each app setting.
	/// </summary>
	public void ClearSettings()
	{
		PlayerPrefs.DeleteAll();
		DB.GetItems<DBStore>().ForEach(Registry.Clear);
		_reloadSettings.SafeInvoke();
		AppModules.GetInstance<ServerProfile>().ReloadProfile();
		var settings = AppModules.GetInstance<AppSettings>();
		DB.GetItems<AppSettingInfo>().ForEach((i)=> {
			settings.GetSetting(i).UpdateSetting();
		});
	}

	#endregion

	#region Static

	/// <summary>
	/// Among the platform entries whose Supported() is true, MinElement selects by priority.
	/// </summary>
	public static AppPlatformInfo FindCurrentPlatform()
	{
		return DB.GetItems<AppPlatformInfo>().Where((p)=>p.Supported()).MinElement((p)=>p.priority);
	}

	/// <summary>
	/// Returns the first build entry linked to the given platform, or null if there is none.
	/// </summary>
	public static BuildInfo FindBuild(AppPlatformInfo platformInfo)
	{
		return DB.GetItems<BuildInfo>().FirstOrDefault((b)=>b.platformInfo == platformInfo);
	}

	#endregion

	private static readonly List<AppListner> _listners = new List<AppListner>();

}

}
