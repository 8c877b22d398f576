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

		Object.Instantiate(Resources.Load<GameObject>("Entry")).name = "Entry";
		if (!EngineLoop.RunUntil(() => App.isAppInited && gameStarted, TimeoutSeconds))
		{
			Console.Error.WriteLine("The game did not start within {0} s (app inited: {1}, game start: {2})", TimeoutSeconds, App.isAppInited, gameStarted);
			return 1;
		}
		Console.WriteLine("Game start: scene \"{0}\"", Vellatix.Scenes.instance.currentScene.name);
		return 0;
	}
}
