/*
 * GuiTestBase gives GUI tests the two frames they use most, plus helpers that show a frame or
 * popup as callers do and step the engine until it is fully shown. GuiTests runs frames, popups,
 * lists, actions, localization, settings, key points, effects, the Web client, logging and anchors
 * against the booted app. Most tests boot, reach the main menu, act through clicks or direct
 * calls, and assert after RunUntil. Tests that change stored settings restore them in finally
 * blocks and delete the default store's PlayerPrefs key, so later boots start from defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Dirt.Text;
using Vellatix.Json;
using Vellatix.NGUI;
using Vellatix.Pooling.Private;
using Xunit;

namespace Vellatix.Tests
{
	// The GUI of the app booted from the shipped data (src/Resources/DB/GUI): frames and popups shown as callers do.
	public abstract class GuiTestBase : AppTestBase
	{
		/// <summary>
		/// Both properties call DB.GetItem on each access, so they resolve against whichever DB the
		/// current boot loaded.
		/// </summary>
		protected static GUIFrameInfo mainMenu { get { return DB.GetItem<GUIFrameInfo>("MainMenuFrame"); } }
		protected static GUIFrameInfo settingsFrame { get { return DB.GetItem<GUIFrameInfo>("SettingsFrame"); } }

		/// <summary>
		/// Returns the current frame once IsShowed is true for info, which is the frame for info
		/// whenever Show was accepted.
		/// </summary>
		protected static GUIFrame ShowFrame(GUIFrameInfo info)
		{
			var frames = GUIFrames.instance;
			frames.Show(info);
			RunUntil(() => frames.IsShowed(info), "the frame " + info.name + " is shown");
			return frames.GetCurrentFrame();
		}

		/// <summary>
		/// Shows the popup with ShowOptions.None and the given arguments, waits until it is fully
		/// shown, and casts its component to GUIPopup.
		/// </summary>
		protected static GUIPopup ShowPopup(string name, params object[] args)
		{
			var info = DB.GetItem<GUIPopupInfo>(name);
			GUIPopups.instance.Show(info, ShowOptions.None, args);
			RunUntil(() => GUIPopups.instance.IsShowed(info), "the popup " + name + " is shown");
			return (GUIPopup)GUIPopups.instance.GetComponent(info);
		}
	}

	public class GuiTests : GuiTestBase
	{
		[Fact]
		public void FramesKeepTheStackAndBackClosesTopPopupFirst()
		{
			Boot();
			var frames = GUIFrames.instance;
			var popups = GUIPopups.instance;
			var context = DB.GetItem<GUIContextInfo>("MenuContext");

			MainMenu();
			// Showing the settings frame stacks it over the main menu and hides the menu's
			// context, and the context comes back when the menu does.
			RunUntil(() => GUIContexts.instance.IsShowed(context), "the main menu's context is shown");
			var settings = ShowFrame(settingsFrame);
			// GetPreviousFrameInfo gives the frame directly under the current one.
			Assert.Same(mainMenu, frames.GetPreviousFrameInfo());
			RunUntil(() => GUIContexts.instance.IsHided(context), "the context goes with its frame");

			var layer = DB.GetItem<GUILayerInfo>("PopupLayer");
			// GetPopups filters by layer: every popup listed for PopupLayer has that layer, and a
			// null layer lists only popups that have none.
			Assert.Contains(DB.GetItem<GUIPopupInfo>("MessagePopup"), popups.GetPopups(layer));
			Assert.All(popups.GetPopups(layer), p => Assert.Same(layer, p.layer));
			Assert.All(popups.GetPopups(null), p => Assert.Null(p.layer));
			ShowPopup("MessagePopup", "Hello");
			ShowPopup("ListPopup");

			// Back is pressed three times: the newest popup closes first, then the other one, and
			// only the third press leaves the frame.
			var back = settings.transform.Find("Back/Button").gameObject;
			Click(back);
			RunUntil(() => popups.IsHided(DB.GetItem<GUIPopupInfo>("ListPopup")), "back hides the top popup");
			Assert.True(popups.IsShowed(DB.GetItem<GUIPopupInfo>("MessagePopup")));
			Assert.Same(settingsFrame, frames.GetCurrentFrameInfo());
			Click(back);
			RunUntil(() => popups.IsHided(DB.GetItem<GUIPopupInfo>("MessagePopup")), "back hides the other popup");
			Assert.Same(settingsFrame, frames.GetCurrentFrameInfo());
			Click(back);
			RunUntil(() => frames.IsShowed(mainMenu), "back returns to the main menu");
			// After the last back the stack holds only the main menu, so there is no previous
			// frame and settings is no longer in it.
			Assert.Null(frames.GetPreviousFrameInfo());
			Assert.False(frames.ContainsInStack(settingsFrame));
			RunUntil(() => GUIContexts.instance.IsShowed(context), "the context comes back with the main menu");
		}

		// The language's choice in the settings frame (GUIViewLocalizationSettings) sets LanguageSetting.
		[Fact]
		public void LanguageChosenInSettingsReloadsTextsAndLabels()
		{
			Boot();
			var setting = DB.GetItem<AppSettingInfo>("LanguageSetting");
			// English is forced first so the starting texts are known, and the finally block below
			// sets it back.
			setting.item = DB.GetItem<LanguageInfo>("English");
			MainMenu();
			var settings = ShowFrame(settingsFrame).transform;
			var label = settings.Find("Title").GetComponent<UILabel>();
			var languages = settings.Find("Language/List").GetComponent<GUIList>();
			var time = (CustomLocalizationTime)AppModules.GetInstance<CustomLocalization>().GetModule(DB.GetItem<CustomLocalizationModuleInfo>("CompactTime"));
			Assert.Same(DB.GetItem<LanguageInfo>("English"), languages.selectedItem);
			Assert.Equal("Settings", label.text);
			// CompactTime gives 5.5 hours as whole hours, 5 h in English and 5 Std once German is
			// chosen.
			Assert.Equal("5 h", time.GetTimeTitle(TimeSpan.FromHours(5.5)));
			try
			{
				// Choosing German in the list writes the setting, which switches
				// DBText.currentLanguage and relabels the shown labels at once, with no frame
				// reload.
				Click(ListItemButton(languages, DB.GetItem<LanguageInfo>("German")));

				Assert.Same(DB.GetItem<LanguageInfo>("German"), setting.item);
				Assert.Same(DB.GetItem<LanguageInfo>("German"), DBText.currentLanguage);
				Assert.Equal("Einstellungen", label.text);
				Assert.Equal("An", settings.Find("Music/Value").GetComponent<UILabel>().text);
				// The German entry's own title in the list reads Deutsch once German is current.
				Assert.Equal("Deutsch", ListItemButton(languages, DBText.currentLanguage).transform.parent.Find("Title").GetComponent<UILabel>().text);
				Assert.Equal("5 Std", time.GetTimeTitle(TimeSpan.FromHours(5.5)));
				// A text the language lacks comes from the default language; an unknown key stays itself.
				Assert.Equal("Message", DB.GetItem<GUIPopupInfo>("MessagePopup").GetText("Title"));
				Assert.Equal("NoSuchKey", "NoSuchKey".Localize());
			}
			finally
			{
				// Restoring English and deleting the default store's PlayerPrefs key keep the
				// choice from reaching later tests, and the title relabels back to Settings
				// afterwards.
				setting.item = DB.GetItem<LanguageInfo>("English");
				PlayerPrefs.DeleteKey(DB.defaultStore.name);
				PlayerPrefs.Save();
			}
			Assert.Equal("Settings", label.text);
		}

		/// <summary>
		/// Finds the Button child of the view that shows item; Single throws if no view, or more
		/// than one, shows it.
		/// </summary>
		private static GameObject ListItemButton(GUIList list, object item)
		{
			return list.currentListItems.Single(i => i.item == item).transform.Find("Button").gameObject;
		}

		[Fact]
		public void ListTakesReusesAndRecyclesItemViewsAndMovesSelection()
		{
			Boot();
			var list = ShowPopup("ListPopup").GetComponentInChildren<GUIList>();
			// The pool of TextListItem views holds two prefilled children before the list is
			// filled.
			var pool = GUIListModule.GetPool(DB.GetItem<GUIListItemInfo>("TextListItem"));
			var prefilled = pool.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
			Assert.Equal(2, prefilled.Length);

			list.SetItems(new[] { "a", "b", "c" });
			var views = list.currentListItems.ToArray();
			Assert.Equal(new object[] { "a", "b", "c" }, views.Select(v => v.item));
			// Three items take both pooled views and one more; all three are owned by the pool,
			// parented to the list, and laid out 50 units apart going down.
			Assert.Equal(2, views.Count(v => prefilled.Contains(v.gameObject)));
			Assert.All(views, v => Assert.Same(pool, Pool.GetOwner(v.gameObject)));
			Assert.All(views, v => Assert.Same(list.transform, v.transform.parent));
			Assert.Equal(-50f, views[1].transform.localPosition.y - views[0].transform.localPosition.y);

			list.selectedItem = "a";
			list.selectedItem = "b";
			Assert.False(views[0].selected);
			Assert.True(views[1].selected);
			Assert.Equal(1, list.selectedItemIndex);

			// Setting c and d keeps the view that showed c and moves it first, reuses the view of
			// a for d, and returns the view of b to the pool inactive; b is gone, so nothing is
			// selected.
			list.SetItems(new[] { "c", "d" });
			Assert.Same(views[2], list.currentListItems.ElementAt(0));
			Assert.Same(views[0], list.currentListItems.ElementAt(1));
			Assert.Equal("d", views[0].item);
			Assert.Same(pool.transform, views[1].transform.parent);
			Assert.False(views[1].gameObject.activeSelf);
			Assert.False(list.hasSelectedItem);
		}

		[Fact]
		public void ButtonStartsActionWhoseChildrenRunInOrderAfterTheWait()
		{
			Boot();
			var button = MainMenu().GetComponentInChildren<GUIButtonStartAction>();
			var action = AppModules.GetInstance<AppActions>().GetAction(button.target);

			// StartAction sets executing at once, but the frame stays the main menu for at least
			// 0.4 seconds, because the second child shows settings only after the wait, at 0.5
			// seconds or later.
			button.StartAction();
			Assert.True(action.executing);
			float start = Time.time;
			RunUntil(() => Time.time >= start + 0.4f, "time passes");
			Assert.Same(mainMenu, GUIFrames.instance.GetCurrentFrameInfo());
			RunUntil(() => GUIFrames.instance.IsShowed(settingsFrame), "the second child shows the settings frame");
			Assert.True(Time.time >= start + 0.5f);
			RunUntil(() => !action.executing, "the action ends");
			// The main menu stays in the stack under settings after the action ends.
			Assert.True(GUIFrames.instance.ContainsInStack(mainMenu));
		}

		// The main scene's music plays; the settings frame opened by the main menu's button mutes music and sfx and
		// picks the input mode, shadows follow their setting, Contact opens the support page, Back closes the frame.
		[Fact]
		public void SettingsFrameMutesSoundPicksTheInputModeAndClosesOnBack()
		{
			Boot();
			// The scene's music clip is loaded from Resources by its path and matched to one of
			// Music's sources.
			var clip = Resources.Load<AudioClip>("DB/Scenes/MainMenu@Music");
			var music = Music.instance.GetComponentsInChildren<AudioSource>().Single(s => s.clip == clip);
			RunUntil(() => music.isPlaying && music.volume == 1f, "the main scene's music fades in");
			var sfxSource = AppModules.GetInstance<SfxMute>().GetComponent<AudioSource>();
			// A light made before the settings change lets the shadow setting be checked: turning
			// the setting off sets its shadows to None.
			var light = new GameObject("Light").AddComponent<Light>();
			var auto = DB.GetItem<RideInputModeInfo>("RideInputAuto");
			Click(MainMenu().Find("Settings").gameObject);
			var settings = ShownFrame("SettingsFrame");
			try
			{
				Click(settings.Find("Music/Button").gameObject);
				Click(settings.Find("Sfx/Button").gameObject);
				Click(ListItemButton(settings.Find("Input/List").GetComponent<GUIList>(), auto));
				DB.GetItem<SettingInfo>("ShadowsSetting").boolean = false;
				var support = AppModules.GetInstance<CurrentPlatformHelper>().supportLink;
				// Captured collects the log output, and the Contact button's call to open a url is
				// expected to log the platform's support link.
				Assert.Contains("Application.OpenURL: " + support, Captured(() => Click(settings.Find("Contact/Button").gameObject)));

				// Music and Sfx are both muted, the SfxMute module's own AudioSource is muted, the
				// label reads Off, and the music source fades to zero.
				Assert.True(Music.mute);
				Assert.True(Sfx.mute);
				Assert.True(sfxSource.mute);
				Assert.Equal("Off", settings.Find("Sfx/Value").GetComponent<UILabel>().text);
				Assert.Same(auto, DB.GetItem<SettingInfo>("RideInputSetting").item);
				Assert.Equal(LightShadows.None, light.shadows);
				RunUntil(() => music.volume == 0f, "the music fades out");

				Click(settings.Find("Back/Button").gameObject);
				ShownFrame("MainMenuFrame");
			}
			finally
			{
				// Deleting the default store's key drops the sound, input and shadow values stored
				// by the clicks above.
				PlayerPrefs.DeleteKey(DB.defaultStore.name);
				PlayerPrefs.Save();
			}
		}

		[Fact]
		public void KeyPointIsFoundByItemAndKeyWhileItsFrameIsShown()
		{
			Boot();
			var item = DB.GetItem<AppActionInfo>("OpenSettingsAction");
			var button = MainMenu().transform.Find("Settings").gameObject;

			// FindPoint resolves @Button to the main menu's Settings button, whether reached
			// through the item or through KeyPointDBItem.Find; an unknown key, or the same key
			// once another frame is shown, gives null.
			Assert.Same(button, item.FindPoint("@Button").gameObject);
			Assert.Same(button, KeyPointDBItem.Find(item, "@Button").gameObject);
			Assert.Null(item.FindPoint("@Other"));

			ShowFrame(settingsFrame);
			Assert.Null(item.FindPoint("@Button"));
		}

		[Fact]
		public void PopupShowEffectReachesItsEndValuesOverFrames()
		{
			Boot();
			var info = DB.GetItem<GUIPopupInfo>("MessagePopup");
			// Right after Show the popup is showing at scale zero; the scale never shrinks from
			// frame to frame, and reaching showed takes at least 0.25 unscaled seconds.
			GUIPopups.instance.Show(info, ShowOptions.None, "Hello");
			var popup = (GUIPopup)GUIPopups.instance.GetComponent(info);
			Assert.True(popup.showing);
			Assert.Equal(0f, popup.transform.localScale.x);

			float start = Time.unscaledTime, last = 0f;
			while (!popup.showed)
			{
				EngineLoop.RunFrame();
				Assert.True(popup.transform.localScale.x >= last);
				last = popup.transform.localScale.x;
			}
			Assert.True(Time.unscaledTime - start >= 0.25f);
			Assert.Equal(Vector3.one, popup.transform.localScale);

			GUIPopups.instance.Hide(info);
			// Five frames into the hide the scale lies strictly between zero and one, and it ends
			// at zero once the popup is hidden.
			EngineLoop.RunFrames(5);
			Assert.True(popup.hiding);
			Assert.InRange(popup.transform.localScale.x, 0.01f, 0.99f);
			RunUntil(() => GUIPopups.instance.IsHided(info), "the popup hides");
			Assert.Equal(Vector3.zero, popup.transform.localScale);
		}

		[Fact]
		public void ListSelectionReachesLabelThroughTranslator()
		{
			Boot();
			var popup = ShowPopup("ListPopup");
			var list = popup.GetComponentInChildren<GUIList>();
			var label = popup.transform.Find("Selected").GetComponent<UILabel>();

			list.SetItems(new[] { "a", "b" });
			list.selectedItem = "b";
			// The Selected label follows each selection change at once, reading Selected: followed
			// by the item.
			Assert.Equal("Selected: b", label.text);
			list.selectedItem = "a";
			Assert.Equal("Selected: a", label.text);
		}

		[Fact]
		public void WebBuildsItsRequestAndReportsFailures()
		{
			EngineLoop.timeStep = null;
			Boot();
			// A local HttpListener on a free port serves a single request: it records the method
			// and raw url, then answers with a failing result and an error text.
			int port = FreeLocalPort();
			string request = null;
			using (var listener = new HttpListener())
			{
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
				var server = Task.Run(async () =>
				{
					var context = await listener.GetContextAsync();
					request = context.Request.HttpMethod + " " + context.Request.RawUrl;
					var reply = Encoding.UTF8.GetBytes("{ \"result\": false, \"error\": \"unknown rider\" }");
					context.Response.OutputStream.Write(reply, 0, reply.Length);
					context.Response.Close();
				});
				var web = new Web("http://127.0.0.1:" + port, "api/rider") { debugError = false };
				web["name"] = "rider 1";
				web["id"] = 7;
				Web answered = null;
				web.Get(GUIFrames.instance, w => answered = w);
				RunUntil(() => web.isDone, "the server answers");

				Assert.Equal("GET /api/rider?name=" + WWW.EscapeURL("rider 1") + "&id=7", request);
				Assert.Same(web, answered);
				Assert.Equal("unknown rider", web.error);
				Assert.False(web.hash.GetBool("result"));
			}

			// Nothing listens on a free port: the request is refused, the callback is skipped.
			var refused = new Web("http://127.0.0.1:" + FreeLocalPort(), "api/rider") { debugError = false, skipOnError = true };
			bool called = false;
			refused.Post(GUIFrames.instance, w => called = true);
			RunUntil(() => refused.isDone, "the request fails");
			// With skipOnError set, a failed request leaves text null and does not run the
			// callback.
			Assert.True(refused.hasError);
			Assert.Null(refused.text);
			Assert.False(called);

			// A texture cached on an earlier run is found under its url's file name (nothing listens on port 1).
			var cached = Path.Combine(Application.persistentDataPath, "textures", "-489928122.png");
			Directory.CreateDirectory(Path.GetDirectoryName(cached));
			// A 3 by 5 PNG is written at that path first, and GetTexture then gives the cached
			// file even though the url cannot be reached.
			File.WriteAllBytes(cached, new Texture2D(3, 5).EncodeToPNG());
			Texture2D texture = null;
			new Web("http://127.0.0.1:1", "icon").GetTexture(GUIFrames.instance, t => texture = t);
			RunUntil(() => texture != null, "the texture is given");
			// A width of 3 shows that the texture given is the file written above.
			Assert.Equal(3, texture.width);
		}

		/// <summary>
		/// Binding to port 0 lets the system pick a free loopback port, which is read back and
		/// released before it is returned.
		/// </summary>
		private static int FreeLocalPort()
		{
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			int port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			return port;
		}

		[Fact]
		public void DebugSettingsAndLoggerFilterListLogs()
		{
			Boot();
			var list = ShowPopup("ListPopup").GetComponentInChildren<GUIList>();
			// With debugSettings.log off, SetItems writes no update log; once it is on, it logs
			// List updated:, and with the logger filtered to warnings that same log is dropped.
			Assert.DoesNotContain("List updated", Captured(() => list.SetItems(new[] { "a" })));
			list.debugSettings.log = true;
			Assert.Contains("List updated: ", Captured(() => list.SetItems(new[] { "a", "b" })));
			Debug.logger.filterLogType = LogType.Warning;
			try
			{
				Assert.DoesNotContain("List updated", Captured(() => list.SetItems(new[] { "b" })));
			}
			finally
			{
				// Debug.logger is shared by all tests, so its filter is set back to Log even when
				// an assertion fails.
				Debug.logger.filterLogType = LogType.Log;
			}
		}

		[Fact]
		public void AnchorFollowsScreenCornerAndSafeZone()
		{
			Boot();
			var corner = ShowPopup("ListPopup").transform.Find("Corner");
			var safeZone = AppModules.GetInstance<GUISafeZoneManager>();
			// The corner anchor settles at 640, 360, the screen's top right; offsets of 40 and 20
			// pull it in to 600, 340.
			RunUntil(() => corner.localPosition.x == 640f && corner.localPosition.y == 360f, "the corner goes to the screen's top right");
			try
			{
				safeZone.UpdateScreenOffsets(0f, 40f, 20f, 0f);
				RunUntil(() => corner.localPosition.x == 600f && corner.localPosition.y == 340f, "the corner keeps out of the safe zone offsets");
			}
			finally
			{
				// Offsets go back to zero so later tests see the whole screen.
				safeZone.UpdateScreenOffsets(0f, 0f, 0f, 0f);
			}
		}
	}
}
