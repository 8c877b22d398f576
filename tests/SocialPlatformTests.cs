/*
 * Tests the testing social platform: login and logout through the main menu's social menu, the
 * remembered login across restarts, and refused calls while logged out. BootSocial waits for
 * GameSocial to finish its init before fetching the platform. ClickMenuElement finds the menu item
 * by its DB info.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Social;
using Xunit;

namespace Vellatix.Tests
{
	// The project's testing social platform, SocialTesting, as SocialPlatforms builds it, logged in and
	// out from the main menu's social menu.
	public class SocialPlatformTests : AppTestBase
	{
		private static GameSocialPlatformInfo testingInfo
		{
			get { return DB.GetItem<GameSocialPlatformInfo>("TestingSocial"); }
		}

		private static SocialBase BootSocial()
		{
			// A second boot in one test: AppEnterPoint.initProgress is still 1 from the first, so wait for the modules.
			RunUntil(() => GameSocial.instance != null && GameSocial.instance.isInited, "the socials init");
			return SocialPlatforms.GetSocial(testingInfo);
		}

		// Clicks the main menu's social menu element.
		private static void ClickMenuElement(string name)
		{
			var elements = MainMenu().Find("Socials/Elements").GetComponent<GUIList>();
			// Single throws unless the element is listed exactly once, so a missing or doubled
			// menu entry fails here.
			Click(elements.currentListItems.Single(i => i.item == DB.GetItem<SocialMenuElementInfo>(name)).transform.Find("Button").gameObject);
		}

		[Fact]
		public void MainMenuLogsInAfterThePlatformsDelayGameSocialGetsItsIdAndFriendsAndLogsOut()
		{
			Boot();
			var social = BootSocial();

			ClickMenuElement("TestingSocialLogin");
			// After 0.3 seconds the login is still pending, which shows that the platform answers
			// with a delay.
			EngineLoop.RunFor(0.3f);
			Assert.False(social.isLoggedIn);
			RunUntil(() => social.isLoggedIn, "the login");

			// The social id is the prefix test: followed by the OS user name.
			Assert.Equal(new[] { "test:" + Environment.UserName }, GameSocial.instance.GetSocialIds().ToArray());
			RunUntil(() => GameSocial.instance.friendsInited, "the friends");
			Assert.Equal(new[] { "friend1" }, GameSocial.instance.GetFriends(testingInfo));
			var loading = DB.GetItem<GUIPopupInfo>("SocialLoadingPopup");
			RunUntil(() => GUIPopups.instance.IsHided(loading), "the loading popup hides");

			// Log in while logged in (and out while logged out): the platform answers again, so the loading popup hides.
			ClickMenuElement("TestingSocialLogin");
			// The loading popup appears as soon as the element is clicked and must hide again even
			// though the login state does not change.
			Assert.False(GUIPopups.instance.IsHided(loading));
			RunUntil(() => GUIPopups.instance.IsHided(loading), "the second login's loading popup hides");
			Assert.True(social.isLoggedIn);

			ClickMenuElement("TestingSocialLogout");
			RunUntil(() => !social.isLoggedIn && GUIPopups.instance.IsHided(loading), "the logout");
			Assert.Empty(GameSocial.instance.GetSocialIds());
			ClickMenuElement("TestingSocialLogout");
			Assert.False(GUIPopups.instance.IsHided(loading));
			RunUntil(() => GUIPopups.instance.IsHided(loading), "the second logout's loading popup hides");
			Assert.False(social.isLoggedIn);
		}

		[Fact]
		public void RememberedLoginComesBackOnTheNextRunUntilLogout()
		{
			Boot();
			var social = BootSocial();
			social.Login();
			RunUntil(() => social.isLoggedIn, "the login");
			// Pause is sent before each Restart. The finally deletes the default store's
			// PlayerPrefs key so the remembered login does not reach later tests.
			EngineLoop.SendApplicationPause(true);

			try
			{
				Restart(null);
				Boot();
				social = BootSocial();
				RunUntil(() => social.isLoggedIn, "the remembered login");
				// The player name is the OS user name followed by the platform name in
				// parentheses.
				Assert.Equal(Environment.UserName + " (TestingSocial)", social.playerName);

				social.Logout();
				Assert.False(social.isLoggedIn);
				Assert.Empty(GameSocial.instance.GetSocialIds());
				EngineLoop.SendApplicationPause(true);
				Restart(null);
				Boot();
				social = BootSocial();
				// A full second passes with no login, so the logout also cleared the remembered
				// login.
				EngineLoop.RunFor(1f);
				Assert.False(social.isLoggedIn);
			}
			finally
			{
				PlayerPrefs.DeleteKey(DB.defaultStore.name);
				PlayerPrefs.Save();
			}
		}

		[Fact]
		public void LoggedOutPlatformRefusesPlayerCallsAndUnknownAvatarsAreNull()
		{
			Boot();
			var social = BootSocial();
			var avatar = new Texture2D(1, 1);

			// While logged out, the player's own calls throw. Calls naming another id still
			// answer: an unknown avatar comes back as null, and friend data still carries the id.
			Assert.Throws<UnityException>(() => social.GetFriends(ids => { }));
			Assert.Throws<UnityException>(() => social.GetAvatar(t => { }));
			social.GetAvatar("nobody", t => avatar = t);
			Assert.Null(avatar);
			Assert.Equal("nobody", social.GetFriendData("nobody")["id"]);
		}
	}
}
