/*
 * Reloads the DB from tests/CoreAssets in the constructor, so every test begins from the loaded
 * values. The tests check lookup by name and type, asset loading by key, the choice of platform
 * implementation, settings kept in PlayerPrefs under the default store's key, and how
 * DBLoaderResources treats repeated or missing paths.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// The DB in tests/CoreAssets, loaded by DBLoaderResources as the app loads its own.
	public class CoreDBTests : CoreTestBase
	{
		/// <summary>
		/// The name of the default store, which is also its PlayerPrefs key.
		/// </summary>
		private const string StoreKey = "CoreTestStore";

		public CoreDBTests()
		{
			Restart(coreAssets);
		}

		[Fact]
		public void DBLoadsItemsAndTheirAssetsByKey()
		{
			DBItem feature = DB.GetItem("Feature");

			Assert.IsType<DBItem>(feature);
			Assert.Equal(new[] { "Desktop", "Mobile" }, DB.GetItems<AppPlatformInfo>().Select(i => i.name));
			Assert.Same(DB.GetItem<DBStore>(StoreKey), DB.defaultStore);

			GameObject prefab = feature.Load<GameObject>("Prefab");
			Assert.Equal("Feature@Prefab", prefab.name);

			// A Hash naming an item and a key builds a new object from that asset. FromGameObject
			// gives back the same Hash, so the object keeps its source.
			var json = new Hash { { "item", "Feature" }, { "key", "Prefab" } };
			GameObject copy = json.CreateGameObject();
			Assert.NotSame(prefab, copy);
			Assert.Same(feature, copy.GetDBItem());
			Assert.Equal(json, JsonGameObjectUtils.FromGameObject<Hash>(copy));
		}

		[Fact]
		public void ImplementationForThisPlatformIsChosen()
		{
			DBItem feature = DB.GetItem("Feature");
			DBItem volume = DB.GetItem("Volume");

			Assert.True(feature.HasSupportedImplementation());
			// Feature resolves to its desktop implementation, while Volume has none and resolves
			// to itself.
			Assert.Same(DB.GetItem("FeatureDesktop"), feature.GetSupportedImplementationOrSelf());
			Assert.Same(volume, volume.GetSupportedImplementationOrSelf());

			// No supported platform: none is found, and App.Start reports it.
			Assert.Same(DB.GetItem("Desktop"), Vellatix.Dirt.App.FindCurrentPlatform());
			// Disabling Desktop leaves no platform that matches.
			DB.GetItem<AppPlatformInfo>("Desktop").enabled = false;
			Assert.Null(Vellatix.Dirt.App.FindCurrentPlatform());
		}

		[Fact]
		public void EncodedSettingSurvivesReload()
		{
			// The key is cleared before and after the test so saved values do not carry over
			// between tests.
			PlayerPrefs.DeleteKey(StoreKey);
			try
			{
				var volume = DB.GetItem<SettingInfo>("Volume");
				Assert.Equal(1f, volume.single);
				volume.single = 0.25f;
				volume.ForseSaveSettings();
				// The stored string does not contain the setting's plain name, so the setting is
				// written encoded.
				Assert.DoesNotContain("Volume", PlayerPrefs.GetString(StoreKey));

				Restart(coreAssets);

				Assert.Equal(0.25f, DB.GetItem<SettingInfo>("Volume").single);
			}
			finally
			{
				PlayerPrefs.DeleteKey(StoreKey);
				PlayerPrefs.Save();
			}
		}

		[Fact]
		public void MissingOrMistypedItemsGiveNull()
		{
			Assert.Null(DB.GetItem("Nothing"));
			Assert.Null(DB.GetItem<AppPlatformInfo>("Feature"));
			// Passing true makes a missing item throw UnityException instead of giving null.
			Assert.Throws<UnityException>(() => DB.GetItem<DBItem>("Nothing", true));
			Assert.Null(DB.GetItem("Feature").Load<GameObject>("Nothing"));
			Assert.Null(DB.GetItem("Volume").InstantiatePrefab(null));
		}

		[Fact]
		public void LoaderKeepsOneOfDuplicatePathsAndSkipsMissingOnes()
		{
			var loader = ScriptableObject.CreateInstance<DBLoaderResources>();
			loader.debugSettings = new DebugSettings();
			loader.paths = new[] { "DB/Desktop", "DB/Nothing", "DB/Desktop", "DB/Mobile" };

			// The repeated path yields Desktop once and the missing path is skipped. Names are
			// sorted, so load order is not part of the check.
			Assert.Equal(new[] { "Desktop", "Mobile" }, loader.LoadDBItems().Select(i => i.name).OrderBy(n => n));
		}

		[Fact]
		public void UnsavedSettingIsDroppedOnReload()
		{
			var volume = DB.GetItem<SettingInfo>("Volume");
			volume.single = 0.5f;
			// Reloading goes back to the last saved value, so the unsaved 0.5 is dropped and the
			// value returns to 1.
			volume.ReloadSettings();

			Assert.Equal(1f, volume.single);
		}
	}
}
