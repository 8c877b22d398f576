using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

namespace Vellatix.Tests
{
	// Players of a race as the room data gives them: bike of the shipped parts, the unit rider's suit, a smiles pack.
	public abstract class RideUnitTestBase : AppTestBase
	{
		protected const string Parts = "[" +
			"{\"id\":\"c1\",\"partInfo\":\"ChassisBasic\",\"styleInfo\":\"ChassisBasicRed\",\"stats\":[{\"statInfo\":\"Speed\",\"value\":10}]}," +
			"{\"id\":\"e1\",\"partInfo\":\"EngineBasic\",\"styleInfo\":\"EngineBasicRed\",\"stats\":[{\"statInfo\":\"Speed\",\"value\":5}],\"perks\":[{\"perkInfo\":\"Nitro\",\"value\":20}]}]";

		protected static RideNetworkPlayerSlot CreatePlayer(string id, bool isMe, bool isBot)
		{
			var data = new RidePlayerData
			{
				id = id,
				userName = id,
				bikeData = Hash.FromString("{\"b\":{\"parts\":" + Parts + "}}").GetDecoding<BikeData>("b"),
				riderData = new RiderData(DB.GetItem<RiderSuitInfo>("UnitSuit"), DB.GetItem<RiderSuitStyleInfo>("UnitSuitStyle")),
				smilesPackInfo = DB.GetItem<SmilePackInfo>("SmilesBasic")
			};
			return new RideNetworkPlayerSlot(data, isMe, isBot);
		}
	}

	// E4 and E6: the unit of the race (src/Resources/DB/RideUnit/RideUnit) assembles bike, rider and ragdoll.
	public class RideUnitTests : RideUnitRaceTestBase
	{
		[Fact]
		public void UnitBuildsBikeWithStatsAndRiderAndCrashesIntoRagdoll()
		{
			var ride = StartRace();
			var unit = ride.localPlayer.unit;

			Assert.IsType<NetworkRideUnit>(unit);
			Assert.Same(unit, RideUnit.FindUnit("me"));
			Assert.Equal(new[] { "@Chassis", "@Engine" }, unit.bike.models.Select(m => m.name).ToArray());
			Assert.Same(unit.transform, unit.bike.transform.parent);
			var wheel = unit.bike.GetComponentInChildren<BikeDynamicWheelGMP>();
			Assert.Equal(13f, wheel.maxSpeed, 3);
			Assert.Equal(wheel.maxSpeed, wheel.GetComponent<BikeWheelGMP>().maxSpeed);
			Assert.Equal(unit.bike.transform.position, unit.rider.transform.position);
			Assert.Single(unit.rider.skins);
			Assert.Same(unit.rider.GetBone("Hips"), unit.rider.skins[0].rootBone);
			Assert.NotNull(unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerNitro>());

			var crashed = 0;
			unit.unitCrashed += () => crashed++;
			unit.rider.transform.position = new Vector3(0, 2, 30);
			ride.CrashPlayer(ride.localPlayer, ride.timer);

			Assert.Equal(1, crashed);
			Assert.Null(unit.rider);
			Assert.True(unit.riderRagdoll.gameObject.activeSelf);
			Assert.Equal(new Vector3(0, 2, 30), unit.riderRagdoll.transform.position);
		}

		// E6
		[Fact]
		public void BikeDynamicTurnsInputIntoWheelAndRiderCommandsFromItsStats()
		{
			var unit = StartRace().localPlayer.unit;
			var dynamic = unit.bike.GetComponent<IBikeDynamic>();
			var rear = (BikeWheelGMP)dynamic.rearWheel;
			var joint = unit.bike.transform.Find("RiderJoint").GetComponent<ConfigurableJoint>();

			dynamic.UpdateInput(new BikeDynamicInput { torque = 1, brakes = 0.5f, tilt = 1 });

			Assert.Equal(1f, dynamic.lastInput.torque);
			Assert.Equal(65f, rear.currentMotor, 3);
			Assert.Equal(5f, rear.currentBrake, 3);
			Assert.Equal(23f, unit.bike.GetComponent<BikeDynamicTilt>().tiltPower, 3);
			Assert.Equal(new Vector3(0, 0.2f, 0.4f), joint.targetPosition);

			dynamic.UpdateInput(new BikeDynamicInput { torque = -1 });
			dynamic.UpdateInput(new BikeDynamicInput { torque = -1 });

			Assert.Equal(-2 * Time.fixedDeltaTime / 0.5f, rear.motorInput, 4);
			Assert.Equal(new Vector3(0, 0.2f, 0), joint.targetPosition);
		}
	}
}

namespace Vellatix.Tests
{
	// E21: the quality test started by its app action.
	public class RideUnitQualityTests : AppTestBase
	{
		private static void StartQualityTest()
		{
			AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("QualityTestAction"), false, null);
		}

		[Fact]
		public void QualityTestKeepsShadowsAtAGoodFrameRateOnce()
		{
			Boot();
			var tested = DB.GetItem<SettingInfo>("QualityTested");
			var shadows = DB.GetItem<SettingInfo>("ShadowsSetting");

			StartQualityTest();
			RunUntil(() => tested.boolean, "quality test");

			Assert.True(shadows.boolean);
			EngineLoop.timeStep = 1f / 20f;
			StartQualityTest();
			EngineLoop.RunFor(6f);
			Assert.True(shadows.boolean);
		}

		[Fact]
		public void QualityTestTurnsShadowsOffBelowTheMinimumFrameRate()
		{
			Boot();
			EngineLoop.timeStep = 1f / 20f;
			var tested = DB.GetItem<SettingInfo>("QualityTested");
			var shadows = DB.GetItem<SettingInfo>("ShadowsSetting");

			StartQualityTest();
			RunUntil(() => tested.boolean, "quality test");

			Assert.False(shadows.boolean);
		}
	}
}
