// The engine's part of the game's start: creates the entry object as the first scene would (from the
// "Entry" prefab asset in src/Resources), runs the frame loop and reports when the game has started.
using System;
using System.Linq;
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

		// A new profile: the main menu's Tutorial button plays the tutorial's levels one after the other, then the
		// main menu's level list plays the ranked level; each race's Continue goes on to the next or back to the menu.
		var menu = frames.GetCurrentFrame().transform;
		Click(menu.Find("Tutorial").gameObject);
		var tutorial = Vellatix.AppModules.GetInstance<Tutorial>();
		while (tutorial.currentTutorialLevel != null)
			if (!Race()) return 1;
		if (!EngineLoop.RunUntil(() => Vellatix.Scenes.instance.currentScene.name == "MainMenu" && frames.IsShowed(mainMenu), TimeoutSeconds))
		{
			Console.Error.WriteLine("The tutorial did not go back to the main menu");
			return 1;
		}
		Console.WriteLine("Tutorial done; back in \"{0}\"", frames.GetCurrentFrameInfo().name);
		menu = frames.GetCurrentFrame().transform;
		var levels = menu.Find("Levels").GetComponent<Vellatix.GUIList>();
		if (!EngineLoop.RunUntil(() => levels.currentListItems.Any(), TimeoutSeconds))
		{
			Console.Error.WriteLine("The main menu lists no level");
			return 1;
		}
		Click(levels.currentListItems.First().transform.Find("Play").gameObject);
		if (!Race()) return 1;
		if (!EngineLoop.RunUntil(() => Vellatix.Scenes.instance.currentScene.name == "MainMenu" && frames.IsShowed(mainMenu), TimeoutSeconds))
		{
			Console.Error.WriteLine("The race did not go back to the main menu");
			return 1;
		}
		Console.WriteLine("Back in \"{0}\"", frames.GetCurrentFrameInfo().name);
		server.Stop();
		return 0;
	}

	// One race: the server pushes the room and the race scene loads; the local bike reaches the finish point (the
	// physics engine's trigger), the finish popup shows, and its Continue button leaves the race (its objects go with its scene).
	static bool Race()
	{
		if (!EngineLoop.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, TimeoutSeconds))
		{
			Console.Error.WriteLine("The ride did not start");
			return false;
		}
		var ride = Ride.instance;
		Console.WriteLine("Ride started: {0}, scene \"{1}\", players: {2}", ride.levelInfo, Vellatix.Scenes.instance.currentScene.name, ride.players.Count);
		var finishPopup = Vellatix.DB.GetItem<Vellatix.GUIPopupInfo>("RideFinishPopup");
		Object.FindObjectOfType<RideFinishPoint>().SendMessage("OnTriggerEnter", ride.localPlayer.unit.bike.transform.Find("FrontWheel").GetComponent<Collider>());
		if (!EngineLoop.RunUntil(() => GUIGame.IsPopupShowed(finishPopup), TimeoutSeconds))
		{
			Console.Error.WriteLine("The ride finish was not shown");
			return false;
		}
		Console.WriteLine("Ride finished: position {0}, won: {1}, time {2:0.00} s", ride.localPlayer.stateData.rideResultPosition, ride.isLocalPlayerWin, ride.rideTime);
		Click(Vellatix.GUIPopups.instance.GetComponent(finishPopup).transform.Find("Continue/Button").gameObject);
		return EngineLoop.RunUntil(() => ride == null, TimeoutSeconds);
	}

	// A click as the GUI camera gives it: the global onClick event, then OnClick sent to the object.
	static void Click(GameObject go)
	{
		UICamera.onClick?.Invoke(go);
		UICamera.Notify(go, "OnClick", null);
	}
}
