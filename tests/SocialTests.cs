/*
 * Holds a shared base class and UI-level tests for clans, clan chat, clan quests, the user cache,
 * the testing social platform, analytics events in replies and local notifications. SocialTestBase
 * builds JSON replies and wraps each answer so that the request body and a call count are stored
 * per command. Sent polls until a command has arrived and reads one of its fields. Each test sets
 * its answers in the BootOnline callback, drives the main menu or module calls, and checks both
 * the sent fields and what the UI or the modules show.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Dirt.Analytics;
using Vellatix.Dirt.ChatMessages;
using Vellatix.Json;
using Vellatix.Notifications;
using Vellatix.Social;
using Vellatix.StandIn;
using Xunit;

namespace Vellatix.Tests
{
	// Answers of the stand-in server made in the tests and what it was sent.
	public abstract class SocialTestBase : AppTestBase
	{
		// The request bodies the server got, by command name (the answers run on the server's thread).
		protected readonly ConcurrentDictionary<string, JsonObject> _requests = new ConcurrentDictionary<string, JsonObject>();
		/// <summary>
		/// Counts how many times each command was answered; the count is updated atomically on the
		/// server's thread.
		/// </summary>
		protected readonly ConcurrentDictionary<string, int> _calls = new ConcurrentDictionary<string, int>();

		protected static JsonObject Obj(params (string key, object value)[] values)
		{
			var obj = new JsonObject();
			foreach (var (key, value) in values)
				obj[key] = value;
			return obj;
		}

		/// <summary>
		/// Sets result after the pairs, so it is always true here; a failing reply must be built
		/// with Obj.
		/// </summary>
		protected static JsonObject Reply(params (string key, object value)[] values)
		{
			var reply = Obj(values);
			reply["result"] = true;
			return reply;
		}

		/// <summary>
		/// Every clan gets the ClanLogoWheel logo, and extra pairs follow the three base pairs.
		/// </summary>
		protected static JsonObject Clan(string id, string name, params (string key, object value)[] more)
		{
			return Obj(new[] { ("_id", (object)id), ("clanName", name), ("clanLogo", "ClanLogoWheel") }.Concat(more).ToArray());
		}

		protected static List<object> List(params object[] items)
		{
			return items.ToList();
		}

		// Answers the command with the reply made from its request, and keeps the request.
		protected void Answer(GameServerStandIn s, string command, Func<JsonObject, JsonObject> reply)
		{
			s.SetAnswer(command, body =>
			{
				// Only the latest body per command is kept; earlier ones are overwritten.
				_requests[command] = body;
				_calls.AddOrUpdate(command, 1, (k, n) => n + 1);
				return reply(body);
			});
		}

		/// <summary>
		/// Waits until the command has been received, then returns the field as a string, so
		/// numbers are compared as text.
		/// </summary>
		protected string Sent(string command, string key)
		{
			RunUntil(() => _requests.ContainsKey(command), command + " was not sent");
			return Convert.ToString(_requests[command][key]);
		}
	}

	// Clans, clan chat and clan quests opened from the main menu, detail caches, the testing social platform,
	// analytics and local notifications, with the game booted from the shipped data and logged in to the stand-in server.
	public class SocialTests : SocialTestBase
	{
		[Fact]
		public void ClansOpenFromTheMainMenuAndTheirButtonsSendTheClanCommands()
		{
			string me = null;
			// Built lazily because me, the booted profile's server id, is known only after
			// BootOnline. In this clan me has role 10 and u7 has role 0, and the kick step below
			// expects the button for that pair.
			Func<JsonObject> wheelies = () => Clan("c2", "Wheelies", ("members", List(Obj(("id", me), ("role", 10L)), Obj(("id", "u7"), ("role", 0L)))));
			var serverProfile = BootOnline(s =>
			{
				Answer(s, "findClans", b => Reply(("clans", List(Clan("c2", "Wheelies"), Clan("c3", "Jumpers")))));
				Answer(s, "joinClan", b => Reply(("clanData", wheelies())));
				Answer(s, "loadClanDetails", b => Reply(("items", List(wheelies()))));
				var bike = Obj(("parts", List(Obj(("id", "c1"), ("partInfo", "ChassisBasic"), ("styleInfo", "ChassisBasicRed")),
					Obj(("id", "e1"), ("partInfo", "EngineBasic"), ("styleInfo", "EngineBasicRed")))));
				Answer(s, "loadUserDetails", b => Reply(("items", List(Obj(("id", "u7"), ("bikeData", bike), ("clanData", Clan("c2", "Wheelies")))))));
				Answer(s, "kickClanMember", b => Reply());
				Answer(s, "leaveClan", b => Reply());
				Answer(s, "createClan", b => Reply(("clanData", Clan("c1", (string)b["clanName"]))));
			});
			me = serverProfile.serverId;
			Click(MainMenu().Find("Clans").gameObject);
			var frame = ShownFrame("ClansFrame");

			frame.Find("Search/Name").GetComponent<UIInput>().value = "Whee";
			Click(frame.Find("Search/Find/Sprite").gameObject);
			Assert.Equal("Whee", Sent("findClans", "clanName"));
			var results = frame.Find("Search/Results").GetComponent<GUIList>();
			// Two clans are answered, so the list must show two items before the first one's Join
			// is clicked.
			RunUntil(() => results.currentListItems.Count == 2, "the found clans are not listed");
			Click(results.currentListItems[0].transform.Find("Join/Sprite").gameObject);
			RunUntil(() => frame.Find("Clan").gameObject.activeSelf, "the joined clan is not shown");
			Assert.Equal("c2", Sent("joinClan", "clanId"));
			Assert.Equal("Wheelies", frame.Find("Clan/Name").GetComponent<UILabel>().text);

			Click(frame.Find("Clan/Profile").gameObject);
			var members = ShownPopup("ClanProfilePopup").Find("Details/Members").GetComponent<GUIList>();
			RunUntil(() => members.currentListItems.Count == 2, "the members are not listed");
			// Index 1 is u7, the second member in the answer.
			Click(members.currentListItems[1].gameObject);
			var kick = ShownPopup("ClanMemberPopup").Find("User/Kick");
			// The kick control is expected for the member with role 10 acting on the member with
			// role 0.
			RunUntil(() => kick.gameObject.activeInHierarchy, "the owner cannot kick the member");
			Click(kick.Find("Sprite").gameObject);
			Assert.Equal("u7", Sent("kickClanMember", "memberId"));

			Click(frame.Find("Clan/Leave/Sprite").gameObject);
			// After leaving, the frame switches back to the search view.
			RunUntil(() => frame.Find("Search").gameObject.activeSelf, "still in a clan after leave");
			Click(frame.Find("Search/Create").gameObject);
			var creator = ShownPopup("ClanCreatePopup");
			TypeInto(creator.Find("Name"), "Night Riders");
			TypeInto(creator.Find("Description"), "We ride at night");
			Click(creator.Find("Create/Sprite").gameObject);
			Assert.Equal("Night Riders", Sent("createClan", "clanName"));
			Assert.Equal("We ride at night", Sent("createClan", "clanDescription"));
			// No logo was picked in the popup, yet ClanLogoWheel is sent.
			Assert.Equal("ClanLogoWheel", Sent("createClan", "clanLogo"));
			RunUntil(() => frame.Find("Clan").gameObject.activeSelf, "no clan after create");
		}

		[Fact]
		public void ClanChatShowsItsHistoryAndPushedMessagesAndSendsTheTypedText()
		{
			BootOnline(s =>
			{
				Answer(s, "joinClan", b => Reply(("clanData", Clan("c1", "Wheelies", ("onlineMembers", List("u1"))))));
				Answer(s, "loadChatHistory", b => Reply(("chatHistory", List(
					Obj(("messageType", 1L), ("userId", "u1"), ("text", "hi"), ("createdAt", "2026-01-01T10:00:00Z")),
					Obj(("messageType", 4L), ("userId", "u2"), ("createdAt", "2026-01-01T10:01:00Z"))))));
				Answer(s, "sendChatMessage", b => Reply());
			});
			var chat = AppModules.GetInstance<ClanChat>();
			// Joining through the module starts the history load without opening any UI.
			AppModules.GetInstance<Clans>().JoinClan(Clan("c1", "Wheelies").CreateDecoding<ClanData>());
			RunUntil(() => _requests.ContainsKey("loadChatHistory") && chat.historyLoaded, "no chat history");
			// u1 is online because the joined clan's onlineMembers lists it.
			Assert.True(chat.IsMemberOnline("u1"));

			Click(MainMenu().Find("Clans").gameObject);
			Click(ShownFrame("ClansFrame").Find("Clan/Chat").gameObject);
			var popup = ShownPopup("ClanChatPopup");
			var messages = popup.Find("Messages").GetComponent<GUIList>();
			Func<string[]> texts = () => messages.currentListItems.Select(i => i.transform.Find("Text").GetComponent<UILabel>().text).ToArray();
			Assert.Equal(new[] { "hi" }, texts());

			// A pushed type 1 message is appended after the history, giving hi then yo.
			server.Push("onClanChatMessage", Obj(("messageType", 1L), ("userId", "u2"), ("text", "yo"), ("createdAt", "2026-01-01T10:02:00Z")));
			RunUntil(() => messages.currentListItems.Count == 2, "the pushed message is not listed");
			Assert.Equal(new[] { "hi", "yo" }, texts());
			popup.Find("Text").GetComponent<UIInput>().value = "gg";
			Click(popup.Find("Send/Sprite").gameObject);
			Assert.Equal("gg", Sent("sendChatMessage", "text"));
		}

		[Fact]
		public void ClanQuestsListTheirSlotsAndClaimTheRewardSlot()
		{
			var quest = Obj(("_id", "q1"), ("createdAt", "2026-01-01T10:00:00Z"), ("totalSteps", 5L), ("currentSteps", 2L));
			// The reward has no currentSteps, yet its slot below reports 5, its total.
			var reward = Obj(("_id", "r1"), ("createdAt", "2026-01-01T09:00:00Z"), ("totalSteps", 5L));
			BootOnline(s =>
			{
				Answer(s, "reloadClan", b => Reply(("clanData", Clan("c1", "Wheelies", ("quests", List(quest)), ("questRewards", List(reward))))));
				Answer(s, "claimClanQuestReward", b => Reply(("clanData", Clan("c1", "Wheelies", ("quests", List(quest)), ("questRewards", List())))));
			});
			var quests = AppModules.GetInstance<ClanQuests>();
			AppModules.GetInstance<Clans>().ReloadCurrentClandData();
			RunUntil(() => quests.questRewards.Count == 1, "the clan quests were not reloaded");

			Click(MainMenu().Find("Clans").gameObject);
			Click(ShownFrame("ClansFrame").Find("Clan/Quests").gameObject);
			var slots = ShownPopup("ClanQuestsPopup").Find("Slots").GetComponent<GUIList>();
			var items = slots.currentListItems.ToArray();
			// The reward slot comes first and is the only one showing Claim; the running quest
			// shows 2 of its 5 steps.
			Assert.Equal(new[] { true, false }, items.Select(i => i.transform.Find("Claim").gameObject.activeSelf));
			Assert.Equal(new[] { 5, 2 }, items.Select(i => ((IQuestData)i.item).currentSteps));

			Click(items[0].transform.Find("Claim/Sprite").gameObject);
			Assert.Equal("r1", Sent("claimClanQuestReward", "rewardId"));
			// The claim answer returns an empty questRewards, which leaves only the quest slot.
			RunUntil(() => slots.currentListItems.Count == 1, "the claimed reward is still listed");
		}

		[Fact]
		public void UserCacheLoadsMissingIdsOnceAndServesThem()
		{
			BootOnline(s => Answer(s, "loadUsers", b => Reply(("items", List(Obj(("id", "u1"), ("name", "Uno")))))));
			var cache = AppModules.GetInstance<UserDataCache>();

			// Both misses return null at once and are batched into a single loadUsers request for
			// u1 and u2.
			Assert.Null(cache.GetData("u1", true));
			Assert.Null(cache.GetData("u2", true));
			RunUntil(() => cache.GetData("u1", false) != null, "u1 was not loaded");
			Assert.Equal(new List<object> { "u1", "u2" }, _requests["loadUsers"]["ids"]);
			Assert.Equal("Uno", cache.GetData("u1", true).name);
			// u2 is absent from the answer and stays null. After 0.2 seconds the call count is
			// still 1, so the miss is not requested again.
			Assert.Null(cache.GetData("u2", true));
			EngineLoop.RunFor(0.2f);
			Assert.Equal(1, _calls["loadUsers"]);
		}

		[Fact]
		public void TestingSocialLoginSendsTheSocialIdsAndReportsAchievements()
		{
			BootOnline(s =>
			{
				Answer(s, "updateSocialIds", b => Reply());
				// The login answer reports 4 wins, which the achievement below shows as progress
				// 0.8.
				s.SetAnswer("login", b => Reply(("id", "p1"), ("serverDateTime", DateTime.UtcNow.ToString("O")),
					("profileData", Obj(("userName", "Rider"), ("wins", 4L), ("currentRiderData", Obj(("suit", "SuitBasic")))))));
			});
			var info = DB.GetItem<GameSocialPlatformInfo>("TestingSocial");
			var social = SocialPlatforms.GetSocial(info);
			var achievements = social.GetComponent<SocialAchievementable>();

			SocialMenu.InvokeMenuElement(DB.GetItem<SocialMenuElementInfo>("TestingSocialLogin"));
			RunUntil(() => _requests.ContainsKey("updateSocialIds"), "the social ids were not sent");
			// The sent list holds one id: the test: prefix followed by the OS user name.
			Assert.Equal(new List<object> { "test:" + Environment.UserName }, _requests["updateSocialIds"]["socialIds"]);

			RunUntil(() => achievements.GetLoadedProgress("wins") > 0f, "the achievement was not reported");
			Assert.Equal(0.8f, achievements.GetLoadedProgress("wins"), 3);
			// Captured returns the log written during the action; the leaderboards element must
			// log ShowLeaderboards.
			Assert.Contains("ShowLeaderboards", Captured(() =>
				SocialMenu.InvokeMenuElement(DB.GetItem<SocialMenuElementInfo>("TestingSocialLeaderboards"))));
		}

		[Fact]
		public void AnalyticsEventInAReplyReachesItsPlatformAndItsDuplicate()
		{
			var design = Obj(("platform", "GameAnalytics"), ("eventType", "design"), ("eventName", "clanChat"));
			// This event has an unknown eventType, and its name must not appear in any log.
			var unknown = Obj(("platform", "GameAnalytics"), ("eventType", "nothing"), ("eventName", "lost"));
			BootOnline(s => Answer(s, "sendChatMessage", b => Reply(("analyticEvents", List(design, unknown)))));
			var sent = new List<AnalyticsEventData>();
			ServerAnalyticsManager.sentEventData += sent.Add;

			try
			{
				var log = Captured(() =>
				{
					AppModules.GetInstance<ClanChat>().SendChatMessage("gg");
					// Only the design event counts as sent; two extra frames let the second
					// platform log its copy.
					RunUntil(() => sent.Count == 1, "the analytics event was not sent");
					EngineLoop.RunFrames(2);
				});

				Assert.Contains("addDesignEvent(clanChat)", log);
				// The same design event also appears on a second analytics platform under the same
				// name.
				Assert.Contains("Kochava: event clanChat", log);
				Assert.DoesNotContain("lost", log);
				Assert.Equal("gg", Sent("sendChatMessage", "text"));
			}
			finally
			{
				ServerAnalyticsManager.sentEventData -= sent.Add;
			}
		}

		[Fact]
		public void LocalNotificationsAreScheduledOnPauseAndClearedOnReturn()
		{
			BootOnline();
			var notifications = (LocalNotificationsTest)AppModules.GetInstance<LocalNotifications>();

			try
			{
				EngineLoop.SendApplicationPause(true);
				var scheduled = notifications.scheduledNotifications.Single();
				// Three days is 259200 seconds.
				Assert.Equal((int)TimeSpan.FromDays(3).TotalSeconds, scheduled.seconds);
				Assert.Equal("InactiveNotification@Title".Localize(), scheduled.title);
				// The title is the localized text, not the raw key.
				Assert.NotEqual("InactiveNotification@Title", scheduled.title);

				EngineLoop.SendApplicationPause(false);
				// Resuming clears every scheduled notification.
				Assert.Empty(notifications.scheduledNotifications);
			}
			finally
			{
				// Removes the default store's PlayerPrefs key so saved settings do not reach later
				// tests.
				PlayerPrefs.DeleteKey(DB.defaultStore.name);
				PlayerPrefs.Save();
			}
		}
	}
}
