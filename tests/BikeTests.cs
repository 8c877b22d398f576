/*
 * Decodes bikes from JSON part lists and checks their assembly. BikeConstructor hangs one model
 * per part, and BikeData sums stats and perks, replaces parts and fills in missing ones. The part
 * and bike renderers cache icons by key. BikeTestBase clears both renderers' static _requests
 * dictionaries through reflection in its constructor, so every test starts with no pending icon
 * requests. Each test boots the app so that DB items resolve.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// The icon caches are static: dropped before each test, as the framework's are.
	public abstract class BikeTestBase : AppTestBase
	{
		/// <summary>
		/// Engine e1 gives Speed 5 and Nitro 20, and Parts adds chassis c1 with Speed 10, so the
		/// summed Speed of Parts is 10 + 5 = 15.
		/// </summary>
		protected const string Engine = "{\"id\":\"e1\",\"partInfo\":\"EngineBasic\",\"styleInfo\":\"EngineBasicRed\"," +
			"\"stats\":[{\"statInfo\":\"Speed\",\"value\":5}],\"perks\":[{\"perkInfo\":\"Nitro\",\"value\":20}]}";
		protected const string Parts = "[{\"id\":\"c1\",\"partInfo\":\"ChassisBasic\",\"styleInfo\":\"ChassisBasicRed\"," +
			"\"stats\":[{\"statInfo\":\"Speed\",\"value\":10}]}," + Engine + "]";

		protected BikeTestBase()
		{
			foreach (var type in new[] { typeof(BikePartRenderer), typeof(BikeDataRenderer) })
				((IDictionary)type.GetField("_requests", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		}

		protected static BikeData DecodeBike(string parts)
		{
			// The part list is wrapped as {"bikeData":{"parts":[...]}} and the bikeData entry is
			// decoded.
			return Hash.FromString("{\"bikeData\":{\"parts\":" + parts + "}}").GetDecoding<BikeData>("bikeData");
		}
	}

	// The bike built from its parts, and its icons.
	public class BikeBuildTests : BikeTestBase
	{
		[Fact]
		public void ReconstructHangsEachModelOnItsPointAndSumsStatsAndPerks()
		{
			Boot();
			var bike = DecodeBike(Parts);
			var constructor = new GameObject("bike").AddComponent<BikeConstructor>();
			var reconstructed = 0;
			constructor.reconstructed += () => reconstructed++;

			constructor.Reconstruct(bike);

			Assert.Equal(1, reconstructed);
			// Each model is named after its part type with an @ prefix, in the order chassis then
			// engine.
			Assert.Equal(new[] { "@Chassis", "@Engine" }, constructor.models.Select(m => m.name).ToArray());
			var engine = constructor.models[1].transform;
			// The engine model hangs on the EnginePoint inside the chassis model, not on the bike
			// root.
			Assert.Same(constructor.transform.Find("@Chassis/EnginePoint"), engine.parent);
			Assert.Equal(new Vector3(0, -0.1f, 0.2f), engine.localPosition);
			Assert.Equal(15f, bike.stats.Single(s => s.statInfo.name == "Speed").value);
			Assert.Equal(20f, bike.perks.Single(p => p.perkInfo.name == "Nitro").value);
		}

		[Fact]
		public void PartIconIsMadeOncePerKeyAndReused()
		{
			Boot();
			var first = DecodeBike(Parts).GetPart(DB.GetItem<BikePartType>("Engine"));
			// Replacing e1 with e2 changes only the id, so both engines are expected to share one
			// icon key.
			var same = DecodeBike(Parts.Replace("e1", "e2")).GetPart(DB.GetItem<BikePartType>("Engine"));
			var made = 0;
			System.Action<int> updated = key => made++;
			BikePartRenderer.updated += updated;
			try
			{
				// The first request returns null, and the icon is made over the following frames.
				Assert.Null(BikePartRenderer.GetIcon(first, true));
				RunUntil(() => BikePartRenderer.HasIcon(first), "the part icon is made");
				var icon = BikePartRenderer.GetIcon(same, true);
				EngineLoop.RunFrames(3);

				// The updated event is raised once for two requests, and the second request gets
				// the texture already made.
				Assert.Equal(1, made);
				Assert.Same(icon, BikePartRenderer.GetIcon(first, false));
				Assert.Equal(128, icon.width);
			}
			finally
			{
				BikePartRenderer.updated -= updated;
			}
		}
	}

	// Rules the bike build and icons rest on.
	public class BikeRuleTests : BikeTestBase
	{
		[Fact]
		public void SetPartReplacesThePartOfItsTypeAndSumsAgain()
		{
			Boot();
			var bike = DecodeBike(Parts);
			// This engine has Speed 30, so after SetPart the sum is chassis 10 + engine 30 = 40.
			var engine = DecodeBike(Parts.Replace("\"value\":5", "\"value\":30")).GetPart(DB.GetItem<BikePartType>("Engine"));

			bike.SetPart(engine);
			// Setting null changes nothing: the bike keeps its two parts.
			bike.SetPart(null);

			Assert.Equal(2, bike.parts.Count);
			Assert.Same(engine, bike.GetPart(DB.GetItem<BikePartType>("Engine")));
			Assert.Equal(40f, bike.stats.Single().value);
		}

		[Fact]
		public void AMissingPartIsTheDefaultPartOfItsType()
		{
			Boot();
			var bike = DecodeBike("[" + Engine + "]");

			bike.FixBikeData();

			var chassis = bike.GetPart(DB.GetItem<BikePartType>("Chassis"));
			Assert.Same(DB.GetItem<BikePartInfo>("ChassisBasic"), chassis.partInfo);
			Assert.Same(DB.GetItem<BikePartStyleInfo>("ChassisBasicRed"), chassis.styleInfo);
			// The filled-in chassis adds nothing to Speed here, so the sum stays at the engine's
			// 5.
			Assert.Equal(5f, bike.stats.Single().value);
		}

		[Fact]
		public void ReconstructAgainReplacesTheModelsAndAMissingPointFallsBackToTheRoot()
		{
			Boot();
			var constructor = new GameObject("bike").AddComponent<BikeConstructor>();
			constructor.Reconstruct(DecodeBike(Parts));

			// The second build removes the earlier models. With no chassis there is no
			// EnginePoint, so the engine hangs on the root.
			constructor.Reconstruct(DecodeBike("[" + Engine + "]"));

			var engine = constructor.models.Single();
			Assert.Same(constructor.transform, engine.transform.parent);
			Assert.Null(constructor.transform.Find("@Chassis"));
		}

		[Fact]
		public void BikeIconKeyFollowsEveryPartsStyle()
		{
			Boot();
			var bike = DecodeBike(Parts);
			// Only the chassis's styleColors differ, and this still gives the bike a different
			// icon key, so two icons are cached.
			var restyled = DecodeBike(Parts.Replace("\"ChassisBasicRed\"", "\"ChassisBasicRed\",\"styleColors\":[255]"));

			BikeDataRenderer.CreateIcon(bike);
			BikeDataRenderer.CreateIcon(restyled);
			RunUntil(() => BikeDataRenderer.HasIcon(bike) && BikeDataRenderer.HasIcon(restyled), "both bike icons are made");

			Assert.NotSame(BikeDataRenderer.GetIcon(bike, false), BikeDataRenderer.GetIcon(restyled, false));
			Assert.Equal(2, BikeDataRenderer.GetAllIcons().Count());
			BikeDataRenderer.ClearAllIcons();
			Assert.False(BikeDataRenderer.HasIcon(bike));
		}
	}
}
