using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Dirt.Ads;
using Vellatix.Json;
using Vellatix.Purchase;
using Xunit;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// Shop, purchases, rewards, cases, daily bonus, quests, seasons, leaderboards, counters, tutorial and rate-us,
	// with the game booted from src/Resources (DB/Economy) against the stand-in game server.
	public class EconomyTests : AppTestBase
	{
		private readonly ConcurrentQueue<Tuple<string, JsonObject>> _sent = new ConcurrentQueue<Tuple<string, JsonObject>>();

		private static T Item<T>(string name) where T : DBItem => DB.GetItem<T>(name);

		private static T Module<T>() where T : Component => AppModules.GetInstance<T>();

		// A JSON object from text written with single quotes.
		private static JsonObject Json(string text)
		{
			var json = new JsonObject();
			foreach (var pair in Hash.FromString(text.Replace('\'', '"')))
				json[pair.Key] = pair.Value;
			return json;
		}

		// The server answers the command with this reply and records what was sent.
		private void Answer(string command, string reply)
		{
			server.SetAnswer(command, body =>
			{
				_sent.Enqueue(Tuple.Create(command, body));
				return Json(reply);
			});
		}

		private JsonObject Sent(string command)
		{
			RunUntil(() => _sent.Any(s => s.Item1 == command), command + " was not sent");
			return _sent.Last(s => s.Item1 == command).Item2;
		}

		// The refused command shows the server's error message; the player closes it.
		private void CloseError(string command, string commandInfo)
		{
			Sent(command);
			var popup = Item<GUIPopupInfo>("MessagePopup");
			RunUntil(() => GUIGame.IsPopupShowed(popup), "no error message for " + command);
			GUIPopups.instance.Hide(popup);
			RunUntil(() => !GameServer.instance.IsCommandExecuted(Item<GameServerCommandInfo>(commandInfo)), command + " did not finish");
		}

		private bool WasSent(string command) => _sent.Any(s => s.Item1 == command);

		private IDictionary<string, object> _firstLogin;

		// Boots online and keeps the login answer the server gave, which later logins build on.
		private void BootLoggedIn()
		{
			Action<IDictionary<string, object>> onLogin = r => _firstLogin = r;
			ServerProfile.loggedInResult += onLogin;
			try
			{
				BootOnline();
			}
			finally
			{
				ServerProfile.loggedInResult -= onLogin;
			}
		}

		// Logs in again; the server answers as at the first login, with this profile data and these other parts.
		private void Login(string profileData, string result = "")
		{
			var reply = new JsonObject();
			var profile = new JsonObject();
			_firstLogin.ForEach(p => reply[p.Key] = p.Value);
			_firstLogin.GetChildOrCreate("profileData").ForEach(p => profile[p.Key] = p.Value);
			Json(profileData).ForEach(p => profile[p.Key] = p.Value);
			Json("{'result': true, 'id': 'me', 'serverDateTime': '" + Time(0) + "'" + result + "}").ForEach(p => reply[p.Key] = p.Value);
			reply["profileData"] = profile;
			server.SetAnswer("login", body => reply);
			var serverProfile = Module<ServerProfile>();
			serverProfile.Login(true);
			RunUntil(() => serverProfile.isLoggedIn && !serverProfile.isRelogin, "login");
		}

		private const string OfferCurrency = "{'itemId': 'gold', 'itemType': 'Currency', 'category': 'ShopOffers', 'gamePriceData': {'gameResource': 'Gems', 'count': 10}, 'rewards': [{'item': 'Coins', 'count': 500}]}";
		private const string OfferStore = "{'itemId': 'gems', 'itemType': 'Currency', 'category': 'ShopOffers', 'iapData': {'productId': 'gems.pack', 'price': 0.99}, 'rewards': [{'item': 'Gems', 'count': 50}]}";
		private const string CoinsReward = "'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 500}]}";

		private void AssertRewardShown(int count)
		{
			var popup = Item<GUIPopupInfo>("RewardItemsPopup");
			RunUntil(() => GUIGame.IsPopupShowed(popup), "the reward popup was not shown");
			var shown = (RewardData)GUIPopups.instance.GetCurrentPopups().First(p => p.info == popup).GetComponent<GUIViewArguments>().arg1;
			Assert.Equal(count, shown.items.Single().count);
			GUIPopups.instance.Hide(popup);
			RunUntil(() => !Rewards.instance.showingRewards, "the reward queue did not end");
		}

		[Fact]
		public void ShopItemsComeFromTheLoginAnswerAndFromASync()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			Login("{}", ", 'shopData': {'shopItems': [" + OfferCurrency + "]}");
			Assert.Equal(new[] { "gold" }, shop.activeShopItems.Select(i => i.id));
			Assert.Equal(new[] { Item<ShopCategoryInfo>("ShopOffers") }, shop.activeCategories);

			int changed = 0;
			Action onChanged = () => changed++;
			GameShop.shopItemsChanged += onChanged;
			try
			{
				string ending = "{'itemId': 'sale', 'itemType': 'Currency', 'endAt': '" + Time(2) + "', 'gamePriceData': {'gameResource': 'Coins', 'count': 1}}";
				Answer("updateShop", "{'result': true, 'customChanges': {'shopData': {'shopItems': [" + OfferStore + ", " + ending + "]}}}");
				shop.UpdateShopData();
				RunUntil(() => changed == 1, "the sync did not reload the shop");
				Assert.Equal(new[] { "gems", "sale" }, shop.activeShopItems.Select(i => i.id));
				Assert.Equal("gems.pack", Module<GamePurchases>().purchaseItems.Single().productId);

				// A timed item leaves the active list when its time is over.
				RunUntil(() => changed == 2, "the timed item did not expire");
				Assert.Equal(new[] { "gems" }, shop.activeShopItems.Select(i => i.id));
			}
			finally
			{
				GameShop.shopItemsChanged -= onChanged;
			}
		}

		[Fact]
		public void BuyingForCurrencySendsItsCommandAndShowsTheReward()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			Login("{'Gems@count': 10}", ", 'shopData': {'shopItems': [" + OfferCurrency + "]}");
			ShopItem bought = null;
			Action<ShopItem> onBought = i => bought = i;
			GameShop.shopItemPurchased += onBought;
			try
			{
				Answer("buyShopItem", "{'result': true, 'changes': {'Gems@count': 0, 'Coins@count': 500}, " + CoinsReward + "}");
				shop.BuyShopItem(shop.shopItems.Single());

				Assert.Equal("gold", Sent("buyShopItem").GetString("itemId"));
				AssertRewardShown(500);
				Assert.Same(shop.shopItems.Single(), bought);
				Assert.Equal(500, Item<GameCurrencyInfo>("Coins").GetCount());
				Assert.Equal(0, Item<GameCurrencyInfo>("Gems").GetCount());
			}
			finally
			{
				GameShop.shopItemPurchased -= onBought;
			}
		}

		// Test-only store that takes the payment: the program's own purchasers never report a purchase as paid.
		private class PayingPurchases : PurchasesTesting
		{
			protected override PurchaseResult CreatePurchaseResult(string productId, string payload)
			{
				return new PurchaseResult { productId = productId, resultCode = PurchaseResultCode.Succeed, platformResult = "receipt" };
			}
		}

		private static void UsePayingStore()
		{
			var store = Purchases.instance;
			var storeObject = store.gameObject;
			Object.DestroyImmediate(store);
			storeObject.AddComponent<PayingPurchases>().debugSettings = new DebugSettings();
			RunUntil(() => Purchases.instance is PayingPurchases && Purchases.instance.isInited, "the paying store did not start");
		}

		[Fact]
		public void AStorePurchaseEndsUnpaidAndOnlyAPaidOneIsReleasedByTheServer()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			var purchases = Module<GamePurchases>();
			Login("{}", ", 'shopData': {'shopItems': [" + OfferStore + "]}");
			var finished = new ConcurrentQueue<PurchaseResult>();
			ShopItem bought = null;
			Action<PurchaseResult> onFinished = finished.Enqueue;
			Action<ShopItem> onBought = i => bought = i;
			Purchases.purchaseFinished += onFinished;
			GameShop.shopItemPurchased += onBought;
			try
			{
				Answer("releasePurchase", "{'result': true, 'changes': {'Gems@count': 50}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Gems', 'count': 50}]}}");
				RunUntil(() => Purchases.instance.isInited && !Purchases.instance.isBusy, "the store did not start");
				shop.BuyShopItem(shop.shopItems.Single());
				RunUntil(() => finished.Count == 1, "the purchase did not end");
				Assert.Equal(PurchaseResultCode.Failed, finished.Single().resultCode);
				EngineLoop.RunFor(0.3f);
				Assert.False(WasSent("releasePurchase"));
				Assert.Null(bought);
				Assert.Empty(purchases.iapRewards);

				// Only a store that takes the payment makes the purchase paid; the server then releases it.
				UsePayingStore();
				shop.BuyShopItem(shop.shopItems.Single());

				Assert.Equal("gems.pack", Sent("releasePurchase").GetString("productId"));
				RunUntil(() => bought != null, "the released purchase was not reported");
				Assert.Equal(50, purchases.iapRewards.Single().items.Single().count);
				Assert.Equal(50, Item<GameCurrencyInfo>("Gems").GetCount());
			}
			finally
			{
				Purchases.purchaseFinished -= onFinished;
				GameShop.shopItemPurchased -= onBought;
			}
		}

		[Fact]
		public void ARefusedCommandGrantsNothingEvenWithARewardInItsAnswer()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			Login("{}", ", 'shopData': {'shopItems': [" + OfferCurrency + ", " + OfferStore + "]}");
			int purchased = 0, claimed = 0, completed = 0;
			Action<ShopItem> onBought = i => purchased++;
			Action onClaimed = () => claimed++;
			Action<PurchaseResult> onCompleted = r => completed++;
			GameShop.shopItemPurchased += onBought;
			DailyBonus.rewardClaimed += onClaimed;
			Purchases.purchaseTransactionCompleted += onCompleted;
			try
			{
				Answer("buyShopItem", "{'result': false, " + CoinsReward + "}");
				Answer("claimDailyBonus", "{'result': false, " + CoinsReward + "}");
				Answer("releasePurchase", "{'result': false, " + CoinsReward + "}");
				shop.BuyShopItem(shop.shopItems.First(i => i.id == "gold"));
				CloseError("buyShopItem", "ShopBuyCommand");
				Module<DailyBonus>().ClaimDailyBonus(Item<DailyBonusInfo>("DailyBonusMain"));
				CloseError("claimDailyBonus", "DailyBonusClaimCommand");
				UsePayingStore();
				shop.BuyShopItem(shop.shopItems.First(i => i.id == "gems"));
				CloseError("releasePurchase", "PurchaseReleaseCommand");
				EngineLoop.RunFor(0.3f);

				// A paid store purchase the server does not release stays open in the store and gives nothing.
				Assert.Equal(0, purchased + claimed + completed);
				Assert.Empty(Module<GamePurchases>().iapRewards);
				Assert.False(Rewards.instance.showingRewards);
			}
			finally
			{
				GameShop.shopItemPurchased -= onBought;
				DailyBonus.rewardClaimed -= onClaimed;
				Purchases.purchaseTransactionCompleted -= onCompleted;
			}
		}

		[Fact]
		public void ServerRewardsAreListedQueuedAndClaimed()
		{
			BootLoggedIn();
			var profileRewards = Module<ProfileRewards>();
			Answer("loadServerRewards", "{'result': true, 'rewards': [{'id': 'r1', 'text': 'Gift', " + CoinsReward + "}, {'id': 'r2', 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Gems', 'count': 5}]}}]}");
			profileRewards.LoadServerRewards();
			RunUntil(() => profileRewards.currentServerRewards.Count == 2, "rewards not loaded");
			Assert.Equal(new[] { "r1", "r2" }, profileRewards.currentServerRewards.Select(r => r.id));

			// Two rewards in the queue are shown one after the other.
			profileRewards.currentServerRewards.ForEach(r => Rewards.instance.AddRewardToQueue(r.rewardData));
			var popup = Item<GUIPopupInfo>("RewardItemsPopup");
			RunUntil(() => GUIGame.IsPopupShowed(popup), "the first reward was not shown");
			GUIPopups.instance.Hide(popup);
			AssertRewardShown(5);

			Answer("claimServerReward", "{'result': true}");
			profileRewards.ClaimServerReward("r1");
			Assert.Equal("r1", Sent("claimServerReward").GetString("rewardId"));
			RunUntil(() => profileRewards.currentServerRewards.Count == 1, "reward not claimed");
			Assert.Equal(new[] { "r2" }, profileRewards.currentServerRewards.Select(r => r.id));
		}
	
		private static string Time(double seconds) => DateTime.UtcNow.AddSeconds(seconds).ToString("O");

		[Fact]
		public void ACaseSlotIsUnlockedPaidAndClaimedAndItsAdsAreNeverShown()
		{
			BootLoggedIn();
			var cases = Module<GameCases>();
			var slot = Item<GameCaseSlotInfo>("CaseSlot1");
			Login("{'CaseSlot1@case': 'CaseWooden'}");
			var entry = cases.GetSlotEntry(slot);
			Assert.Equal(30, entry.unlockPrice.count);

			// Half of the free unlock time gone: half of the price left.
			Answer("startUnlockCaseSlot", "{'result': true, 'changes': {'CaseSlot1@unlocking': true, 'CaseSlot1@unlockStartedAt': '" + Time(-1800) + "'}}");
			cases.StartUnlockSlot(slot);
			Assert.Equal("CaseSlot1", Sent("startUnlockCaseSlot").GetString("item"));
			RunUntil(() => entry.unlocking, "the slot did not start unlocking");
			Assert.False(cases.canStartUnlockSlot);
			Assert.Equal(15, entry.unlockPrice.count);

			// The ad that skips the timer is never shown, so its command is not sent.
			cases.UseSkipTimerAds(slot);
			Answer("unlockCaseSlot", "{'result': true, 'changes': {'CaseSlot1@case': null, 'CaseSlot1@unlocking': false}, " + CoinsReward + "}");
			cases.PayAndUnlockSlot(slot);
			AssertRewardShown(500);
			Assert.False(entry.hasCase);
			Assert.False(WasSent("skipCaseTimerAds"));

			Answer("claimCaseSlot", "{'result': true, " + CoinsReward + "}");
			cases.ClaimCaseSlotReward(slot);
			Assert.Equal("CaseSlot1", Sent("claimCaseSlot").GetString("item"));
			AssertRewardShown(500);
		}

		[Fact]
		public void TheDailyBonusIsClaimedOncePerCooldown()
		{
			BootLoggedIn();
			var bonus = Module<DailyBonus>();
			var info = Item<DailyBonusInfo>("DailyBonusMain");
			Login("{'DailyBonusMain@slots': [{'item': 'Coins', 'count': 100}], 'DailyBonusMain@lastUse': '" + Time(-90000) + "'}");
			var entry = bonus.GetDailyBonusEntry(info);
			var action = Module<AppActions>().GetAction(Item<AppActionInfo>("DailyBonusAction"));
			Assert.Equal(100, entry.currentSlot.rewardData.count);
			Assert.True(action.canStart);

			int claimed = 0;
			Action onClaimed = () => claimed++;
			DailyBonus.rewardClaimed += onClaimed;
			try
			{
				Answer("claimDailyBonus", "{'result': true, 'changes': {'DailyBonusMain@lastUse': '" + Time(0) + "', 'DailyBonusMain@currentSlotIndex': 1}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 100}]}}");
				bonus.ClaimDailyBonus(info);
				Assert.Equal("DailyBonusMain", Sent("claimDailyBonus").GetString("item"));
				AssertRewardShown(100);
				Assert.Equal(1, claimed);
				Assert.True(entry.hasCooldown);
				Assert.False(action.canStart);
			}
			finally
			{
				DailyBonus.rewardClaimed -= onClaimed;
			}
		}

		[Fact]
		public void AnAdsBonusEndsUnshownAndSendsNothing()
		{
			BootLoggedIn();
			var ads = Item<DailyBonusInfo>("DailyBonusMain").bonusAds;
			var command = GameServer.instance.CreateCommand(ads.commandInfo);
			bool? result = null;
			command.callback = () => result = command.GetResultFlag();
			Module<GameAds>().ShowAds(ads, command);
			RunUntil(() => result != null, "the ads command did not end");
			Assert.False(result.Value);
			Assert.Equal(GameAds.AdsNotShownError, command.result.GetString("error"));
			Assert.False(WasSent("dailyBonusAds"));
		}

		[Fact]
		public void AQuestIsClaimedSkippedAndStartsItsCustomAction()
		{
			BootLoggedIn();
			var quests = Module<ProfileQuests>();
			Login("{'quests': [{'id': 'q1', 'questType': 'QuestTypeRides', 'totalSteps': 3, 'currentSteps': 3, 'canSkip': true, 'reward': 'CaseWooden'}]}");
			var quest = quests.quests.Single();
			Assert.Equal(Item<QuestTypeInfo>("QuestTypeRides"), quest.questType);

			Answer("claimQuestReward", "{'result': true, " + CoinsReward + "}");
			quests.ClaimReward(quest);
			Assert.Equal("q1", Sent("claimQuestReward").GetString("questId"));
			AssertRewardShown(500);

			QuestTypeInfo started = null;
			Action<QuestTypeInfo> onStart = t => started = t;
			ProfileQuests.startCustomQuestAction += onStart;
			try
			{
				quests.StartCustomAction(quest);
				Assert.Same(quest.questType, started);
			}
			finally
			{
				ProfileQuests.startCustomQuestAction -= onStart;
			}

			Answer("skipQuest", "{'result': true, 'changes': {'quests': []}}");
			quests.SkipQuest(quest);
			Assert.Equal("q1", Sent("skipQuest").GetString("questId"));
			RunUntil(() => quests.quests.Count == 0, "the skipped quest stayed");
		}

		[Fact]
		public void TheMainQuestRewardIsClaimed()
		{
			BootLoggedIn();
			var mainQuest = Module<MainQuest>();
			Login("{'currentMainQuestIndex': 0}");
			Assert.Equal(Item<MainQuestInfo>("MainQuestBronze"), mainQuest.currentQuestInfo);

			Answer("claimMainQuestReward", "{'result': true, 'changes': {'currentMainQuestIndex': 1}, " + CoinsReward + "}");
			mainQuest.ClaimMainQuestReward(mainQuest.currentQuestInfo);
			Assert.Equal("MainQuestBronze", Sent("claimMainQuestReward").GetString("item"));
			AssertRewardShown(500);
			Assert.True(mainQuest.allQuestCompleted);
		}

		[Fact]
		public void SeasonResultsAreClaimed()
		{
			BootLoggedIn();
			var seasons = Module<RankedSeasons>();
			Login("{'seasonResults': [{'id': 's1', 'seasonNumber': 1, 'rating': 120, 'rewards': [{'item': 'Coins', 'count': 200}]}]}",
				", 'seasonData': {'number': 2, 'closedAt': '" + Time(3600) + "', 'finishedAt': '" + Time(7200) + "', 'divisions': [{'name': 'DivisionBronze', 'league': 'LeagueBronze', 'rating': 100}]}");
			Assert.True(seasons.hasSeasonData);
			Assert.True(seasons.currentSeasonData.seasonIsActive);
			Assert.Equal(200, seasons.seasonResults.Single().rewards.Single().count);

			Answer("claimSeasonReward", "{'result': true, 'changes': {'seasonResults': []}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 200}]}}");
			seasons.ClaimSeasonReward();
			Assert.Equal("s1", Sent("claimSeasonReward").GetString("resultId"));
			AssertRewardShown(200);
			Assert.False(seasons.hasSeasonResult);
		}

		[Fact]
		public void LeaderboardPlayersAreLoaded()
		{
			BootLoggedIn();
			Login("{}");
			Answer("getLeaderboardPlayers", "{'result': true, 'players': [{'id': 'p1', 'name': 'Ann', 'score': 900, 'index': 0}, {'id': 'me', 'name': 'Me', 'score': 500, 'index': 1}]}");
			var leaderboard = GameLeaderboards.instance.GetLeaderboard(Item<GameLeaderboardInfo>("LeaderboardGlobal"));
			leaderboard.LoadPlayers();
			RunUntil(() => leaderboard.leaderboardData.hasData, "no players loaded");
			Assert.False(Sent("getLeaderboardPlayers").GetBool("useCountry"));
			var data = leaderboard.leaderboardData;
			Assert.Equal(new[] { 900, 500 }, data.players.Select(p => p.points));
			Assert.Equal("Ann", data.firstPlayer.userData.name);
			Assert.Equal(500, data.localPlayer.points);
			Assert.Equal(1, data.localPlayerPosition);
		}

		[Fact]
		public void CountersBalanceLockersAndNoticesFollowTheProfile()
		{
			BootLoggedIn();
			var lockers = Module<ProfileLockers>();
			var lockedByWins = Item<GameLockerInfo>("WinsLock");
			Login("{'Coins@count': 250, 'WinsCounter@count': 4}");
			Assert.Equal(250, Item<GameCurrencyInfo>("Coins").GetCount());
			Assert.True(lockers.IsItemLocked(lockedByWins));
			Assert.Equal(100f, GameBalance.Convert(1, Item<GameCurrencyInfo>("Gems"), Item<GameCurrencyInfo>("Coins")), 3);
			Assert.Equal(0, Module<GameNotices>().GetGameNotice(Item<GameNoticeInfo>("CasesNotice")).GetNoticesCount());

			Login("{'Coins@count': 250, 'WinsCounter@count': 5}");
			Assert.True(lockers.IsItemUnlocked(lockedByWins));
		}

		[Fact]
		public void TutorialLevelsAndActionsProgress()
		{
			PlayerPrefs.DeleteAll();
			BootLoggedIn();
			var tutorial = Module<Tutorial>();
			Login("{}");
			Assert.Equal(Item<TutorialLevelInfo>("TutorialFirstRide"), tutorial.currentTutorialLevel);
			Assert.True(Item<TutorialLevelInfo>("TutorialSecondRide").IsLocked());

			Login("{'TutorialFirstRide@isCompleted': true}");
			Assert.Equal(Item<TutorialLevelInfo>("TutorialSecondRide"), tutorial.currentTutorialLevel);

			// A tutorial hint is used as many times as its action allows; the use is kept on the device.
			var hint = tutorial.GetActionEntry(Item<TutorialActionInfo>("TutorialShopHint"));
			Assert.True(hint.canUse);
			hint.currentUsageCount++;
			tutorial.SyncTutorialActions();
			Assert.False(hint.canUse);
			Assert.Equal(1, Item<TutorialActionInfo>("TutorialShopHint").settings.GetInt32("count"));
		}

		[Fact]
		public void RateUsAsksWhenItsConditionsHold()
		{
			PlayerPrefs.DeleteAll();
			BootLoggedIn();
			var rateUs = Module<RateUs>();
			var ask = Module<AppActions>().GetAction(Item<AppActionInfo>("RateUsAction"));
			Module<CurrentPlatformHelper>().rateUsUrl = string.Empty;
			Assert.False(ask.canStart);

			// A platform with a store page, the first session and no win streak needed: the player is asked once.
			Module<CurrentPlatformHelper>().rateUsUrl = "https://store.example/game";
			Assert.True(ask.canStart);
			ask.SimpleStart();
			RunUntil(() => rateUs.questionCount == 1, "the player was not asked");
			Assert.False(ask.canStart);
		}
	}
}
