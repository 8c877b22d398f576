using System;
using System.IO;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Vellatix.Server;
using Vellatix.StandIn;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// Boots the game from the shipped src/Resources as examples/Start does: the entry object from the "Entry"
	// prefab, frames until App raises gameStart. BootOnline() also starts the stand-in game server on a free port,
	// points the shipped server setting (DB/Server/ServerHost) at it and waits until the profile is logged in.
	public abstract class AppTestBase : CoreTestBase, IDisposable
	{
		protected const float Timeout = 20f;

		protected GameServerStandIn server;

		private bool _gameStarted;

		public new void Dispose()
		{
			server?.Stop();
			server = null;
			base.Dispose();
		}

		// The game and its server run on real time: the Pomelo client answers on its own thread.
		protected ServerProfile BootOnline(Action<GameServerStandIn> setAnswers = null)
		{
			StartServer(setAnswers);
			Boot();
			var serverProfile = AppModules.GetInstance<ServerProfile>();
			RunUntil(() => serverProfile.isLoggedIn && !GameServer.instance.connecting, "the profile did not log in");
			return serverProfile;
		}

		// Before Boot: the stand-in server on a free port, the shipped server setting pointed at it, real time.
		protected void StartServer(Action<GameServerStandIn> setAnswers = null)
		{
			server = new GameServerStandIn();
			setAnswers?.Invoke(server);
			server.Start(0);
			Resources.Load<ServerHostInfo>("DB/Server/ServerHost").port = server.port;
			EngineLoop.timeStep = null;
		}

		// Starts the command as its callers do and frames until it has gone through the middlewares.
		protected static ServerCommand Run(ServerCommand command)
		{
			command.start();
			RunUntil(() => command.finished, "command " + command.commandName + " did not finish");
			return command;
		}

		protected void Boot()
		{
			App.gameStart += OnGameStart;
			try
			{
				Object.Instantiate(Resources.Load<GameObject>("Entry")).name = "Entry";
				Assert(EngineLoop.RunUntil(() => _gameStarted && App.isAppInited, Timeout), "the game did not start");
			}
			finally
			{
				App.gameStart -= OnGameStart;
			}
		}

		// A JSON object from text written with single quotes.
		protected static JsonObject Json(string text)
		{
			var json = new JsonObject();
			foreach (var pair in Hash.FromString(text.Replace('\'', '"')))
				json[pair.Key] = pair.Value;
			return json;
		}

		// A click as the GUI camera gives it: the global onClick event, then OnClick sent to the object.
		protected static void Click(GameObject go)
		{
			UICamera.onClick?.Invoke(go);
			UICamera.Notify(go, "OnClick", null);
		}

		// Typing as NGUI's field takes it: the field gets the focus, takes the text and loses the focus.
		protected static void TypeInto(Transform field, string text)
		{
			var input = field.GetComponent<UIInput>();
			input.isSelected = true;
			EngineLoop.RunFrame();
			input.value = text;
			input.isSelected = false;
			EngineLoop.RunFrame();
		}

		// What the run wrote to the console.
		protected static string Captured(Action run)
		{
			var output = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try
			{
				run();
			}
			finally
			{
				Console.SetOut(output);
			}
			return log.ToString();
		}

		// The main menu frame as the main scene shows it (shown here when it is not the current frame).
		protected static Transform MainMenu()
		{
			var frames = GUIFrames.instance;
			var info = DB.GetItem<GUIFrameInfo>("MainMenuFrame");
			if (frames.GetCurrentFrameInfo() != info)
				frames.Show(info);
			return ShownFrame("MainMenuFrame");
		}

		protected static Transform ShownFrame(string name)
		{
			var info = DB.GetItem<GUIFrameInfo>(name);
			RunUntil(() => GUIFrames.instance.IsShowed(info), "the frame " + name + " is not shown");
			return GUIFrames.instance.GetCurrentFrame().transform;
		}

		protected static Transform ShownPopup(string name)
		{
			var info = DB.GetItem<GUIPopupInfo>(name);
			RunUntil(() => GUIPopups.instance.IsShowed(info), "the popup " + name + " is not shown");
			return GUIPopups.instance.GetComponent(info).transform;
		}

		protected static void RunUntil(Func<bool> condition, string what)
		{
			Assert(EngineLoop.RunUntil(condition, Timeout), what);
		}

		private static void Assert(bool condition, string what)
		{
			if (!condition)
				throw new Xunit.Sdk.XunitException(what);
		}

		private void OnGameStart()
		{
			_gameStarted = true;
		}
	}
}
