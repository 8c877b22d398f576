using System;
using UnityEngine;
using Vellatix.Dirt;
using Object = UnityEngine.Object;

namespace Vellatix.Tests
{
	// Boots the game from the shipped src/Resources as examples/Start does: the entry object from the "Entry"
	// prefab, frames until App raises gameStart.
	public abstract class AppTestBase : CoreTestBase
	{
		protected const float Timeout = 20f;

		private bool _gameStarted;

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
