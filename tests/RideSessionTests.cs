/*
 * RideSessionTestBase boots online with a request hook that copies each request into sent under
 * its command name. It starts races the way players do and steps the engine until the ride is
 * ready, and derived tests read requests back with Sent and set replies with Answer.
 * RideSessionTests follow a race from matchmaking and loading through the start, deaths, finishes,
 * the finish popup, network rooms and the pause screen. RideSessionRuleTests cover refused starts
 * and room players missing from the network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// A race on the stand-in server and the Photon stand-in: the level "RideLevel" started through
	// ServerMatchmaking.StartRide as its level module's Play starts it, the server answering the start-ride
	// command and pushing its room (the logged-in player and one bot on the "RideTrack" scene), the ride prefab of
	// src/Resources/DB/Ride with its modules and the units of DB/RideUnit.
	public abstract class RideSessionTestBase : AppTestBase
	{
		/// <summary>
		/// Every access, in the hook and in Sent, takes a lock on the list itself.
		/// </summary>
		protected readonly List<JsonObject> sent = new List<JsonObject>();

		protected RideSessionTestBase()
		{
			// xUnit builds a new instance for each test, so Photon is disconnected and the cached
			// suits are cleared before every test.
			PhotonNetwork.Disconnect();
			// The suit list is cached over the DB items of an earlier boot.
			typeof(RiderInfoUtils).GetField("_suits", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		protected static string myId
		{
			get { return AppModules.GetInstance<ServerProfile>().serverId; }
		}

		protected void Answer(string command, string answer)
		{
			// The reply for command is built from answer by Json on each request.
			server.SetAnswer(command, request => Json(answer));
		}

		protected JsonObject Sent(string command)
		{
			// Returns the latest request sent for the command, or null if none was sent.
			lock (sent)
				return sent.LastOrDefault(r => (string)r["route"] == command);
		}

		// Boots online with the server's new profile; the requests are kept in "sent" (the command name as "route").
		protected void BootRide()
		{
			BootOnline(s => s.requestReceived += (command, request) =>
			{
				request["route"] = command;
				lock (sent)
					sent.Add(request);
			});
		}

		// Boots online (unless booted) and starts the level as its module's Play starts it (the ranked "RideLevel" when none
		// is given, by its Play button in the main menu's level list),
		// the server pushing its room (and another user copied from the local one when asked); returns when the race is
		// ready. everyFrame runs in each frame until then.
		protected BaseRideNetwork StartRace(string otherUser = null, IPlayableInfo level = null, Action everyFrame = null)
		{
			if (server == null)
				BootRide();
			// The room reply is edited before it goes out: when otherUser is given, a second user
			// is appended, copying the first user's bike and rider data.
			server.SetAnswer("onStartRide", room =>
			{
				var users = (List<object>)room["users"];
				var me = (JsonObject)users[0];
				if (otherUser != null)
					users.Add(new JsonObject { ["id"] = otherUser, ["name"] = otherUser, ["bikeData"] = me["bikeData"], ["riderData"] = me["riderData"] });
				return room;
			});
			if (level == null)
			{
				var levels = MainMenu().Find("Levels").GetComponent<GUIList>();
				RunUntil(() => levels.currentListItems.Any(), "the main menu lists the levels");
				// After the list fills, clicking Play on RideLevel's row starts the ranked level
				// as a player would.
				Click(levels.currentListItems.Single(i => i.item == DB.GetItem<GlobalRankedLevelInfo>("RideLevel")).transform.Find("Play").gameObject);
			}
			else
				level.GetModule().Play(level);
			// Ready means a ride exists, reports isRideReady and matchmaking holds no request any
			// more; everyFrame runs before each check.
			RunUntil(() => { everyFrame?.Invoke(); return Ride.instance != null && Ride.instance.isRideReady && !AppModules.GetInstance<ServerMatchmaking>().hasRequest; }, "the race is ready");
			return (BaseRideNetwork)Ride.instance;
		}

		// A child of the shown ride screen (DB/Ride/RideFrame) or of a shown popup.
		protected static GameObject FrameChild(string path)
		{
			Assert.Same(DB.GetItem<GUIFrameInfo>("RideFrame"), GUIFrames.instance.GetCurrentFrameInfo());
			return GUIFrames.instance.GetCurrentFrame().transform.Find(path).gameObject;
		}

		protected static GameObject PopupChild(GUIPopupInfo popup, string path)
		{
			return GUIPopups.instance.GetComponent(popup).transform.Find(path).gameObject;
		}

		protected static void RunUntilStarted(Ride ride)
		{
			// Also waits out the countdown, since isRideStarted is already true while
			// timeBeforeStart is still above zero.
			RunUntil(() => ride.isRideStarted && ride.timeBeforeStart <= 0, "the race starts");
		}
	}

	public class RideSessionTests : RideSessionTestBase
	{
		[Fact]
		public void StartRideShowsTheRoomsPlayersOnTheLoadingScreenAndLoadsTheRaceScene()
		{
			BootRide();
			var loading = AppModules.GetInstance<RideLoading>();
			IPlayableInfo level = DB.GetItem<GlobalRankedLevelInfo>("RideLevel");
			level.GetModule().Play(level);

			// While the race scene loads, the loading screen shows the local player and the room's bot on their bikes.
			RunUntil(() => loading.players.Count(p => p.unitLoading.unit.rider != null) == 2, "the loading screen shows the room");
			// Only slots with player data count: the two shown come in room order, the local id
			// and then bot1, each with a bike model and its profile animation index set on the
			// animator.
			var shown = loading.players.Where(p => p.unitLoading.hasPlayerData).ToArray();
			Assert.Equal(new[] { myId, "bot1" }, shown.Select(p => p.unitLoading.playerData.id));
			Assert.All(shown, p => Assert.NotNull(p.unitLoading.unit.bike.GetComponentInChildren<BikePartModel>()));
			Assert.All(shown, p => Assert.Equal(p.unitLoading.playerData.profileAnimationInfo.animationIndex, p.unitLoading.unit.rider.GetComponent<Animator>().GetInteger("ProfileAnimationIndex")));

			RunUntil(() => Ride.instance != null && Ride.instance.isRideReady && !AppModules.GetInstance<ServerMatchmaking>().hasRequest, "the race is ready");
			var ride = (BaseRideNetwork)Ride.instance;
			// Once the race is ready, the loading slots drop their player data.
			RunUntil(() => loading.players.All(p => !p.unitLoading.hasPlayerData), "the loading screen is cleared");
			Assert.Equal("RideLevel", Sent("startRide").GetString("item"));
			Assert.Equal("RideTrack", SceneManager.GetActiveScene().name);
			Assert.Same(level, ride.levelInfo);
			Assert.Equal(new[] { myId, "bot1" }, ride.players.Select(p => p.playerId));
			Assert.Same(ride.players[0], ride.localPlayer);
			Assert.True(ride.players[1].IsBot());
			Assert.True(ride.wasConnected);
			Assert.All(ride.players, p => Assert.NotNull(p.unit.bike));
		}

		[Fact]
		public void ReadyAndStartEventsStartTheRideAndFinishesAreOrdered()
		{
			var ride = StartRace();
			var me = (RideNetworkPlayerSlot)ride.localPlayer;
			var bot = ride.players[1];

			Assert.True(me.stateData.ready);
			Assert.True(ride.isRideStarted);
			RunUntilStarted(ride);
			var finished = 0;
			Action onFinish = () => finished++;
			Ride.rideFinish += onFinish;
			try
			{
				// Finish returns true once per player and false for a repeat, and the handler
				// counts a single rideFinish across both finishes.
				Assert.True(ride.Finish(bot));
				var botAt = ride.timer;
				// Waiting 0.2 seconds of ride time between the finishes orders them: the bot first
				// at position 1, the local player at 2.
				RunUntil(() => ride.timer > botAt + 0.2, "time passes");
				Assert.True(ride.Finish(me));
				Assert.False(ride.Finish(me));
			}
			finally
			{
				Ride.rideFinish -= onFinish;
			}

			Assert.Equal(1, finished);
			Assert.True(ride.isRideFinished);
			Assert.Equal(new[] { bot, me }, ride.playersByPosition.ToArray());
			Assert.Equal(new[] { 1, 2 }, ride.playersByPosition.Select(p => p.stateData.rideResultPosition));
			// The bot, after the local player in the room's order, finished first.
			Assert.False(ride.isLocalPlayerWin);
		}

		[Fact]
		public void ATracksDeathTriggerKillsThePlayerWhoRespawnsAfterTheCooldown()
		{
			var ride = StartRace();
			var me = ride.localPlayer;
			var triggers = Object.FindObjectsOfType<DeathTrigger>();
			// There are as many DeathTriggers as generated track items.
			Assert.Equal(ride.track.generatedItems.Count(), triggers.Length);
			var trigger = triggers.First(t => t.GetComponentInParent<TrackItemCustom>().transform.name == "Jump");
			Assert.True(trigger.GetComponent<Collider>().isTrigger);

			var diedAt = ride.timer;
			// SendMessage calls the trigger's OnTriggerEnter with the rear wheel's collider, as if
			// the bike had hit it.
			trigger.SendMessage("OnTriggerEnter", me.unit.bike.transform.Find("RearWheel").GetComponent<Collider>());

			Assert.True(me.stateData.dead);
			Assert.NotNull(me.unit.riderRagdoll);
			// A dead player cannot die again: PlayerDie returns false.
			Assert.False(ride.PlayerDie(me));
			// The wait is the player's own respawn cooldown when it is set, otherwise the ride's
			// respawnTime, and 0.05 allows for frame steps.
			var cooldown = me.stateData.respawnCooldown > 0 ? me.stateData.respawnCooldown : ride.respawnTime;
			RunUntil(() => !me.stateData.dead, "the player respawns");
			Assert.True(ride.timer - diedAt >= cooldown - 0.05);
			Assert.NotNull(me.unit.rider);
			// Respawned at the start item's spawn point.
			var spawn = Object.FindObjectOfType<TrackStart>().playersSpawnPoint;
			Assert.NotNull(spawn.GetComponent<RideSpawnPoint>());
			Assert.Equal(spawn.position.z, me.unit.bike.transform.position.z, 3);
		}

		[Fact]
		public void TheFinishPointShowsTheRewardsAndTheWinnerAndContinueGoesBackToTheMenu()
		{
			BootRide();
			// The tutorial levels done, as the server's sync of a finish would give them.
			var profile = AppModules.GetInstance<ServerProfile>();
			profile.SyncChanges(new Hash { ["TutorialFirstRide@isCompleted"] = true, ["TutorialSecondRide@isCompleted"] = true }, null);
			profile.ReloadProfile();
			var ride = StartRace();
			RunUntilStarted(ride);
			// The finishRide answer is set before the finish so that the popup can show a
			// ratingDelta of 7.
			Answer("finishRide", "{'result': true, 'ratingDelta': 7}");
			var popup = DB.GetItem<GUIPopupInfo>("RideFinishPopup");
			RunUntil(() => ride.rideTime > 0.5f, "the race runs");

			var finishPoint = Object.FindObjectOfType<RideFinishPoint>();
			Assert.True(finishPoint.GetComponent<Collider>().isTrigger);
			// Touching the finish point with the front wheel finishes the local player, who is
			// then first at position 1 and shown as the winner.
			finishPoint.SendMessage("OnTriggerEnter", ride.localPlayer.unit.bike.transform.Find("FrontWheel").GetComponent<Collider>());

			RunUntil(() => GUIGame.IsPopupShowed(popup), "the finish popup is shown");
			var finish = Sent("finishRide");
			Assert.Equal("RideLevel", finish.GetString("item"));
			Assert.Equal(1, finish.GetInt32("position"));
			Assert.True(finish.GetSingle("time") > 0.5f);
			var view = GUIPopups.instance.GetComponent(popup).GetComponent<GUIViewRideFinish>();
			Assert.True(view.hasRewards);
			Assert.Equal(7, view.ratingDelta);
			Assert.True(PopupChild(popup, "Won").activeSelf);

			Click(PopupChild(popup, "Continue/Button"));
			// Continue loads MainMenu, and the wait also requires the scene load to be over, after
			// which no ride instance remains.
			RunUntil(() => Scenes.instance.currentScene.name == "MainMenu" && !Scenes.instance.sceneLoading, "back in the menu");
			Assert.False(GUIGame.IsPopupShowed(popup));
			Assert.True(Ride.instance == null);
		}

		[Fact]
		public void ATutorialRidesFinishSendsItsResultAndShowsTheFinish()
		{
			// A tutorial level goes through the same StartRace path by its module's Play, and its
			// finish is sent under its own item name.
			var level = DB.GetItem<TutorialLevelInfo>("TutorialFirstRide");
			var ride = StartRace(level: level);
			RunUntilStarted(ride);
			var popup = DB.GetItem<GUIPopupInfo>("RideFinishPopup");

			ride.Finish(ride.localPlayer);

			RunUntil(() => GUIGame.IsPopupShowed(popup), "the finish popup is shown");
			Assert.Same(level, ride.levelInfo);
			Assert.Equal("TutorialFirstRide", Sent("finishRide").GetString("item"));
		}

		[Fact]
		public void TheNetworkFindsTheBestRegionAndJoinsARoomAsMaster()
		{
			BootRide();
			var helper = GameNetworkHelper.instance;
			var network = GameNetworkHelper.gameNetwork;

			RunUntil(() => GameNetworkHelper.networkRegions.HasBestRegion(), "the best region is checked");
			Assert.Equal("eu", GameNetworkHelper.networkRegions.GetBestRegion());
			Assert.Equal("eu", GameNetworkHelper.networkRegions.GetRegionPings().OrderBy(p => p.Value).First().Key);
			Assert.False(network.IsNetworkConnected());

			// ConnectToRoom with a room name and a size of 2 joins the room as its master and only
			// player, named by the server id.
			helper.ConnectToRoom("room1", 2);
			RunUntil(() => network.IsInRoom() && !GameNetworkHelper.networkConnector.IsConnecting(), "the room is joined");
			Assert.True(network.IsRoomMaster());
			Assert.Equal(myId, network.GetRoomPlayers().Single().userName);
			Assert.Equal("room1", PhotonNetwork.room.Name);
			Assert.Equal(2, PhotonNetwork.room.MaxPlayers);

			helper.CheckDisconnection();
			RunUntil(() => !network.IsNetworkConnected() && !GameNetworkHelper.networkConnector.IsDisconnecting(), "disconnected");
		}

		[Fact]
		public void TheRideScreenPausesResumesAndLeavesAndTheStartBlockerOpensAtTheStart()
		{
			var ride = StartRace();
			var blocker = Object.FindObjectOfType<StartBlockerMechanism>();
			Assert.Equal("Start", blocker.GetComponentInParent<TrackItemCustom>().transform.name);
			try
			{
				Assert.Equal(Quaternion.identity, blocker.transform.localRotation);
				RunUntilStarted(ride);
				// After the start the blocker turns to -90 degrees on x, within one degree.
				RunUntil(() => Quaternion.Angle(blocker.transform.localRotation, Quaternion.Euler(-90f, 0f, 0f)) < 1f, "the blocker opens");

				// Pause sets timeScale to 0 and Resume sets it back to 1; the finally block
				// restores 1 so that a failing assertion cannot leave time stopped.
				Click(FrameChild("Pause"));
				Assert.Equal(0f, Time.timeScale);
				Click(FrameChild("Resume"));
				Assert.Equal(1f, Time.timeScale);

				// With a tutorial level left, leaving the race goes on to that level.
				Click(FrameChild("Exit"));
				Assert.True(ride.isRideQuited);
				// After leaving, the target of the matchmaking request is a tutorial level.
				Assert.IsType<TutorialLevelInfo>(AppModules.GetInstance<ServerMatchmaking>().request.target);
			}
			finally
			{
				Time.timeScale = 1f;
			}
		}
	}

	// Rules the session rests on: matchmaking failures, players missing from the network room, bot difficulty.
	public class RideSessionRuleTests : RideSessionTestBase
	{
		[Fact]
		public void StartRideFailsWhenTheServerRefusesOrSendsNoRoom()
		{
			BootRide();
			var matchmaking = AppModules.GetInstance<ServerMatchmaking>();
			var level = DB.GetItem<GlobalRankedLevelInfo>("RideLevel");
			var results = new List<bool>();
			var failed = 0;
			Action onFailed = () => failed++;
			ServerMatchmaking.startRideFailed += onFailed;
			try
			{
				// A refused start reports false once, and a second StartRide made while the first
				// is pending returns false and adds no result.
				Answer("startRide", "{'result': false}");
				Assert.True(matchmaking.StartRide(level, results.Add));
				Assert.False(matchmaking.StartRide(level, results.Add));
				RunUntil(() => results.Count == 1, "the refused start ends");

				// An accepted start whose roomDataAt is a second away, with no room pushed, also
				// ends in failure, so both results are false and startRideFailed fires twice.
				Answer("startRide", "{'result': true, 'roomDataAt': '" + DateTime.UtcNow.AddSeconds(1).ToString("O") + "'}");
				matchmaking.StartRide(level, results.Add);
				RunUntil(() => results.Count == 2, "the wait for the room ends");
			}
			finally
			{
				ServerMatchmaking.startRideFailed -= onFailed;
			}

			Assert.Equal(new[] { false, false }, results);
			Assert.Equal(2, failed);
			Assert.False(matchmaking.hasRequest);
			// The failures leave the app in the MainMenu scene with no request pending.
			Assert.Equal("MainMenu", Scenes.instance.currentScene.name);
		}

		[Fact]
		public void ARoomPlayerMissingFromTheNetworkDoesNotBlockTheStartAndBotsGetTheRoomsDifficulty()
		{
			var ride = StartRace(otherUser: "other1");
			var other = ride.FindPlayer("other1");
			var bot = ride.FindPlayer("bot1");

			// The copied user has no network peer: it is another player and not connected, yet it
			// is marked ready and isLocal like the bot, so the start goes on.
			Assert.True(other.IsOtherPlayer());
			Assert.False(other.connected);
			Assert.True(other.stateData.ready);
			Assert.True(other.isLocal);
			Assert.True(bot.isLocal);
			// The bot takes the room's difficulty, 0.5 here, while the other player gets 0.
			Assert.Equal(0.5f, ride.GetBotDifficult(bot));
			Assert.Equal(0f, ride.GetBotDifficult(other));
			RunUntilStarted(ride);
		}
	}
}
