/*
 * Boots the game from the shipped resources through AppTestBase and checks what the app holds once
 * gameStart has been raised: full init progress, the module objects in priority order, settings
 * saved on pause, a login reply that clears settings, and the scene back stack. Each test starts
 * with Boot or BootOnline, then runs engine frames with RunUntil until a condition holds. Several
 * tests call Restart to reload the DB and check what was kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// The app booted from the shipped data.
	public class AppStartTests : AppTestBase
	{
		// The main scene is the MainMenu item's prefab, built in the shared prefab scene; it shows the main menu.
		[Fact]
		public void StartReachesGameStartWithTheMainSceneCurrent()
		{
			Boot();

			Assert.Equal(1f, AppEnterPoint.initProgress);
			Assert.True(App.isAppInited);
			Assert.Equal(Scenes.instance.mainScene, Scenes.instance.currentScene);
			Assert.Equal("PrefabScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(App.instance.buildInfo);
			Assert.NotNull(Object.FindObjectOfType<AppInitSteps>());
			ShownFrame("MainMenuFrame");
			// The entry object is expected to remove itself some frames after start, and the init
			// steps object is expected to go with it.
			RunUntil(() => Object.FindObjectOfType<AppEnterPoint>() == null, "the entry point ends");
			Assert.Null(Object.FindObjectOfType<AppInitSteps>());
		}

		[Fact]
		public void ModulesAreBuiltInPriorityOrderAndFound()
		{
			Boot();

			// The module objects are children of the AppModules transform, so their names in child
			// order must match the root package's AppModuleInfo items sorted by priority.
			var modules = AppModules.instance.transform.Cast<Transform>().Select(t => t.name).ToArray();
			var infos = DB.GetItems<AppModuleInfo>().Where(m => m.package.isRoot).OrderBy(m => m.priority).Select(m => m.name).ToArray();
			Assert.Equal(infos, modules);
			Assert.Same(Scenes.instance, AppModules.GetInstance<Scenes>());
			Assert.Same(App.instance, AppModules.GetInstance<App>());
			Assert.IsType<DefaultServerTimeProvider>(AppModules.GetIntrefaceInstance<IServerTimeProvider>());
		}

		[Fact]
		public void PauseSavesChangedSettings()
		{
			// The rate is set to -1 first, so the check after boot shows that booting sets it to
			// 60 and that the value is not left over from an earlier test.
			Application.targetFrameRate = -1;
			Boot();
			Assert.Equal(60, Application.targetFrameRate);
			var item = DB.GetItem<SceneInfo>("MainMenu");
			item.settings["visits"] = 3;

			// Pausing writes the default store to PlayerPrefs under the store's name, and
			// Restart(null) then reads the changed value back from there.
			EngineLoop.SendApplicationPause(true);

			Assert.True(PlayerPrefs.HasKey(DB.defaultStore.name));
			Restart(null);
			Assert.Equal(3, DB.GetItem<SceneInfo>("MainMenu").settings.GetInt32("visits"));
			// The key is deleted so that the saved visits value does not reach later tests.
			PlayerPrefs.DeleteKey(DB.defaultStore.name);
			PlayerPrefs.Save();
		}

		// A login answer with needClearPlayerPrefs starts DB/App/ClearPrefsAction, which clears the settings.
		[Fact]
		public void LoginAskingToClearPrefsResetsChangedSettings()
		{
			IDictionary<string, object> login = null;
			Action<IDictionary<string, object>> onLogin = r => login = r;
			ServerProfile.loggedInResult += onLogin;
			ServerProfile serverProfile;
			try
			{
				serverProfile = BootOnline();
			}
			finally
			{
				ServerProfile.loggedInResult -= onLogin;
			}
			var item = DB.GetItem<SceneInfo>("MainMenu");
			item.settings["visits"] = 3;
			// The value is saved before the second login, so the clearing has stored data to
			// remove.
			item.ForseSaveSettings();
			// The reply copies the boot's login answer and adds the clear flag, and the server
			// gives this reply to every later login request.
			var reply = new JsonObject();
			foreach (var pair in login)
				reply[pair.Key] = pair.Value;
			reply["needClearPlayerPrefs"] = true;
			server.SetAnswer("login", r => reply);

			serverProfile.Login(true);

			// The settings are cleared by the action only after the answer arrives through the
			// frame loop, so the test waits for it.
			RunUntil(() => !item.settings.ContainsKey("visits"), "the settings are cleared");
			Assert.True(serverProfile.needClearPrefs);
			// The key is still absent after a restart, so the clearing also reached storage and
			// not only memory.
			Restart(null);
			Assert.False(DB.GetItem<SceneInfo>("MainMenu").settings.ContainsKey("visits"));
		}

		[Fact]
		public void ScenesKeepTheBackStackAndRestoreIt()
		{
			Boot();
			var scenes = Scenes.instance;
			var hangar = DB.GetItem<SceneInfo>("Hangar");
			var hangarMenu = HangarMenu.instance;
			Assert.NotNull(hangarMenu);

			scenes.LoadScene(hangar);
			RunUntil(() => !scenes.sceneLoading, "scene load");
			// Loading Hangar from the main scene puts the main scene in prevScene.
			Assert.Equal(scenes.mainScene, scenes.prevScene);
			var saved = new Hash();
			scenes.SaveStack(saved);

			// Going back to the main scene leaves prevScene empty.
			scenes.LoadPrevScene();
			RunUntil(() => !scenes.sceneLoading, "back");
			Assert.Equal(scenes.mainScene, scenes.currentScene);
			Assert.Null(scenes.prevScene);

			// Coming back rebuilt the hangar menu, so the instance differs from the one before.
			Assert.NotSame(hangarMenu, HangarMenu.instance);
			ShownFrame("MainMenuFrame");
			// Console.Error is redirected while the stack loads, and empty output afterwards means
			// nothing was written as an error. The old writer is restored in finally.
			var errors = new System.IO.StringWriter();
			var console = Console.Error;
			Console.SetError(errors);
			try
			{
				scenes.LoadStack(saved);
				RunUntil(() => !scenes.sceneLoading, "stack load");
			}
			finally
			{
				Console.SetError(console);
			}
			Assert.Equal("", errors.ToString());
			Assert.Equal(hangar, scenes.currentScene);
			Assert.Equal(scenes.mainScene, scenes.prevScene);
			Assert.Equal("Hangar", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
}
