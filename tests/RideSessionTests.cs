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

namespace Vellatix.Tests
{
	// A race on the stand-in server and the Photon stand-in: the level "RideLevel" started through
	// ServerMatchmaking.StartRide as its level module's Play starts it, the server answering the start-ride
	// command and pushing its room (the logged-in player and one bot on the "RideTrack" scene), the ride prefab of
	// src/Resources/DB/Ride with its modules and the units of DB/RideUnit.
	public abstract class RideSessionTestBase : AppTestBase
	{
		protected readonly List<JsonObject> sent = new List<JsonObject>();

		protected RideSessionTestBase()
		{
			PhotonNetwork.Disconnect();
			// The suit list is cached over the DB items of an earlier boot.
			typeof(RiderInfoUtils).GetField("_suits", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		protected static string myId
		{
			get { return AppModules.GetInstance<ServerProfile>().serverId; }
		}

		protected static JsonObject Json(string text)
		{
			var result = new JsonObject();
			foreach (var pair in Hash.FromString(text.Replace('\'', '"')))
				result[pair.Key] = pair.Value;
			return result;
		}

		protected void Answer(string command, string answer)
		{
			server.SetAnswer(command, request => Json(answer));
		}

		protected JsonObject Sent(string command)
		{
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

		// Boots online and starts the level through ServerMatchmaking, the server pushing its room (with another
		// user copied from the local one when asked); returns when the race is ready.
		protected BaseRideNetwork StartRace(Action<bool> callback = null, string otherUser = null)
		{
			BootRide();
			if (otherUser != null)
				server.SetAnswer("onStartRide", room =>
				{
					var users = (List<object>)room["users"];
					var me = (JsonObject)users[0];
					users.Add(new JsonObject { ["id"] = otherUser, ["name"] = otherUser, ["bikeData"] = me["bikeData"], ["riderData"] = me["riderData"] });
					return room;
				});
			var level = DB.GetItem<GlobalRankedLevelInfo>("RideLevel");
			Assert.True(AppModules.GetInstance<ServerMatchmaking>().StartRide(level, callback ?? (r => { })));
			RunUntil(() => Ride.instance != null && Ride.instance.isRideReady && !AppModules.GetInstance<ServerMatchmaking>().hasRequest, "the race is ready");
			return (BaseRideNetwork)Ride.instance;
		}

		protected static void RunUntilStarted(Ride ride)
		{
			RunUntil(() => ride.isRideStarted && ride.timeBeforeStart <= 0, "the race starts");
		}
	}

	// E1, E2, E3, E13, E19, E20.
	public class RideSessionTests : RideSessionTestBase
	{
		[Fact]
		public void StartRideLoadsTheRaceSceneWithTheRoomsPlayers()
		{
			bool? started = null;
			var ride = StartRace(r => started = r);

			Assert.True(started);
			Assert.Equal("RideLevel", Sent("startRide").GetString("item"));
			Assert.Equal("RideTrack", SceneManager.GetActiveScene().name);
			Assert.Same(DB.GetItem<GlobalRankedLevelInfo>("RideLevel"), ride.levelInfo);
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
				Assert.True(ride.Finish(bot));
				var botAt = ride.timer;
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
		}

		[Fact]
		public void ADeathTriggerKillsThePlayerWhoRespawnsAfterTheCooldown()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var me = ride.localPlayer;
			var trigger = new GameObject("Death").AddComponent<DeathTrigger>();
			var collider = me.unit.bike.GetComponentInChildren<Collider>();

			var diedAt = ride.timer;
			trigger.SendMessage("OnTriggerEnter", collider);

			Assert.True(me.stateData.dead);
			Assert.NotNull(me.unit.riderRagdoll);
			Assert.False(ride.PlayerDie(me));
			var cooldown = me.stateData.respawnCooldown > 0 ? me.stateData.respawnCooldown : ride.respawnTime;
			RunUntil(() => !me.stateData.dead, "the player respawns");
			Assert.True(ride.timer - diedAt >= cooldown - 0.05);
			Assert.NotNull(me.unit.rider);
		}

		[Fact]
		public void FinishingSendsTheFinishCommandAndShowsTheRewards()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			Answer("finishRide", "{'result': true, 'ratingDelta': 7}");
			var popup = DB.GetItem<GUIPopupInfo>("RideFinishPopup");
			RunUntil(() => ride.rideTime > 0.5f, "the race runs");

			ride.Finish(ride.localPlayer);

			RunUntil(() => GUIGame.IsPopupShowed(popup), "the finish popup is shown");
			var finish = Sent("finishRide");
			Assert.Equal("RideLevel", finish.GetString("item"));
			Assert.Equal(1, finish.GetInt32("position"));
			Assert.True(finish.GetSingle("time") > 0.5f);
			var view = GUIPopups.instance.GetComponent(popup).GetComponent<GUIViewRideFinish>();
			Assert.True(view.hasRewards);
			Assert.Equal(7, view.ratingDelta);
			Assert.True(view.localPlayerWon);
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
		public void RideActionsPauseAndExitAndTheStartBlockerOpensAtTheStart()
		{
			var ride = StartRace();
			var blocker = new GameObject("Blocker");
			blocker.AddComponent<Rigidbody>();
			var mechanism = blocker.AddComponent<StartBlockerMechanism>();
			var actions = AppModules.GetInstance<AppActions>();
			try
			{
				RunUntilStarted(ride);
				RunUntil(() => Quaternion.Angle(mechanism.transform.localRotation, Quaternion.Euler(-90f, 0f, 0f)) < 1f, "the blocker opens");

				actions.StartAction(DB.GetItem<AppActionInfo>("RidePauseAction"), true, null);
				Assert.Equal(0f, Time.timeScale);
				actions.StartAction(DB.GetItem<AppActionInfo>("RideResumeAction"), true, null);
				Assert.Equal(1f, Time.timeScale);

				// With a tutorial level left, leaving the race goes on to that level.
				actions.StartAction(DB.GetItem<AppActionInfo>("RideExitAction"), true, null);
				Assert.True(ride.isRideQuited);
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
				Answer("startRide", "{'result': false}");
				Assert.True(matchmaking.StartRide(level, results.Add));
				Assert.False(matchmaking.StartRide(level, results.Add));
				RunUntil(() => results.Count == 1, "the refused start ends");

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
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ARoomPlayerMissingFromTheNetworkDoesNotBlockTheStartAndBotsGetTheRoomsDifficulty()
		{
			var ride = StartRace(otherUser: "other1");
			var other = ride.FindPlayer("other1");
			var bot = ride.FindPlayer("bot1");

			Assert.True(other.IsOtherPlayer());
			Assert.False(other.connected);
			Assert.True(other.stateData.ready);
			Assert.True(other.isLocal);
			Assert.True(bot.isLocal);
			Assert.Equal(0.5f, ride.GetBotDifficult(bot));
			Assert.Equal(0f, ride.GetBotDifficult(other));
			RunUntilStarted(ride);
		}
	}
}
