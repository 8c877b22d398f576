using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// A1, A2, A5, A9: the app booted from the shipped data.
	public class AppStartTests : AppTestBase
	{
		[Fact]
		public void StartReachesGameStartWithTheMainSceneCurrent()
		{
			Boot();

			Assert.Equal(1f, AppEnterPoint.initProgress);
			Assert.True(App.isAppInited);
			Assert.Equal(Scenes.instance.mainScene, Scenes.instance.currentScene);
			Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(App.instance.buildInfo);
			RunUntil(() => Object.FindObjectOfType<AppEnterPoint>() == null, "the entry point ends");
		}

		[Fact]
		public void ModulesAreBuiltInPriorityOrderAndFound()
		{
			Boot();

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
			Boot();
			var item = DB.GetItem<SceneInfo>("MainMenu");
			item.settings["visits"] = 3;

			EngineLoop.SendApplicationPause(true);

			Assert.True(PlayerPrefs.HasKey(DB.defaultStore.name));
			Restart(null);
			Assert.Equal(3, DB.GetItem<SceneInfo>("MainMenu").settings.GetInt32("visits"));
			PlayerPrefs.DeleteKey(DB.defaultStore.name);
			PlayerPrefs.Save();
		}

		[Fact]
		public void ClearSettingsResetsChangedSettings()
		{
			BootOnline();
			var item = DB.GetItem<SceneInfo>("MainMenu");
			item.settings["visits"] = 3;
			EngineLoop.SendApplicationPause(true);

			App.instance.ClearSettings();

			Assert.False(item.settings.ContainsKey("visits"));
			Restart(null);
			Assert.False(DB.GetItem<SceneInfo>("MainMenu").settings.ContainsKey("visits"));
		}

		[Fact]
		public void ScenesKeepTheBackStackAndRestoreIt()
		{
			Boot();
			var scenes = Scenes.instance;
			var hangar = DB.GetItem<SceneInfo>("Hangar");

			scenes.LoadScene(hangar);
			RunUntil(() => !scenes.sceneLoading, "scene load");
			Assert.Equal(scenes.mainScene, scenes.prevScene);
			var saved = new Hash();
			scenes.SaveStack(saved);

			scenes.LoadPrevScene();
			RunUntil(() => !scenes.sceneLoading, "back");
			Assert.Equal(scenes.mainScene, scenes.currentScene);
			Assert.Null(scenes.prevScene);

			scenes.LoadStack(saved);
			RunUntil(() => !scenes.sceneLoading, "stack load");
			Assert.Equal(hangar, scenes.currentScene);
			Assert.Equal(scenes.mainScene, scenes.prevScene);
			Assert.Equal("Hangar", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}
	}
}
