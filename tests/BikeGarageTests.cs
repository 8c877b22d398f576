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
	// The garage frame opened from the main menu, with the stand-in server's new profile (its bike and rider).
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

		// The garage frame opened from the main menu's button.
		static Transform OpenGarage()
		{
			Click(MainMenu().Find("Garage").gameObject);
			return ShownFrame("GarageFrame");
		}

		// The row of the list at the path in the form that shows the item.
		static Transform Row(Transform form, string list, object item)
		{
			var rows = form.Find(list).GetComponent<GUIList>();
			RunUntil(() => rows.currentElements.Contains(item), "the list " + list + " does not show " + item);
			return rows.currentListItems.First(i => Equals(i.item, item)).transform;
		}

		static void Press(Transform form, string path)
		{
			Click(form.Find(path + "/Button").gameObject);
		}

		// The row of a part type in the garage.
		static Transform PartType(Transform garage, string type)
		{
			return Row(garage, "PartTypes", DB.GetItem<BikePartType>(type));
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
			var garage = OpenGarage();
			var engines = PartType(garage, "Engine");

			Press(Row(engines, "Parts", profileBike.GetPart("e2")), "Equip");
			WaitForServer();
			Assert.Equal(40f, profileBike.currentBikeStats.Single().value);
			Assert.Same(profileBike.GetPart("e2"), BikeMenu.instance.bikeData.GetPart(DB.GetItem<BikePartType>("Engine")));
			Press(Row(engines, "Parts", profileBike.GetPart("e2")), "Upgrade");
			WaitForServer();
			Assert.Equal(45f, profileBike.currentBikeStats.Single().value);
			Press(Row(engines, "Parts", profileBike.GetPart("e1")), "Recycle");
			WaitForServer();

			Assert.Equal(new[] { "equipBikeParts [e2]", "upgradeBikePart e2", "disassembleBikePart e1" }, _sent.ToArray());
			// The bike's and the parts' icons are asked for by their views.
			RunUntil(() => garage.Find("Bike/Icon").GetComponent<UITexture>().mainTexture != null, "the bike icon is shown");
			RunUntil(() => Row(engines, "Parts", profileBike.GetPart("e2")).Find("Icon").GetComponent<UITexture>().mainTexture != null, "the part icon is shown");
		}

		[Fact]
		public void RiderMenuSavesTheSuitAndChangedStyles()
		{
			BootOnline();
			Record("equipSuit", "{\"result\":true}", "suit", "styles");
			var menu = RiderMenu.instance;
			var garage = OpenGarage();

			Press(garage, "Rider/Save");
			Click(Row(garage, "Rider/Styles", DB.GetItem<RiderSuitStyleInfo>("SuitBasicGreen")).Find("Button").gameObject);
			Press(garage, "Rider/Save");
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

				// The menu selects the parts not on the bike; the player changes the selection to the current engine.
				var engines = PartType(OpenGarage(), "Engine");
				Press(engines, "Disassemble");
				Press(Row(engines, "Parts", profileBike.GetPart("e2")), "Disassemble");
				Press(Row(engines, "Parts", profileBike.GetPart("e1")), "Disassemble");
				Press(engines, "DisassembleSelected");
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
