/*
 * Boots the game online against a local test server whose per-route answers each test sets in the
 * BootOnline callback. The tests then drive commands, pauses and server restarts through
 * EngineLoop and check Profile, ServerProfile and the UI. Reply builds success replies, Command
 * builds commands from their DB info, and With fills command data inline. Handlers added to static
 * events are removed in finally so that none carries into later tests.
 */
using System;
using System.Linq;
using System.Threading;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

namespace Vellatix.Tests
{
	// The game booted from the shipped data, logged in to the stand-in game server.
	public class ServerTests : AppTestBase
	{
		/// <summary>
		/// Sets result to true before the pairs, so a pair keyed result would override it. Numbers
		/// are passed as long, matching decoded JSON.
		/// </summary>
		static JsonObject Reply(params (string key, object value)[] values)
		{
			var reply = new JsonObject();
			reply["result"] = true;
			foreach (var (key, value) in values)
				reply[key] = value;
			return reply;
		}

		static ServerCommand Command(string infoName)
		{
			// Looks the command info up by name in DB and lets the game server build the command
			// from it.
			return GameServer.instance.CreateCommand(DB.GetItem<GameServerCommandInfo>(infoName));
		}

		[Fact]
		public void ConnectsThroughGateAndReconnectsAfterTheServerDrops()
		{
			var gateCalls = 0;
			// The gate answer gives the client the test server's own host and port, so the gate
			// step leads back to the same server.
			var serverProfile = BootOnline(s => s.SetAnswer("gate.gateHandler.gate", r =>
			{
				gateCalls++;
				return Reply(("host", s.host), ("port", (long)s.port));
			}));
			Assert.Equal(1, gateCalls);
			Assert.True(GameServer.instance.connected);
			Assert.Equal("127.0.0.1", GameServer.instance.host);

			// Kept so that the restarted server listens on the port the gate answer will report
			// again.
			var port = server.port;
			server.Stop();
			RunUntil(() => !GameServer.instance.connected && !serverProfile.isLoggedIn, "the drop was not noticed");
			server.Start(port);
			// The test relies on a pause followed by a resume to make the client try again once
			// the server is back.
			EngineLoop.SendApplicationPause(true);
			EngineLoop.SendApplicationPause(false);

			RunUntil(() => serverProfile.isLoggedIn, "no login after the reconnect");
			// A second gate call shows that the reconnect went through the gate step again instead
			// of reusing the old address.
			Assert.Equal(2, gateCalls);
		}

		[Fact]
		public void LoginFillsTheProfileFromTheAnswer()
		{
			JsonObject request = null;
			var serverProfile = BootOnline(s => s.SetAnswer("login", r =>
			{
				request = r;
				var profileData = new JsonObject { ["userName"] = "Rider7", ["globalRating"] = 120L, ["countryCode"] = "XX" };
				return Reply(("id", "p-1"), ("serverDateTime", DateTime.UtcNow.ToString("O")), ("profileData", profileData));
			}));

			// The login request carries the profile token as the first element of its ids list.
			Assert.Equal(Profile.instance.profileToken, Assert.IsType<System.Collections.Generic.List<object>>(request["ids"])[0]);
			Assert.Equal("p-1", serverProfile.serverId);
			Assert.Equal("Rider7", Profile.instance.userName);
			Assert.Equal(120, Profile.instance.rating);
			Assert.Equal("XX", Profile.instance.country.name);
			Assert.NotNull(Profile.instance.userAvatarInfo);
		}

		[Fact]
		public void CommandWithoutItsOutputKeyFailsWithTheOutputErrorCode()
		{
			BootOnline();

			var command = Run(Command("SyncTokenCommand"));

			Assert.True(command.hasError);
			// No answer is set for this route here, so the reply lacks the command's output key.
			// The output-check middleware's error code is reported and the result flag stays
			// false.
			Assert.Equal(MiddlewareCheckOutput.ErrorCode, command.GetErrorCode());
			Assert.False(command.GetResultFlag());
		}

