/*
 * Drives startup as a coroutine. It shows the loading screen, runs each platform enter point in
 * turn, waits for the database, clones the app modules prefab, then loads the main scene, logging
 * a time step for each stage. initProgress combines module progress with weight 0.75 and scene
 * progress with weight 0.25. It reaches 1 after the scene loads, and App.isAppInited depends on
 * that value. Two frames later the object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt {
public class AppEnterPoint : MonoBehaviour
{
	public const float AppModulesMaxProgress = 0.75f;
	public const float SceneMaxProgress = 0.25f;

	public GameObject appModulesPrefab;
	public GameObject loadingScreen;
	public SceneInfo mainSceneInfo;

	public static float initProgress {
		get; private set;
	}

	void Start()
	{
		AppInitSteps.AddTimeStep("Enter point start");
		// Keeps this object, and the coroutine running on it, alive while the main scene loads.
		DontDestroyOnLoad(gameObject);
		StartCoroutine(C_Init());
	}

	IEnumerator C_Init()
	{
		
		initProgress = 0;

		AppInitSteps.AddTimeStep("Show GUI");
		loadingScreen.ChangeActive(true);

		// Waits one frame so the loading screen can be drawn before the heavier steps begin.
		yield return 0;

		AppInitSteps.AddTimeStep("Create platform enter points");
		var platformInit = C_InitPlatform();
		while (platformInit.MoveNext())
			yield return platformInit.Current;

		AppInitSteps.AddTimeStep("Load DBItems");
		var dbLoader = DBLoader.instance;
		dbLoader.Initialize(false);
		while (dbLoader.initProgress < 1f)
			yield return 0;

		AppInitSteps.AddTimeStep("Create app modules");
		var appModulesGO = appModulesPrefab.Clone();
		appModulesGO.name = appModulesPrefab.name;
		// During this phase initProgress is the module progress times 0.75; for example, 0.4 gives
		// 0.3.
		while (AppModules.instance.initProgress < 1f) {
			UpdateProgress(AppModules.instance.initProgress, 0f);
			yield return 0;
		}
		UpdateProgress(1f, 0f);

		AppInitSteps.AddTimeStep("App modules init");
		var scenes = Scenes.instance;
		scenes.LoadScene(mainSceneInfo);
		// Module progress is held at 1 here. A scene at 0.5 gives 0.75 plus 0.125, which is 0.875.
		while (scenes.loadingProgress < 1f) {
			UpdateProgress(1f, scenes.loadingProgress);
			yield return 0;
		}
		AppInitSteps.AddTimeStep("Scene load");

		initProgress = 1f;

		yield return 0;
		yield return 0;

		Destroy(gameObject);

		AppInitSteps.AddTimeStep("Enter pont finish");
	}

	/// <summary>
	/// Weighted sum of the two phases. Because the weights add up to 1, a full run of both phases
	/// gives 1.
	/// </summary>
	void UpdateProgress(float appProgress, float sceneProgress)
	{
		initProgress = appProgress*AppModulesMaxProgress+sceneProgress*SceneMaxProgress;
	}


	/// <summary>
	/// Creates one GameObject for each type returned by GetChildrenTypes for PlatformEnterPoint.
	/// Each one is initialized and must report done before the next starts, so the enter points run
	/// one after another.
	/// </summary>
	IEnumerator C_InitPlatform()
	{
		float startTime = Time.realtimeSinceStartup;
		var types = typeof(PlatformEnterPoint).GetChildrenTypes();
		AppInitSteps.AddTimeStep("Platform enter points found");
		foreach (var type in types) {
			var go = new GameObject(type.Name);
			go.transform.ResetPRS(transform);

			var enterPoint = (PlatformEnterPoint)go.AddComponent(type);
			enterPoint.Init();
			while (!enterPoint.done)
				yield return 0;
			AppInitSteps.AddTimeStep("Platform enter point \""+type.Name+"\" init");
		}
	}

}

}
