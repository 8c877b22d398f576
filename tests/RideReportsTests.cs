using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// E13: the ride modules RideModuleQuests (quest-step handlers whose steps go with the finish-ride command) and
	// RideModuleReports (reporting another player to the server) of src/Resources/DB/Ride.
	public class RideReportsTests : RideSessionTestBase
	{
		[Fact]
		public void FinishingSendsTheQuestStepsAndReportingAPlayerSendsTheReport()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var bot = ride.FindPlayer("bot1");
			ride.localPlayer.unit.bike.GetComponentInChildren<BikeDynamicNitro>().UseNitro(0.1f);
			bot.unit.bike.GetComponentInChildren<BikeDynamicNitro>().UseNitro(0.1f);

			ride.Finish(ride.localPlayer);

			RunUntil(() => Sent("finishRide") != null, "the finish command is sent");
			var finish = Sent("finishRide");
			Assert.Equal(1, finish.GetInt32("nitro"));
			Assert.Equal(0, finish.GetInt32("flips"));
			Assert.True(finish.ContainsKey("airTime") && finish.ContainsKey("wheelieDistance"));

			var reports = Ride.GetModule<RideReportsModule>();
			reports.SetComment(bot, "too fast");
			reports.ReportPlayer(bot);
			RunUntil(() => reports.PlayerReported(bot), "the report is accepted");
			var report = Sent("reportPlayer");
			Assert.Equal("bot1", report.GetString("playerId"));
			Assert.Equal("too fast", report.GetString("comment"));
			Assert.Equal(1, report.GetInt32("senderFinishPosition"));
			Assert.False(reports.PlayerReported(ride.localPlayer));
		}
	}
}
