/*
 * Checks the rules behind clan creation, social id encoding, failed clan commands, the user data
 * cache, clan chat filtering and presence pushes, and the notifications setting. Answer from
 * SocialTestBase records each request and counts calls, so the tests can check what was sent and
 * how often.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Notifications;
using Xunit;

namespace Vellatix.Tests
{
	// The rules clans, chat, caches, social ids and notifications rest on.
	public class SocialRuleTests : SocialTestBase
	{
		[Fact]
		public void ClanCreatorChecksItsFieldsAndClampsTheRatingRestriction()
		{
			Boot();
			var creator = AppModules.GetInstance<ClanCreator>();

			creator.ResetClanData();
			Assert.NotNull(creator.clanData.logo);
			Assert.False(creator.nameIsCorrect);
			creator.clanData.name = "abc";
			// A three-letter name is rejected and a four-letter name is accepted, so four letters
			// is the shortest valid clan name.
			Assert.False(creator.clanDataIsCorrect);
			creator.clanData.name = "abcd";
			Assert.True(creator.clanDataIsCorrect);

			creator.clanData.ratingRestriction = 20000;
			Assert.False(creator.ratingRestrictionIsCorrect);
			// The out-of-range value is clamped only by MarkAsChanged: 20000 becomes 10000.
			creator.MarkAsChanged();
			Assert.Equal(10000, creator.clanData.ratingRestriction);
		}

		[Fact]
		public void SocialIdsCarryThePlatformKeyOnce()
		{
			var info = DB.GetItem<GameSocialPlatformInfo>("TestingSocial");

			Assert.Equal("test:u1", GameSocial.EncodeId("u1", info));
			// An id that already carries the test: prefix is not prefixed twice. An id of another
			// platform decodes to an empty string and maps to no platform info.
			Assert.Equal("test:u1", GameSocial.EncodeId("test:u1", info));
			Assert.Equal("u1", GameSocial.DecodeId("test:u1", info));
			Assert.Equal(string.Empty, GameSocial.DecodeId("other:u1", info));
			Assert.Same(info, GameSocial.FindPlatformInfo("test:u1"));
			Assert.Null(GameSocial.FindPlatformInfo("other:u1"));
		}

		[Fact]
		public void FailedClanCommandKeepsTheClanAndAClearedCacheIdIsLoadedAgain()
		{
			BootOnline(s =>
			{
				// Obj is used instead of Reply because Reply would force result back to true.
				Answer(s, "createClan", b => Obj(("result", false)));
				Answer(s, "loadUsers", b => Reply(("items", List(Obj(("id", "u1"), ("name", "Uno"))))));
			});
			var clans = AppModules.GetInstance<Clans>();
			var cache = AppModules.GetInstance<UserDataCache>();

			clans.CreateClan(new ClanData { name = "Riders" });
			Sent("createClan", "clanName");
			EngineLoop.RunFrames(5);
			// Several frames after the failed reply, no clan has been set.
			Assert.False(clans.hasCurrentClan);

			cache.GetData("u1", true);
			RunUntil(() => cache.GetData("u1", false) != null, "u1 was not loaded");
			cache.ClearCacheForId("u1");
			// Clearing the id empties its entry at once, and GetData with true then sends a second
			// loadUsers call.
			Assert.Null(cache.GetData("u1", true));
			RunUntil(() => cache.GetData("u1", false) != null, "u1 was not loaded again");
			Assert.Equal(2, _calls["loadUsers"]);
		}

		[Fact]
		public void LoginClanLoadsTheChatThatSkipsBadTextAndHiddenMessagesOnlyChangeWhoIsOnline()
		{
			BootOnline(s =>
			{
				s.SetAnswer("login", b => Reply(("id", "p1"), ("serverDateTime", DateTime.UtcNow.ToString("O")),
					("profileData", Obj(("userName", "Rider"), ("currentRiderData", Obj(("suit", "SuitBasic"))))), ("clanData", Clan("c1", "Wheelies"))));
				Answer(s, "loadChatHistory", b => Reply(("chatHistory", List())));
				Answer(s, "reloadClan", b => Reply(("clanData", Clan("c1", "Wheelies Two"))));
			});
			var chat = AppModules.GetInstance<ClanChat>();
			var clans = AppModules.GetInstance<Clans>();
			Assert.Equal("Wheelies", clans.currentClanData.name);
			RunUntil(() => _requests.ContainsKey("loadChatHistory") && chat.historyLoaded, "no chat history");

			chat.SendChatMessage(string.Empty);
			chat.SendChatMessage(new string('a', chat.maxMessageLength + 1));
			// Type 4 marks u9 online and type 5 marks it offline again. The clanChanged flag on
			// the second push leads to the reload that renames the clan.
			server.Push("onClanChatMessage", Obj(("messageType", 4L), ("userId", "u9"), ("createdAt", "2026-01-01T10:00:00Z")));
			RunUntil(() => chat.IsMemberOnline("u9"), "the member did not come online");
			server.Push("onClanChatMessage", Obj(("messageType", 5L), ("userId", "u9"), ("createdAt", "2026-01-01T10:01:00Z"), ("clanChanged", true)));
			RunUntil(() => clans.currentClanData.name == "Wheelies Two", "the changed clan was not reloaded");

			Assert.False(chat.IsMemberOnline("u9"));
			// Neither the empty text nor the overlong text was sent, and presence pushes add no
			// messages.
			Assert.Empty(chat.messages);
			Assert.False(_requests.ContainsKey("sendChatMessage"));
		}

		[Fact]
		public void NotificationOffInItsSettingIsNotScheduled()
		{
			BootOnline();
			var notifications = (LocalNotificationsTest)AppModules.GetInstance<LocalNotifications>();
			try
			{
				Click(MainMenu().Find("Settings").gameObject);
				Click(ShownFrame("SettingsFrame").Find("Notifications/Button").gameObject);
				EngineLoop.SendApplicationPause(true);
				// With the notifications setting switched off, a pause schedules nothing.
				Assert.Empty(notifications.scheduledNotifications);
			}
			finally
			{
				PlayerPrefs.DeleteKey(DB.defaultStore.name);
				PlayerPrefs.Save();
			}
		}
	}
}
