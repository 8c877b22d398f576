// The engine's part of the game's start: creates the entry object as the first scene would (from the
// "Entry" prefab asset in src/Resources), runs the frame loop and reports when the game has started.
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Vellatix.Dirt;

static class Program
{
	const float TimeoutSeconds = 60f;

	static int Main()
	{
		bool gameStarted = false;
		App.gameStart += () => gameStarted = true;

		// The stand-in game server, on the port of the shipped server setting (DB/Server/ServerHost).
		var serverHost = Resources.Load<Vellatix.Server.ServerHostInfo>("DB/Server/ServerHost");
		var server = new Vellatix.StandIn.GameServerStandIn();
		server.Start(serverHost.port);
		Console.WriteLine("Stand-in game server on {0}:{1}", serverHost.host, server.port);

		Object.Instantiate(Resources.Load<GameObject>("Entry")).name = "Entry";
		if (!EngineLoop.RunUntil(() => App.isAppInited && gameStarted, TimeoutSeconds))
		{
			Console.Error.WriteLine("The game did not start within {0} s (app inited: {1}, game start: {2})", TimeoutSeconds, App.isAppInited, gameStarted);
			return 1;
		}
		Console.WriteLine("Game start: scene \"{0}\"", Vellatix.Scenes.instance.currentScene.name);

		// The main menu frame, shown by the main scene's start frame (DB/Scenes/MainMenu@Prefab).
		var frames = Vellatix.GUIFrames.instance;
		var mainMenu = Vellatix.DB.GetItem<Vellatix.GUIFrameInfo>("MainMenuFrame");
		if (!EngineLoop.RunUntil(() => frames.IsShowed(mainMenu), TimeoutSeconds))
		{
			Console.Error.WriteLine("The main menu frame was not shown");
			return 1;
		}
		Console.WriteLine("Current frame: \"{0}\"", frames.GetCurrentFrameInfo().name);

		// The game connects on game start (DB/Server/ServerConnectAction) and logs in.
		var serverProfile = Vellatix.AppModules.GetInstance<ServerProfile>();
		if (!EngineLoop.RunUntil(() => serverProfile.isLoggedIn, TimeoutSeconds))
		{
			Console.Error.WriteLine("The profile did not log in to the game server");
			return 1;
		}
		Console.WriteLine("Logged in: user \"{0}\", id {1}", Profile.instance.userName, serverProfile.serverId);

		// A ride started as a level's play button starts it; the server pushes the room, the race scene loads.
		IPlayableInfo level = Vellatix.DB.GetItem<GlobalRankedLevelInfo>("RideLevel");
		level.GetModule().Play(level);
		if (!EngineLoop.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, TimeoutSeconds))
		{
			Console.Error.WriteLine("The ride did not start");
			return 1;
		}
		var ride = Ride.instance;
		Console.WriteLine("Ride started: scene \"{0}\", players: {1}", Vellatix.Scenes.instance.currentScene.name, ride.players.Count);

		// The local player reaches the finish; the finish command goes to the server and the rewards popup shows.
		var finishPopup = Vellatix.DB.GetItem<Vellatix.GUIPopupInfo>("RideFinishPopup");
		ride.Finish(ride.localPlayer);
		if (!EngineLoop.RunUntil(() => GUIGame.IsPopupShowed(finishPopup), TimeoutSeconds))
		{
			Console.Error.WriteLine("The ride finish was not shown");
			return 1;
		}
		Console.WriteLine("Ride finished: position {0}, time {1:0.00} s", ride.localPlayer.stateData.rideResultPosition, ride.rideTime);
		server.Stop();
		return 0;
	}
}