		[Fact]
		public void ChangesInAReplyReachTheProfileLoaders()
		{
			var serverProfile = BootOnline(s => s.SetAnswer("changeUserName", r =>
				Reply(("changes", new JsonObject { ["userName"] = r["userName"], ["globalRating"] = 300L }))));
			var changed = 0;
			Action onChanged = () => changed++;
			ServerProfile.profileChanged += onChanged;
			try
			{
				Run(Command("ChangeUserNameCommand").With("userName", "Fresh"));
			}
			finally
			{
				ServerProfile.profileChanged -= onChanged;
			}

			// One reply with changes raises profileChanged exactly once.
			Assert.Equal(1, changed);
			Assert.Equal("Fresh", Profile.instance.userName);
			Assert.Equal(300, Profile.instance.rating);
			Assert.Equal("Fresh", serverProfile.profileData.GetString("userName"));
		}

		[Fact]
		public void TheTimeSynchronizerSyncsTheServerTimerAtLogin()
		{
			var serverTime = new DateTime(2031, 5, 1, 12, 0, 0, DateTimeKind.Utc);
			BootOnline(s => s.SetAnswer("getServerTime", r => Reply(("serverDateTime", serverTime.ToString("O")))));
			var synchronizer = AppModules.GetInstance<ServerTimeSynchronizer>();

			RunUntil(() => synchronizer.success && !synchronizer.syncInProcess, "the synchronizer did not run at login");
			// The timer may run ahead of the fixed answer by the time spent between the reply and
			// this check, up to 5 seconds.
			Assert.InRange((SyncTime.serverTimer.now - serverTime).TotalSeconds, 0, 5);
		}

		[Fact]
		public void ACoinSpendingReplyShowsItsEffectsAndPassesEveryMiddleware()
		{
			// The first change sets coins to 250. The second sets them to 200 and adds 5 gems, so
			// the second reply is a 50-coin spend plus a 5-gem gain.
			BootOnline(s => s.SetAnswer("changeUserName", r => Reply(("changes", (string)r["userName"] == "Rich"
				? new JsonObject { ["Coins@count"] = 250L } : new JsonObject { ["Coins@count"] = 200L, ["Gems@count"] = 5L }))));
			MainMenu();
			Run(Command("ChangeUserNameCommand").With("userName", "Rich"));
			var succeeded = new System.Collections.Generic.List<string>();
			Action<GameServerCommandInfo> onSucceed = i => succeeded.Add(i.commandName);
			Vellatix.Dirt.Server.MiddlewareCommandExecutionEvent.commandSucceed += onSucceed;
			try
			{
				Run(Command("ChangeUserNameCommand").With("userName", "Payer"));
			}
			finally
			{
				Vellatix.Dirt.Server.MiddlewareCommandExecutionEvent.commandSucceed -= onSucceed;
			}

			Assert.Contains("changeUserName", succeeded);
			var effects = GUIIndependentEffects.instance.transform;
			var payment = Assert.Single(effects.GetComponentsInChildren<GUIViewGameResourcePaymentEffect>()).paymentData;
			// Going from 250 to 200 coins shows as a single payment effect of 50.
			Assert.Equal(("Coins", 50), (payment.gameResource.name, payment.count));
			Assert.Contains(("Gems", 5), effects.GetComponentsInChildren<GUIViewGameResourceRewardEffect>()
				.Select(e => (e.rewardData.gameResource.name, e.rewardData.count)));
		}

		[Fact]
		public void OnlineUsersCountShowsInTheMainMenu()
		{
			BootOnline(s => s.SetAnswer("getOnlineUsers", r => Reply(("onlineUsersCount", 42L))));

			var label = MainMenu().Find("OnlineUsers").GetComponent<UILabel>();

			// The count arrives asynchronously, so the label is polled until it reads 42.
			RunUntil(() => label.text == "42", "the online users count is not shown");
		}

		[Fact]
		public void ProfileEditSendsItsCommandWithTheNewValue()
		{
			JsonObject request = null;
			var serverProfile = BootOnline(s => s.SetAnswer("connector.profile.changeUserName", r => { request = r; return Reply(); }));

			serverProfile.ChangeUserName("Speedy");

			RunUntil(() => request != null, "the edit was not sent");
			Assert.Equal("Speedy", request["userName"]);
		}
	}

	static class ServerCommandTestUtils
	{
		/// <summary>
		/// Writes into the command's data and returns the same command, so values can be set inline
		/// before Run.
		/// </summary>
		public static ServerCommand With(this ServerCommand command, string key, object value)
		{
			command.data[key] = value;
			return command;
		}
	}
}
