/*
 * Runs server commands against the test server, whose answers each test sets with SetAnswer, and
 * checks how the command's middleware chain reports each failure: missing input, a second sync
 * command while one runs, a timeout and an error reply, plus currency events from a successful
 * reply. It also checks a refused login, the time synchronizer's choice among answers of different
 * delay, and linking a device by token. A failing sync command shows the message popup and
 * finishes only after the popup is closed, which CloseErrorPopup waits for. Static events are
 * unsubscribed in finally blocks.
 */
using System;
using System.Threading;
using SimpleJson;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

namespace Vellatix.Tests
{
	// The rules the server code rests on: the middleware chain's error paths, login failure, the time synchronizer,
	// linking another device.
	public class ServerRuleTests : AppTestBase
	{
		/// <summary>
		/// Builds a server reply with the result flag and the given pairs; a later pair with the
		/// same key overwrites an earlier one.
		/// </summary>
		static JsonObject Reply(bool result, params (string key, object value)[] values)
		{
			var reply = new JsonObject { ["result"] = result };
			foreach (var (key, value) in values)
				reply[key] = value;
			return reply;
		}

		static ServerCommand Command(string infoName)
		{
			return GameServer.instance.CreateCommand(DB.GetItem<GameServerCommandInfo>(infoName));
		}

		// A sync command's failure shows the error popup; the command finishes once it is closed.
		static void CloseErrorPopup(ServerCommand command)
		{
			var popup = DB.GetItem<GUIPopupInfo>("MessagePopup");
			// The popup must appear first, and the command must still be unfinished while it
			// shows.
			RunUntil(() => GUIPopups.instance.IsShowed(popup), "no error popup");
			Assert.False(command.finished);
			GUIPopups.instance.Hide(popup);
			RunUntil(() => command.finished, "the command did not finish after the popup");
		}

		[Fact]
		public void MissingInputIsNotSentAndASecondSyncCommandIsRefusedWhileOneRuns()
		{
			var sent = 0;
			// The answer counts its calls and sleeps 300 ms, so the first command is still running
			// when the second starts.
			BootOnline(s => s.SetAnswer("changeUserName", r => { Interlocked.Increment(ref sent); Thread.Sleep(300); return Reply(true); }));

			var noInput = Command("ChangeUserNameCommand");
			noInput.start();
			CloseErrorPopup(noInput);
			// Without userName, the input check refuses the command before anything is sent.
			Assert.Equal(MiddlewareCheckInput.ErrorCode, noInput.GetErrorCode());

			var first = Command("ChangeUserNameCommand");
			first.data["userName"] = "One";
			var second = Command("ChangeUserNameCommand");
			second.data["userName"] = "Two";
			first.start();
			second.start();
			CloseErrorPopup(second);
			RunUntil(() => first.finished, "the first command did not finish");

			Assert.Equal(Vellatix.Dirt.Server.MiddlewareCheckActiveCommand.ErrorCode, second.GetErrorCode());
			Assert.True(first.GetResultFlag());
			// Only the first command reached the server, so sent is 1.
			Assert.Equal(1, sent);

			// A refused sync command that has no result of its own leaves the chain whole, so a later one runs.
			var third = Command("ChangeUserNameCommand");
			third.data["userName"] = "Three";
			// A RideFinishCommand started while the third command runs is refused in the same way.
			var finish = Command("RideFinishCommand");
			third.start();
			finish.start();
			CloseErrorPopup(finish);
			RunUntil(() => third.finished, "the third command did not finish");
			var fourth = Command("ChangeUserNameCommand");
			fourth.data["userName"] = "Four";
			fourth.start();
			RunUntil(() => fourth.finished, "a sync command after the refused one did not finish");
			Assert.True(fourth.GetResultFlag());
		}

		[Fact]
		public void ASyncCommandTimeoutDisconnectsAndLogsOut()
		{
			var serverProfile = BootOnline(s => s.SetAnswer("changeUserName", r => { Thread.Sleep(1500); return Reply(true); }));
			var command = Command("ChangeUserNameCommand");
			command.data["userName"] = "Slow";
			// maxTime is far below the answer's 1.5 s sleep, so the command times out.
			command.maxTime = 0.3f;

			command.start();
			CloseErrorPopup(command);

			Assert.True(command.timeout);
			Assert.False(command.GetResultFlag());
			Assert.Equal(Vellatix.Dirt.Server.MiddlewareCheckTimeout.ErrorCode, command.GetErrorCode());
			// A timeout disconnects from the server and logs the profile out.
			Assert.False(GameServer.instance.connected);
			Assert.False(serverProfile.isLoggedIn);
		}

		[Fact]
		public void AnErrorReplyCarriesTheServersErrorCode()
		{
			// The reply carries the error code as a long 12, and GetErrorCode reads it back as 12.
			BootOnline(s => s.SetAnswer("changeUserName", r => Reply(false, ("error", "Name taken"), ("errorCode", 12L))));
			var failed = 0;
			Action<GameServerCommandInfo> onFailed = i => failed++;
			Vellatix.Dirt.Server.MiddlewareCommandExecutionEvent.commandFailed += onFailed;
			try
			{
				var command = Command("ChangeUserNameCommand");
				command.data["userName"] = "Taken";
				command.start();
				CloseErrorPopup(command);

				Assert.Equal(12, command.GetErrorCode());
				Assert.False(command.GetResultFlag());
				Assert.Equal(1, failed);
				// The failed rename leaves the profile's name unchanged.
				Assert.NotEqual("Taken", Profile.instance.userName);
			}
			finally
			{
				Vellatix.Dirt.Server.MiddlewareCommandExecutionEvent.commandFailed -= onFailed;
			}
		}

