/*
 * Tests one race through its finish and a report. Both riders use nitro and the local player
 * finishes; the finishRide request recorded by the base class then carries one nitro use and zero
 * flips. The finish popup lists the local player and then the bot, with no report button on the
 * local row. Typing a comment and clicking Report sends reportPlayer with the bot's id, the
 * comment and the sender's finish position, after which the bot counts as reported and its button
 * hides.
 */
using System.Linq;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// The ride modules RideModuleQuests (quest-step handlers whose steps go with the finish-ride command) and
	// RideModuleReports (reporting another player to the server from the finish popup) of src/Resources/DB/Ride.
	public class RideReportsTests : RideSessionTestBase
	{
		[Fact]
		public void FinishingSendsTheQuestStepsAndTheFinishPopupReportsAnotherPlayer()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var bot = ride.FindPlayer("bot1");
			ride.localPlayer.unit.bike.GetComponentInChildren<BikeDynamicNitro>().UseNitro(0.1f);
			// The bot's nitro use does not count toward the local player's sent steps, so nitro
			// stays 1.
			bot.unit.bike.GetComponentInChildren<BikeDynamicNitro>().UseNitro(0.1f);
			var popup = DB.GetItem<GUIPopupInfo>("RideFinishPopup");

			ride.Finish(ride.localPlayer);

			RunUntil(() => GUIGame.IsPopupShowed(popup), "the finish popup is shown");
			var finish = Sent("finishRide");
			Assert.Equal(1, finish.GetInt32("nitro"));
			Assert.Equal(0, finish.GetInt32("flips"));
			Assert.True(finish.ContainsKey("airTime") && finish.ContainsKey("wheelieDistance"));

			var rows = PopupChild(popup, "Players").GetComponentsInChildren<GUIItemViewRidePlayerReport>();
			Assert.Equal(new IRidePlayer[] { ride.localPlayer, bot }, rows.Select(r => r.player));
			Assert.False(rows[0].transform.Find("Report").gameObject.activeSelf);
			rows[1].commentInput.value = "too fast";
			Click(rows[1].transform.Find("Report/Button").gameObject);

			var reports = Ride.GetModule<RideReportsModule>();
			RunUntil(() => reports.PlayerReported(bot), "the report is accepted");
			var report = Sent("reportPlayer");
			Assert.Equal("bot1", report.GetString("playerId"));
			Assert.Equal("too fast", report.GetString("comment"));
			Assert.Equal(1, report.GetInt32("senderFinishPosition"));
			Assert.False(reports.PlayerReported(ride.localPlayer));
			RunUntil(() => !rows[1].transform.Find("Report").gameObject.activeSelf, "the report button goes");
		}
	}
}
