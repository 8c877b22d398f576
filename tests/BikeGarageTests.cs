using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// C12 and C13: the garage with the stand-in server's new profile (its bike and rider).
	public class BikeGarageTests : BikeTestBase
	{
		readonly ConcurrentQueue<string> _sent = new ConcurrentQueue<string>();

		// The server records the command with the values of these keys and answers with the reply.
		void Record(string command, string reply, params string[] keys)
		{
			server.SetAnswer(command, request =>
			{
				_sent.Enqueue(command + keys.Aggregate("", (text, key) => text + " " + Text(request[key])));
				var json = new JsonObject();
				foreach (var pair in Hash.FromString(reply))
					json[pair.Key] = pair.Value;
				return json;
			});
		}

		static string Text(object value)
		{
			return value is IEnumerable list && !(value is string) ? "[" + string.Join(",", list.Cast<object>()) + "]" : value.ToString();
		}

		// The garage's commands are sync commands: one at a time, as a player waits for each.
		static void WaitForServer()
		{
			RunUntil(() => !GameServer.instance.executedCommands.Any(), "the command is answered");
		}

		[Fact]
		public void PartViewEquipsUpgradesAndDisassemblesAndTheStatsFollow()
		{
			BootOnline();
			var profileBike = AppModules.GetInstance<ProfileBike>();
			Assert.Equal(15f, profileBike.currentBikeStats.Single().value);
			Record("equipBikeParts", "{\"result\":true}", "partIds");
			Record("upgradeBikePart", "{\"result\":true,\"customChanges\":{\"updatedBikeParts\":[{\"id\":\"e2\",\"partInfo\":\"EngineBasic\"," +
				"\"styleInfo\":\"EngineBasicRed\",\"level\":2,\"stats\":[{\"statInfo\":\"Speed\",\"value\":35}]}]}}", "partId");
			Record("disassembleBikePart", "{\"result\":true}", "partId");
			var view = new GameObject("part").AddComponent<GUIItemViewBikePartDataMenu>();

			view.SetItem(profileBike.GetPart("e2"));
			view.Equip();
			WaitForServer();
			Assert.Equal(40f, profileBike.currentBikeStats.Single().value);
			Assert.Same(profileBike.GetPart("e2"), BikeMenu.instance.bikeData.GetPart(DB.GetItem<BikePartType>("Engine")));
			view.Upgrade();
			WaitForServer();
			Assert.Equal(45f, profileBike.currentBikeStats.Single().value);
			view.SetItem(profileBike.GetPart("e1"));
			view.Recycle();
			WaitForServer();

			Assert.Equal(new[] { "equipBikeParts [e2]", "upgradeBikePart e2", "disassembleBikePart e1" }, _sent.ToArray());
		}

		[Fact]
		public void RiderMenuSavesTheSuitAndChangedStyles()
		{
			BootOnline();
			Record("equipSuit", "{\"result\":true}", "suit", "styles");
			var menu = RiderMenu.instance;

			menu.SaveSuits();
			menu.SetStyle(DB.GetItem<RiderSuitStyleInfo>("SuitBasicGreen"));
			menu.SaveSuits();
			WaitForServer();

			Assert.Equal("equipSuit SuitBasic [SuitBasicGreen]", _sent.Single());
			Assert.Equal("SuitBasicGreen", menu.rider.data.styleInfo.name);
		}

		[Fact]
		public void RemovedPartsLeaveTheListAndANewCurrentBikeIsTakenWhole()
		{
			BootOnline();
			var profileBike = AppModules.GetInstance<ProfileBike>();
			var removed = 0;
			System.Action onRemoved = () => removed++;
			ProfileBike.partsRemoved += onRemoved;
			try
			{
				Record("disassembleBikeParts", "{\"result\":true,\"customChanges\":{\"removedBikeParts\":[\"e1\"]}," +
					"\"changes\":{\"currentBikeData\":{\"Chassis\":\"c1\",\"Engine\":\"e2\"}}}", "partIds");

				AppModules.GetInstance<BikeDisassembleMenu>().SelectPart(profileBike.GetPart("e1"));
				AppModules.GetInstance<BikeDisassembleMenu>().DisassembleSelected();
				WaitForServer();

				Assert.Equal("disassembleBikeParts [e1]", _sent.Single());
				Assert.Equal(1, removed);
				Assert.Equal(new[] { "e2", "c1" }, profileBike.bikeParts.Select(p => p.id).ToArray());
				Assert.Equal("e2", profileBike.currentBikeData.GetPart(DB.GetItem<BikePartType>("Engine")).id);
				Assert.Equal(40f, profileBike.currentBikeStats.Single().value);
			}
			finally
			{
				ProfileBike.partsRemoved -= onRemoved;
			}
		}
	}
}