		[Fact]
		public void CurrencyChangesInASuccessfulReplyRaiseCurrencyEvents()
		{
			// A successful reply with a Coins change of -50 must raise exactly one currency event
			// carrying that currency and count.
			BootOnline(s => s.SetAnswer("changeUserName", r => Reply(true, ("currenciesChanges", new JsonObject { ["Coins"] = -50L }))));
			var changes = new System.Collections.Generic.List<Vellatix.Dirt.Server.MiddlewareCurrencyEvent.ResourceChangeData>();
			Action<Vellatix.Dirt.Server.MiddlewareCurrencyEvent.ResourceChangeData> onChanged = changes.Add;
			Vellatix.Dirt.Server.MiddlewareCurrencyEvent.currencyChanged += onChanged;
			try
			{
				var command = Command("ChangeUserNameCommand");
				command.data["userName"] = "Paid";
				Run(command);
			}
			finally
			{
				Vellatix.Dirt.Server.MiddlewareCurrencyEvent.currencyChanged -= onChanged;
			}

			var change = Assert.Single(changes);
			Assert.Equal("Coins", change.currency.name);
			Assert.Equal(-50, change.count);
		}

		[Fact]
		public void ARefusedLoginLeavesTheProfileLoggedOutAndItsPopupLogsInAgain()
		{
			var obsolete = 0;
			Action onObsolete = () => obsolete++;
			ServerProfile.clientVersionObsolete += onObsolete;
			try
			{
				// The login answer refuses with isObsoleteVersion set.
				StartServer(s => s.SetAnswer("login", r => Reply(false, ("isObsoleteVersion", true))));
				Boot();
				var serverProfile = AppModules.GetInstance<ServerProfile>();
				RunUntil(() => GameServer.instance.isInited, "the connection did not end");

				Assert.True(GameServer.instance.connected);
				Assert.False(serverProfile.isLoggedIn);
				Assert.False(serverProfile.hasData);
				Assert.True(serverProfile.isObsoleteVersion);
				Assert.Equal(1, obsolete);
				// Connected but not logged in, the app is in the ServerDisconnected state.
				Assert.Equal(AppState.ServerDisconnected, AppModules.GetInstance<AppStateHandler>().GetState());

				var popup = ShownPopup("LoginPopup");
				Assert.Equal("83%", popup.Find("Steps").GetComponent<UILabel>().text);
				// Dropping the custom login answer lets the retry from the popup log in.
				server.SetAnswer("login", null);
				Click(popup.Find("Retry/Label").gameObject);
				RunUntil(() => serverProfile.isLoggedIn, "no login from the popup");
				RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("LoginPopup")), "the login popup stays");
			}
			finally
			{
				ServerProfile.clientVersionObsolete -= onObsolete;
			}
		}

		[Fact]
		public void TheTimeSynchronizerKeepsTheShortestRoundTrip()
		{
			BootOnline();
			// Two distinct dates tell the answers apart: the first call sleeps 400 ms and returns
			// slow, and later calls return fast at once.
			var slow = new DateTime(2031, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var fast = new DateTime(2032, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var calls = 0;
			server.SetAnswer("getServerTime", r =>
			{
				var first = Interlocked.Increment(ref calls) == 1;
				if (first)
					Thread.Sleep(400);
				return Reply(true, ("serverDateTime", (first ? slow : fast).ToString("O")));
			});
			var synchronizer = AppModules.GetInstance<ServerTimeSynchronizer>();
			// Waits for any sync begun by the login, so that SyncTimer below starts alone.
			RunUntil(() => !synchronizer.syncInProcess, "the login's sync did not end");

			// Two attempts, one slow and one fast; the synchronizer is expected to keep the one
			// with the shorter round trip.
			synchronizer.SyncTimer(new JsonObject { ["syncTimeAttempts"] = 2L });
			RunUntil(() => !synchronizer.syncInProcess, "the sync did not end");

			Assert.True(synchronizer.success);
			// The server timer must then read within 5 s after the fast date, not near the slow
			// one a year earlier.
			Assert.InRange((SyncTime.serverTimer.now - fast).TotalSeconds, 0, 5);
		}

		[Fact]
		public void LinkingAnotherDeviceGetsATokenAndSyncsWithTheOthersToken()
		{
			JsonObject syncRequest = null;
			BootOnline(s =>
			{
				// Returns token T-42, whose finishedAt lies in 2031.
				s.SetAnswer("getSyncToken", r => Reply(true, ("token", "T-42"), ("finishedAt", "2031-01-01T00:00:00Z")));
				// Keeps the sync request so the test can check which token was sent.
				s.SetAnswer("syncWithToken", r => { syncRequest = r; return Reply(true); });
			});
			var profileSync = AppModules.GetInstance<ProfileSync>();
			var synced = 0;
			Action onSynced = () => synced++;
			ProfileSync.profileWasSynced += onSynced;
			try
			{
				Click(MainMenu().Find("Settings").gameObject);
				Click(ShownFrame("SettingsFrame").Find("Link/Button").gameObject);
				var popup = ShownPopup("ProfileSyncPopup");
				Click(popup.Find("GetToken/Button").gameObject);
				var token = popup.Find("Token").GetComponent<UILabel>();
				RunUntil(() => token.text == "T-42", "the token is not shown");
				TypeInto(popup.Find("OtherToken"), "OTHER");
				Click(popup.Find("Sync/Button").gameObject);
				RunUntil(() => synced == 1, "not synced");
			}
			finally
			{
				ProfileSync.profileWasSynced -= onSynced;
			}

			Assert.Equal(2031, profileSync.myTokenFinishedAt.Year);
			// The token typed into OtherToken is the one sent to syncWithToken.
			Assert.Equal("OTHER", syncRequest["token"]);
		}
	}
}
