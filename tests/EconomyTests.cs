/*
 * Drives the game's economy features through their screens. Each test boots online, logs in again
 * with chosen profile data and extra login fields, sets canned replies per server command, clicks
 * frames and popups, and then asserts what was sent and what the profile and screens show. Answer
 * sets a reply and records every request body in _sent, which Sent and WasSent query. Login
 * rebuilds its reply from the login answer that BootLoggedIn keeps, so BootLoggedIn has to run
 * first. Handlers added to static events are removed in finally blocks so they do not stay
 * attached after a failed assertion.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Dirt.Ads;
using Vellatix.Dirt.Views;
using Vellatix.Json;
using Vellatix.Purchase;
using Xunit;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// Shop, purchases, rewards, cases, daily bonus, quests, seasons, leaderboards, counters, tutorial and rate-us,
	// with the game booted from src/Resources (DB/Economy) against the stand-in game server, used through their screens
	// (DB/GUI/Economy) and actions as a player starts them.
	public class EconomyTests : AppTestBase
	{
		/// <summary>
		/// Holds pairs of command name and request body in the order the server received them;
		/// queries take the last match for a command.
		/// </summary>
		private readonly ConcurrentQueue<Tuple<string, JsonObject>> _sent = new ConcurrentQueue<Tuple<string, JsonObject>>();

		private static T Item<T>(string name) where T : DBItem => DB.GetItem<T>(name);

		/// <summary>
		/// Finds the running module component of the given type through AppModules.
		/// </summary>
		private static T Module<T>() where T : Component => AppModules.GetInstance<T>();

		// The server answers the command with this reply and records what was sent.
		private void Answer(string command, string reply)
		{
			// The callback runs on every request of the command, so repeated sends are all
			// recorded, and each one gets the reply text parsed again.
			server.SetAnswer(command, body =>
			{
				_sent.Enqueue(Tuple.Create(command, body));
				return Json(reply);
			});
		}

		private JsonObject Sent(string command)
		{
			// Steps engine frames until the command arrives and fails with the message if it never
			// does; when there are several sends, the latest body is returned.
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
			// Waits until the command is no longer executing, so the next step does not start
			// while the refused command is still running.
			RunUntil(() => !GameServer.instance.IsCommandExecuted(Item<GameServerCommandInfo>(commandInfo)), command + " did not finish");
		}

		private bool WasSent(string command) => _sent.Any(s => s.Item1 == command);

		/// <summary>
		/// Set only by BootLoggedIn, and Login reads it, so Login depends on a boot done first in
		/// the same test.
		/// </summary>
		private IDictionary<string, object> _firstLogin;

		// Boots online and keeps the login answer the server gave, which later logins build on.
		private void BootLoggedIn()
		{
			// The handler is removed in finally, so a failed boot does not leave it attached to
			// the static event.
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
			// Builds the reply in layers: the first login's fields, then the fixed result, id and
			// server time together with the extra fields, which override them, and finally a
			// profileData merged from the first login's data and then the test's keys.
			var reply = new JsonObject();
			var profile = new JsonObject();
			_firstLogin.ForEach(p => reply[p.Key] = p.Value);
			_firstLogin.GetChildOrCreate("profileData").ForEach(p => profile[p.Key] = p.Value);
			Json(profileData).ForEach(p => profile[p.Key] = p.Value);
			// The extra text starts with a comma and is spliced inside the object; for example ",
			// 'isObsoleteVersion': true" becomes one more field of the reply.
			Json("{'result': true, 'id': 'me', 'serverDateTime': '" + Time(0) + "'" + result + "}").ForEach(p => reply[p.Key] = p.Value);
			reply["profileData"] = profile;
			// Every later login gets this same reply object until another SetAnswer replaces it.
			server.SetAnswer("login", body => reply);
			var serverProfile = Module<ServerProfile>();
			serverProfile.Login(true);
			// Waits until the profile is logged in and the relogin flag has dropped, so the
			// assertions after Login see the new answer.
			RunUntil(() => serverProfile.isLoggedIn && !serverProfile.isRelogin, "login");
		}

		// Clicks the button at the path in a frame, popup or list item (its "Button" child).
		private static void Press(Transform form, string path)
		{
			// The path must have a Button child, because Find returns null otherwise and reading
			// gameObject then throws.
			Click(form.Find(path + "/Button").gameObject);
		}

		// The list item of the list at the path that shows the item.
		private static Transform Row(Transform form, string list, object item)
		{
			RunUntil(() => form.Find(list).GetComponent<GUIList>().currentElements.Contains(item), "the list " + list + " does not show " + item);
			// RunUntil has already made sure the item is shown, so First finds its list item;
			// Equals also copes with null items.
			return form.Find(list).GetComponent<GUIList>().currentListItems.First(i => Equals(i.item, item)).transform;
		}

		// Opens a screen from the main menu's button.
		private static Transform Open(string button, string frame)
		{
			Click(MainMenu().Find(button).gameObject);
			return ShownFrame(frame);
		}

		/// <summary>
		/// OfferCurrency costs 10 Gems and gives 500 Coins. OfferStore is bought through store
		/// product gems.pack at 0.99 and gives 50 Gems. CoinsReward has no braces so it can be
		/// spliced into a reply after a comma.
		/// </summary>
		private const string OfferCurrency = "{'itemId': 'gold', 'itemType': 'Currency', 'category': 'ShopOffers', 'gamePriceData': {'gameResource': 'Gems', 'count': 10}, 'rewards': [{'item': 'Coins', 'count': 500}]}";
		private const string OfferStore = "{'itemId': 'gems', 'itemType': 'Currency', 'category': 'ShopOffers', 'iapData': {'productId': 'gems.pack', 'price': 0.99}, 'rewards': [{'item': 'Gems', 'count': 50}]}";
		private const string CoinsReward = "'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 500}]}";

		// The reward popup lists the reward's items; the player closes it with its Close button.
		private static void CloseReward(string text)
		{
			var popup = ShownPopup("RewardItemsPopup");
			// Single fails if the popup lists more than one item, so every reward used here
			// carries exactly one item.
			Assert.Equal(text, popup.Find("Items").GetComponent<GUIList>().currentListItems.Single().GetComponent<UILabel>().text);
			Press(popup, "Close");
		}

		private static void AssertRewardShown(string text)
		{
			CloseReward(text);
			// Waiting for the queue to empty means the next reward or step starts with no reward
			// being shown.
			RunUntil(() => !Rewards.instance.showingRewards, "the reward queue did not end");
		}

		[Fact]
		public void TheShopOpensWithTheItemsOfTheLoginAnswerAndOfItsUpdate()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			// The login's shopData alone fills the active shop items before any screen is opened.
			Login("{}", ", 'shopData': {'shopItems': [" + OfferCurrency + "]}");
			Assert.Equal(new[] { "gold" }, shop.activeShopItems.Select(i => i.id));

			// The shop button updates the shop before it shows it, each kind of item in its own view.
			string ending = "{'itemId': 'sale', 'itemType': 'Currency', 'endAt': '" + Time(2) + "', 'gamePriceData': {'gameResource': 'Coins', 'count': 1}}";
			string others = "{'itemId': 'box', 'itemType': 'GameCase', 'gameCase': 'CaseWooden', 'gamePriceData': {'gameResource': 'Gems', 'count': 5}}, " +
				"{'itemId': 'bike', 'itemType': 'BikeBundle', 'gamePriceData': {'gameResource': 'Gems', 'count': 50}}";
			// The update replaces the items from the login, so gold is no longer listed. The sale
			// item's end time comes from Time(2) and lies two seconds after this line runs.
			Answer("updateShop", "{'result': true, 'customChanges': {'shopData': {'shopItems': [" + OfferStore + ", " + ending + ", " + others + "]}}}");
			var frame = Open("Shop", "ShopFrame");
			Sent("updateShop");
			var items = frame.Find("Items").GetComponent<GUIList>();
			Assert.Equal(new[] { "gems", "sale", "box", "bike" }, items.currentElements.Cast<ShopItem>().Select(i => i.id));
			Assert.Equal(new[] { typeof(GUIItemViewShopItemCurrency), typeof(GUIItemViewShopItemCurrency), typeof(GUIItemViewShopItemGameCase), typeof(GUIItemViewShopItemBikeBundle) },
				items.currentListItems.Select(i => i.GetComponent<GUIItemViewShopItem>().GetType()));
			// Only the store offer has a category, and items without one add none.
			Assert.Equal(new object[] { Item<ShopCategoryInfo>("ShopOffers") }, frame.Find("Categories").GetComponent<GUIList>().currentElements);
			// The store offer's productId becomes the only purchasable store product.
			Assert.Equal("gems.pack", Module<GamePurchases>().purchaseItems.Single().productId);

			// A new bike bundle is marked new until the player has looked at it.
			var mark = items.currentListItems[3].transform.Find("New").gameObject;
			Assert.True(mark.activeSelf);
			Click(mark);
			Assert.False(mark.activeSelf);

			// A timed item leaves the shown list when its time is over.
			RunUntil(() => items.elementCount == 3, "the timed item did not expire");
			Assert.Equal(new[] { "gems", "box", "bike" }, shop.activeShopItems.Select(i => i.id));
		}

		[Fact]
		public void BuyingForCurrencySendsItsCommandAndShowsTheReward()
		{
			BootLoggedIn();
			var shop = Module<GameShop>();
			// The 10 Gems exactly match the offer's price, and the buy reply's changes then set
			// Gems to 0 and Coins to 500.
			Login("{'Gems@count': 10}", ", 'shopData': {'shopItems': [" + OfferCurrency + "]}");
			ShopItem bought = null;
			Action<ShopItem> onBought = i => bought = i;
			GameShop.shopItemPurchased += onBought;
			try
			{
				Answer("buyShopItem", "{'result': true, 'changes': {'Gems@count': 0, 'Coins@count': 500}, " + CoinsReward + "}");
				// Opens the shop, finds the row of its only item and presses the buy button under
				// Price.
				Press(Row(Open("Shop", "ShopFrame"), "Items", shop.shopItems.Single()), "Price/Buy");

				Assert.Equal("gold", Sent("buyShopItem").GetString("itemId"));
				AssertRewardShown("500 coins");
				// The purchase event receives the same ShopItem object that the shop holds.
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
				// Every product is reported as Succeed with a fixed receipt text, whatever the
				// product or payload.
				return new PurchaseResult { productId = productId, resultCode = PurchaseResultCode.Succeed, platformResult = "receipt" };
			}
		}

		private static void UsePayingStore()
		{
			var store = Purchases.instance;
			var storeObject = store.gameObject;
			// The current store component is destroyed at once and the paying one is added to the
			// same object; the wait below lasts until Purchases.instance refers to the new
			// component and it is initialized.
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
				// The answer is set before the unpaid purchase, so a releasePurchase sent by that
				// purchase would be recorded and caught by the WasSent check.
				Answer("releasePurchase", "{'result': true, 'changes': {'Gems@count': 50}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Gems', 'count': 50}]}}");
				// Buying starts only once the store is initialized and idle.
				RunUntil(() => Purchases.instance.isInited && !Purchases.instance.isBusy, "the store did not start");
				var offer = Row(Open("Shop", "ShopFrame"), "Items", shop.shopItems.Single());
				Press(offer, "Price/Buy");
				RunUntil(() => finished.Count == 1, "the purchase did not end");
				Assert.Equal(PurchaseResultCode.Failed, finished.Single().resultCode);
				// Running 0.3 seconds longer gives a late releasePurchase or reward time to appear
				// before the checks.
				EngineLoop.RunFor(0.3f);
				Assert.False(WasSent("releasePurchase"));
				Assert.Null(bought);
				Assert.Empty(purchases.iapRewards);

				// Only a store that takes the payment makes the purchase paid; the server then releases it.
				UsePayingStore();
				Press(offer, "Price/Buy");

				// The same button, with the paying store in place, now sends releasePurchase for
				// the product.
				Assert.Equal("gems.pack", Sent("releasePurchase").GetString("productId"));
				RunUntil(() => bought != null, "the released purchase was not reported");
				AssertRewardShown("50 gems");
				// The pending store reward is gone again once its reward has been shown.
				Assert.Empty(purchases.iapRewards);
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
				// Each refused reply still carries CoinsReward, so any grant would show up in the
				// counters or in the reward queue.
				Answer("buyShopItem", "{'result': false, " + CoinsReward + "}");
				Answer("claimDailyBonus", "{'result': false, " + CoinsReward + "}");
				Answer("releasePurchase", "{'result': false, " + CoinsReward + "}");
				// Calls the shop directly instead of going through the shop screen.
				shop.BuyShopItem(shop.shopItems.First(i => i.id == "gold"));
				CloseError("buyShopItem", "ShopBuyCommand");
				Module<DailyBonus>().ClaimDailyBonus(Item<DailyBonusInfo>("DailyBonusMain"));
				CloseError("claimDailyBonus", "DailyBonusClaimCommand");
				// The store purchase needs the paying store, because releasePurchase is only sent
				// for a paid purchase.
				UsePayingStore();
				shop.BuyShopItem(shop.shopItems.First(i => i.id == "gems"));
				CloseError("releasePurchase", "PurchaseReleaseCommand");
				// The extra 0.3 seconds gives any late grant time to happen before the counters
				// are checked.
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
		public void ServerRewardsAreLoadedOnLoginShownOneAfterTheOtherAndClaimed()
		{
			BootLoggedIn();
			var profileRewards = Module<ProfileRewards>();
			// Both answers are set before Login, because the rewards are loaded as part of the
			// login.
			Answer("loadServerRewards", "{'result': true, 'rewards': [{'id': 'r1', 'text': 'Gift', " + CoinsReward + "}, {'id': 'r2', 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Gems', 'count': 5}]}}]}");
			Answer("claimServerReward", "{'result': true}");
			Login("{}");

			// The first reward's text comes first; each reward is claimed once it was shown.
			Assert.Equal("Gift", ShownPopup("MessagePopup").GetComponent<GUIViewArguments>().arg1);
			Assert.Equal(new[] { "r1", "r2" }, profileRewards.currentServerRewards.Select(r => r.id));
			Press(ShownPopup("MessagePopup"), "Close");
			CloseReward("500 coins");
			Assert.Equal("r1", Sent("claimServerReward").GetString("rewardId"));
			AssertRewardShown("5 gems");
			RunUntil(() => profileRewards.currentServerRewards.Count == 0, "the rewards were not claimed");
			// Both claims were sent, in the order the rewards were shown: r1 first, then r2.
			Assert.Equal(new[] { "r1", "r2" }, _sent.Where(r => r.Item1 == "claimServerReward").Select(r => r.Item2.GetString("rewardId")));
		}
	
		/// <summary>
		/// Returns round-trip ISO 8601 UTC text offset from now by the given seconds; negative
		/// values lie in the past.
		/// </summary>
		private static string Time(double seconds) => DateTime.UtcNow.AddSeconds(seconds).ToString("O");

		[Fact]
		public void ACaseSlotIsUnlockedPaidAndClaimedAndItsAdsAreNeverShown()
		{
			BootLoggedIn();
			var cases = Module<GameCases>();
			var slot = Item<GameCaseSlotInfo>("CaseSlot1");
			Login("{'CaseSlot1@case': 'CaseWooden'}");
			var entry = cases.GetSlotEntry(slot);
			// With no unlock time gone, the slot's unlock price is the full 30.
			Assert.Equal(30, entry.unlockPrice.count);

			// Half of the free unlock time gone: half of the price left.
			Answer("startUnlockCaseSlot", "{'result': true, 'changes': {'CaseSlot1@unlocking': true, 'CaseSlot1@unlockStartedAt': '" + Time(-1800) + "'}}");
			var row = Row(Open("Cases", "CasesFrame"), "Slots", slot);
			Press(row, "Unlock");
			Assert.Equal("CaseSlot1", Sent("startUnlockCaseSlot").GetString("item"));
			RunUntil(() => entry.unlocking, "the slot did not start unlocking");
			// While this slot unlocks, no other slot unlock can start.
			Assert.False(cases.canStartUnlockSlot);
			Assert.Equal(15, entry.unlockPrice.count);

			// The started slot counts its time left down.
			var state = row.Find("State").GetComponent<UILabel>();
			RunUntil(() => state.text.StartsWith("00:29:"), "the slot does not show its time left");
			string shown = state.text;
			// The first text is stored and then the test waits for a different one, which shows
			// that the label keeps updating.
			RunUntil(() => state.text != shown, "the slot's time does not count down");

			// The ad that skips the timer is never shown, so its command is not sent.
			Press(row, "SkipAds");
			Answer("unlockCaseSlot", "{'result': true, 'changes': {'CaseSlot1@case': null, 'CaseSlot1@unlocking': false}, " + CoinsReward + "}");
			Press(row, "Pay");
			AssertRewardShown("500 coins");
			// The pay reply sets the slot's case to null, so the slot no longer has a case.
			Assert.False(entry.hasCase);
			Assert.False(WasSent("skipCaseTimerAds"));

			// A case's reward shows the case, then its items; each popup closes with its Close button.
			Answer("claimCaseSlot", "{'result': true, 'reward': {'gameCase': 'CaseWooden', 'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 500}]}}");
			Press(row, "Claim");
			Assert.Equal("CaseSlot1", Sent("claimCaseSlot").GetString("item"));
			// The case popup stays open under the items popup and is closed last, after the reward
			// queue has ended.
			var opened = ShownPopup("RewardCasePopup");
			Assert.Equal("Wooden case", opened.Find("Case").GetComponent<UILabel>().text);
			AssertRewardShown("500 coins");
			Press(opened, "Close");
			Assert.True(GUIPopups.instance.IsHided(Item<GUIPopupInfo>("RewardCasePopup")));
		}

		[Fact]
		public void TheDailyBonusIsClaimedOncePerCooldown()
		{
			BootLoggedIn();
			var bonus = Module<DailyBonus>();
			var info = Item<DailyBonusInfo>("DailyBonusMain");
			// lastUse lies 90000 seconds in the past, which is far enough back for the action to
			// be able to start, as the assertion below checks.
			Login("{'DailyBonusMain@slots': [{'item': 'Coins', 'count': 100}], 'DailyBonusMain@lastUse': '" + Time(-90000) + "'}");
			var entry = bonus.GetDailyBonusEntry(info);
			var action = Module<AppActions>().GetAction(Item<AppActionInfo>("DailyBonusAction"));
			Assert.True(action.canStart);
			Click(MainMenu().Find("DailyBonus").gameObject);
			var popup = ShownPopup("DailyBonusPopup");
			Assert.Equal(100, popup.Find("Slot").GetComponent<GUIItemViewDailyBonusSlotEntry>().rewardData.count);

			int claimed = 0;
			Action onClaimed = () => claimed++;
			DailyBonus.rewardClaimed += onClaimed;
			try
			{
				// The reply sets lastUse to now, which starts the cooldown that hasCooldown
				// reports, and moves the bonus on to slot index 1.
				Answer("claimDailyBonus", "{'result': true, 'changes': {'DailyBonusMain@lastUse': '" + Time(0) + "', 'DailyBonusMain@currentSlotIndex': 1}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 100}]}}");
				Press(popup, "Claim");
				Assert.Equal("DailyBonusMain", Sent("claimDailyBonus").GetString("item"));
				AssertRewardShown("100 coins");
				Assert.Equal(1, claimed);
				Assert.True(entry.hasCooldown);

				// The ads bonus is never shown, so its command is not sent; the closed popup ends the action.
				Press(popup, "Ads");
				Press(popup, "Close");
				RunUntil(() => !action.executing, "the action did not end");
				// After a claim and the closed popup, the cooldown keeps the action from starting
				// again.
				Assert.False(action.canStart);
				Assert.False(WasSent("dailyBonusAds"));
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
			// The command is created but handed to ShowAds instead of being sent, and the callback
			// records its result flag once it ends.
			var command = GameServer.instance.CreateCommand(ads.commandInfo);
			bool? result = null;
			command.callback = () => result = command.GetResultFlag();
			Module<GameAds>().ShowAds(ads, command);
			RunUntil(() => result != null, "the ads command did not end");
			Assert.False(result.Value);
			// The failure is marked by GameAds.AdsNotShownError in the result's error field.
			Assert.Equal(GameAds.AdsNotShownError, command.result.GetString("error"));
			Assert.False(WasSent("dailyBonusAds"));
		}

		[Fact]
		public void AQuestIsClaimedSkippedAndStartsItsSocialLoginFromTheQuestsScreen()
		{
			BootLoggedIn();
			var quests = Module<ProfileQuests>();
			// The rides quest has three steps, none of them done, and can be skipped; the same
			// text is reused as the quest list left after the claim.
			const string rides = "{'id': 'q2', 'questType': 'QuestTypeRides', 'totalSteps': 3, 'canSkip': true}";
			Login("{'quests': [{'id': 'q1', 'questType': 'QuestTypeSocialLogin', 'totalSteps': 1, 'currentSteps': 1, 'reward': 'CaseWooden'}, " + rides + "]}");
			var frame = Open("Quests", "QuestsFrame");
			var list = frame.Find("Quests").GetComponent<GUIList>();
			var row = Row(frame, "Quests", quests.quests.First());
			// The rides quest's Action button is hidden.
			Assert.False(Row(frame, "Quests", quests.quests.Last()).Find("Action").gameObject.activeSelf);

			// A social login quest's action logs in to the testing platform.
			var social = Vellatix.Social.SocialPlatforms.GetSocial(Item<GameSocialPlatformInfo>("TestingSocial"));
			Press(row, "Action");
			RunUntil(() => social.isLoggedIn, "the quest's action did not log in");

			// A claimed or skipped quest leaves the shown list.
			Answer("claimQuestReward", "{'result': true, 'changes': {'quests': [" + rides + "]}, " + CoinsReward + "}");
			Press(row, "Claim");
			Assert.Equal("q1", Sent("claimQuestReward").GetString("questId"));
			AssertRewardShown("500 coins");
			Assert.Equal(new[] { "q2" }, list.currentElements.Cast<ProfileQuestData>().Select(q => q.id));

			Answer("skipQuest", "{'result': true, 'changes': {'quests': []}}");
			// After the claim, Single finds q2 as the only remaining quest.
			Press(Row(frame, "Quests", quests.quests.Single()), "Skip");
			Assert.Equal("q2", Sent("skipQuest").GetString("questId"));
			RunUntil(() => list.elementCount == 0, "the skipped quest stayed");
		}

		[Fact]
		public void TheMainQuestRewardIsClaimed()
		{
			BootLoggedIn();
			var mainQuest = Module<MainQuest>();
			Login("{'currentMainQuestIndex': 0}");
			Assert.Equal(Item<MainQuestInfo>("MainQuestBronze"), mainQuest.currentQuestInfo);

			// Index 1 lies past the only main quest used here, so every main quest counts as
			// completed and the claim block hides.
			Answer("claimMainQuestReward", "{'result': true, 'changes': {'currentMainQuestIndex': 1}, " + CoinsReward + "}");
			var block = Open("Quests", "QuestsFrame").Find("MainQuest");
			Press(block, "Claim");
			Assert.Equal("MainQuestBronze", Sent("claimMainQuestReward").GetString("item"));
			AssertRewardShown("500 coins");
			Assert.True(mainQuest.allQuestCompleted);
			Assert.False(block.gameObject.activeSelf);
		}

		[Fact]
		public void SeasonResultsAreShownAfterTheLoginAndClaimed()
		{
			BootLoggedIn();
			var seasons = Module<RankedSeasons>();
			Answer("claimSeasonReward", "{'result': true, 'changes': {'seasonResults': []}, 'reward': {'rewardItems': [{'rewardItemType': 'Currency', 'item': 'Coins', 'count': 200}]}}");
			// Season 2 is open, with closedAt one hour ahead and finishedAt two hours ahead, so it
			// is active; the result from season 1 is still waiting to be claimed.
			Login("{'seasonResults': [{'id': 's1', 'seasonNumber': 1, 'rating': 120, 'rewards': [{'item': 'Coins', 'count': 200}]}]}",
				", 'seasonData': {'number': 2, 'closedAt': '" + Time(3600) + "', 'finishedAt': '" + Time(7200) + "', 'divisions': [{'name': 'DivisionBronze', 'league': 'LeagueBronze', 'rating': 100}]}");
			Assert.True(seasons.hasSeasonData);
			Assert.True(seasons.currentSeasonData.seasonIsActive);

			var popup = ShownPopup("SeasonResultPopup");
			Assert.Equal(200, popup.Find("Result").GetComponent<GUIItemViewSeasonResultData>().data.rewards.Single().count);
			Press(popup, "Claim");
			Assert.Equal("s1", Sent("claimSeasonReward").GetString("resultId"));
			AssertRewardShown("200 coins");
			// The reply empties seasonResults, so no result is left.
			Assert.False(seasons.hasSeasonResult);

			// A claimed result is not shown again once its popup is closed.
			var action = Module<AppActions>().GetAction(Item<AppActionInfo>("SeasonRewardsAction"));
			Press(popup, "Close");
			// The action stops executing once the popup closes without showing the claimed result
			// again.
			RunUntil(() => !action.executing, "the season results were shown again");
		}

		[Fact]
		public void TheLeaderboardScreenLoadsItsPlayers()
		{
			BootLoggedIn();
			Login("{}");
			// Player 'me' matches the id that Login puts in the reply, so it becomes the local
			// player at index 1.
			Answer("getLeaderboardPlayers", "{'result': true, 'players': [{'id': 'p1', 'name': 'Ann', 'score': 900, 'index': 0}, {'id': 'me', 'name': 'Me', 'score': 500, 'index': 1}]}");
			var players = Open("Leaderboard", "LeaderboardFrame").Find("Global/Players").GetComponent<GUIList>();
			RunUntil(() => players.elementCount == 2, "no players shown");
			// The global board is requested without the country filter.
			Assert.False(Sent("getLeaderboardPlayers").GetBool("useCountry"));
			Assert.Equal(new[] { 900, 500 }, players.currentElements.Cast<GameLeaderboardPlayer>().Select(p => p.points));
			// Each row reads position counted from 1, then the name, then the score.
			Assert.Equal("1. Ann 900", players.currentListItems[0].GetComponent<UILabel>().text);
			var data = GameLeaderboards.instance.GetLeaderboard(Item<GameLeaderboardInfo>("LeaderboardGlobal")).leaderboardData;
			Assert.Equal(500, data.localPlayer.points);
			Assert.Equal(1, data.localPlayerPosition);
		}

		[Fact]
		public void CountersBalanceLockersAndNoticesFollowTheProfile()
		{
			BootLoggedIn();
			var lockers = Module<ProfileLockers>();
			var lockedByWins = Item<GameLockerInfo>("WinsLock");
			// WinsCounter at 4 keeps WinsLock locked; the ride finish raises it to 5, which
			// unlocks it.
			Login("{'Coins@count': 250, 'WinsCounter@count': 4}");
			Assert.Equal(250, Item<GameCurrencyInfo>("Coins").GetCount());
			Assert.True(lockers.IsItemLocked(lockedByWins));
			// One Gem converts to 100 Coins, compared to three decimal places.
			Assert.Equal(100f, GameBalance.Convert(1, Item<GameCurrencyInfo>("Gems"), Item<GameCurrencyInfo>("Coins")), 3);
			Assert.Equal(0, Module<GameNotices>().GetGameNotice(Item<GameNoticeInfo>("CasesNotice")).GetNoticesCount());

			// A race's finish reply reaches the profile; the lock it opens is shown back in the main menu.
			Answer("finishRide", "{'result': true, 'changes': {'Coins@count': 300, 'WinsCounter@count': 5}}");
			// The ride finish command is run directly, with no race played.
			Run(GameServer.instance.CreateCommand(Item<GameServerCommandInfo>("RideFinishCommand")));
			Assert.Equal(300, Item<GameCurrencyInfo>("Coins").GetCount());
			Assert.True(lockers.IsItemUnlocked(lockedByWins));
			ReturnToMenu();
			var popup = ShownPopup("UnlockPopup");
			Assert.Same(lockedByWins, popup.Find("Item").GetComponent<GUIItemViewLockable>().dbItem);

			// An unlock is queued once: the next login finds nothing new.
			Press(popup, "Close");
			// The second login repeats the counts from the finish reply, so nothing changes and no
			// new unlock is queued.
			Login("{'Coins@count': 300, 'WinsCounter@count': 5}");
			Assert.False(Module<UnlocksQueue>().hasUnlocks);
			Assert.False(GUIPopups.instance.IsShowed(Item<GUIPopupInfo>("UnlockPopup")));
		}

		// Back in the main menu after a race: the main scene loads again.
		private static void ReturnToMenu()
		{
			var scenes = Scenes.instance;
			scenes.LoadScene(scenes.mainScene);
			// Waits until the main scene has finished loading, since the menu popups checked
			// afterwards are shown in it.
			RunUntil(() => !scenes.sceneLoading, "the main menu did not load");
		}

		[Fact]
		public void TutorialLevelsAndActionsProgress()
		{
			// The shop hint's count is read back from device settings below, so those settings
			// start empty.
			PlayerPrefs.DeleteAll();
			BootLoggedIn();
			var tutorial = Module<Tutorial>();
			Login("{}");
			Assert.Equal(Item<TutorialLevelInfo>("TutorialFirstRide"), tutorial.currentTutorialLevel);
			Assert.True(Item<TutorialLevelInfo>("TutorialSecondRide").IsLocked());

			Login("{'TutorialFirstRide@isCompleted': true}");
			// Once the first ride is completed, the tutorial moves on to the second ride.
			Assert.Equal(Item<TutorialLevelInfo>("TutorialSecondRide"), tutorial.currentTutorialLevel);

			// Back in the menu the shop hint shows the shop button; its click uses the hint, kept on the device.
			var hint = tutorial.GetActionEntry(Item<TutorialActionInfo>("TutorialShopHint"));
			Assert.True(hint.canUse);
			ReturnToMenu();
			var elements = ShownPopup("TutorialElementsPopup");
			RunUntil(() => elements.Find("Elements/Shop") != null, "the shop button is not shown as the hint");
			Click(elements.Find("Elements/Shop").gameObject);
			ShownFrame("ShopFrame");
			Assert.False(GUIPopups.instance.IsShowed(Item<GUIPopupInfo>("TutorialElementsPopup")));
			Assert.False(hint.canUse);
			// The stored count only needs to have risen at least once.
			Assert.True(Item<TutorialActionInfo>("TutorialShopHint").settings.GetInt32("count") >= 1);

			// The tutorial button starts the race of the current tutorial level; a start the server refuses ends
			// the button's action, so the next tap asks again.
			var started = new ConcurrentQueue<string>();
			// Records the level item of every startRide request the server receives.
			server.requestReceived += (route, body) => { if (route == "startRide") started.Enqueue(body.GetString("item")); };
			var action = Module<AppActions>().GetAction(Item<AppActionInfo>("TutorialRideAction"));
			Answer("startRide", "{'result': false}");
			Click(MainMenu().Find("Tutorial").gameObject);
			RunUntil(() => started.Count == 1 && !action.executing, "the refused start did not end the tutorial action");
			// Removes the refusing answer so that the second start is not refused.
			server.SetAnswer("startRide", null);
			Click(MainMenu().Find("Tutorial").gameObject);
			RunUntil(() => started.Count == 2, "the tutorial race did not start");
			// Both requests name the second ride, because the first ride was completed at the
			// earlier login.
			Assert.Equal(new[] { "TutorialSecondRide", "TutorialSecondRide" }, started);
		}

		[Fact]
		public void RateUsAsksWhenItsConditionsHold()
		{
			PlayerPrefs.DeleteAll();
			BootLoggedIn();
			var rateUs = Module<RateUs>();
			var ask = Module<AppActions>().GetAction(Item<AppActionInfo>("RateUsAction"));
			var platform = Module<CurrentPlatformHelper>();
			var url = platform.rateUsUrl;
			platform.rateUsUrl = string.Empty;
			// An empty rateUsUrl on its own is enough to stop the action from starting.
			Assert.False(ask.canStart);

			// A platform with a store page, the first session and no win streak needed: back in the menu the player is asked once.
			platform.rateUsUrl = url;
			Assert.True(ask.canStart);
			ReturnToMenu();
			var popup = ShownPopup("RateUsPopup");
			// The Rate button's captured output has to contain the OpenURL line with the store
			// page url.
			Assert.Contains("Application.OpenURL: " + url, Captured(() => Press(popup, "Rate")));
			RunUntil(() => rateUs.questionCount == 1, "the player was not asked");
			Assert.False(ask.canStart);
			// After the question, the module's completed setting is true and the action cannot
			// start again.
			Assert.True(Item<AppModuleInfo>("RateUs").settings.GetBool("completed", false));

			// A login answer that finds this version obsolete shows the new-version popup; its button opens the update page.
			Login("{}", ", 'isObsoleteVersion': true");
			popup = ShownPopup("NewVersionPopup");
			Assert.Contains("Application.OpenURL: " + platform.appUpdateUrl, Captured(() => Press(popup, "Update")));
		}
	}
}
