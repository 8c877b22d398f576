using System.Linq;
using SimpleJson;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// Blueprints: the profile's blueprint counts, kept by ProfileBikeBlueprints, against a part's next upgrade.
	public class BikeBlueprintTests : AppTestBase
	{
		[Fact]
		public void UpgradeReplyChangesBlueprintCountsAndTheNextUpgradeChecksThem()
		{
			BootOnline();
			const string reply = "{\"result\":true,\"changes\":{\"BlueprintEngine@count\":1}," +
				"\"customChanges\":{\"updatedBikeParts\":[{\"id\":\"e2\",\"partInfo\":\"EngineBasic\",\"styleInfo\":\"EngineBasicRed\",\"level\":2," +
				"\"upgradeData\":{\"hasUpgrade\":true,\"level\":3,\"blueprints\":[{\"blueprintInfo\":\"BlueprintEngine\",\"count\":4}]}}]}}";
			server.SetAnswer("upgradeBikePart", request =>
			{
				var json = new JsonObject();
				foreach (var pair in Hash.FromString(reply))
					json[pair.Key] = pair.Value;
				return json;
			});
			var profileBike = AppModules.GetInstance<ProfileBike>();
			var blueprints = AppModules.GetInstance<ProfileBikeBlueprints>();
			var engineBlueprint = DB.GetItem<BikePartType>("Engine").blueprintInfo;
			Assert.Equal(0, blueprints.GetEntry(engineBlueprint).count);

			profileBike.UpgradePart(profileBike.GetPart("e2"));
			// The command leaves executedCommands once its answer is handled.
			RunUntil(() => !GameServer.instance.executedCommands.Any(), "the command is answered");

			var upgrade = profileBike.GetPart("e2").upgradeData;
			Assert.Equal(1, blueprints.GetEntry(engineBlueprint).count);
			Assert.False(blueprints.HasEnoughBlueprints(upgrade));
			// One blueprint of the four needed gives 1 / 4 = 0.25, so the upgrade cannot be made
			// yet.
			Assert.Equal(0.25f, blueprints.GetBlueprintsProgress(upgrade));
		}
	}
}
