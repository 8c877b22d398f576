/*
 * Checks the unit built for the local player, how its bike turns input into commands, and the
 * quality test that the race start triggers. The first test walks the assembled hierarchy: bike
 * models, wheels joined to the frame and placed on the chassis' wheel models, the rider joint on
 * the seat, IK points, sound, exhaust and dirt. It then crashes the unit, which swaps the rider
 * for a ragdoll at the rider's position. The second test feeds BikeDynamic input directly and
 * reads the motor, brake, tilt and rider joint values it produces. The quality tests read the
 * tested and shadows settings after the test has run.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.MotoPhysics;
using Xunit;

namespace Vellatix.Tests
{
	// The unit of the race (src/Resources/DB/RideUnit/RideUnit) assembles bike, rider and ragdoll from
	// the room's player data, on the shipped bike (UnitBike) and part prefabs (DB/Bike).
	public class RideUnitTests : RideSessionTestBase
	{
		[Fact]
		public void UnitBuildsBikeWithStatsAndRiderAndCrashesIntoRagdoll()
		{
			var ride = StartRace();
			var unit = ride.localPlayer.unit;
			var bike = unit.bike.transform;

			Assert.IsType<NetworkRideUnit>(unit);
			// FindUnit looks the unit up by the local id, so that id must map back to this very
			// unit.
			Assert.Same(unit, RideUnit.FindUnit(myId));
			Assert.Equal(new[] { "@Chassis", "@Engine" }, unit.bike.models.Select(m => m.name).ToArray());
			Assert.Same(unit.transform, bike.parent);
			Assert.Equal(unit.bike.transform.position, unit.rider.transform.position);
			Assert.Single(unit.rider.skins);
			Assert.NotNull(unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerNitro>());
			// Both wheels take the stats, are hinged to the frame where the chassis' wheel models put them and push it.
			foreach (var name in new[] { "FrontWheel", "RearWheel" })
			{
				var wheel = bike.Find(name);
				// The dynamic and the physical wheel components both take the same maximum speed
				// of 13 from the stats.
				Assert.Equal(13f, wheel.GetComponent<BikeDynamicWheelGMP>().maxSpeed, 3);
				Assert.Equal(13f, wheel.GetComponent<BikeWheelGMP>().maxSpeed, 3);
				Assert.Same(unit.bike.GetComponent<Rigidbody>(), wheel.GetComponent<HingeJoint>().connectedBody);
				// MotoWheelCustom keeps the body it pushes in a private field, which is read by
				// reflection.
				Assert.Same(unit.bike.GetComponent<Rigidbody>(), typeof(MotoWheelCustom).GetField("_targetRigidbody", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wheel.GetComponent<MotoWheelCustom>()));
				Assert.True(Vector3.Distance(bike.Find("@Chassis/@" + name + "Model").position, wheel.position) < 0.001f);
				// The connected anchor is not auto-configured, so it stays as set rather than
				// being recomputed by Unity.
				Assert.False(wheel.GetComponent<HingeJoint>().autoConfigureConnectedAnchor);
			}
			// The rider joint sits on the chassis' seat, joined to the frame; the rider's IK holds the chassis' points.
			var riderJoint = bike.Find("RiderJoint");
			Assert.True(Vector3.Distance(bike.Find("@Chassis/Seat").position, riderJoint.position) < 0.001f);
			Assert.Same(unit.bike.GetComponent<Rigidbody>(), riderJoint.GetComponent<ConfigurableJoint>().connectedBody);
			// connectedAnchor is in the bike's local space, so the joint's world position,
			// converted with InverseTransformPoint, must match it.
			Assert.True(Vector3.Distance(bike.InverseTransformPoint(riderJoint.position), riderJoint.GetComponent<ConfigurableJoint>().connectedAnchor) < 0.001f);
			// The five IK points come in hierarchy order, and every target transform lies inside
			// the bike.
			Assert.Equal(new[] { "HandleLeft", "HandleRight", "PegLeft", "PegRight", "Seat" }, unit.rider.GetComponentsInChildren<RiderIKPoint>().Select(p => p.point.name).ToArray());
			Assert.All(unit.rider.GetComponentsInChildren<RiderIKPoint>(), p => Assert.True(bike.IsParentOf(p.point)));
			// Engine sound, exhaust, dirt of the bike and rider; the unit dirt on the local player's unit only.
			Assert.NotEmpty(unit.bike.GetComponentInChildren<BikeEngine>().GetComponents<AudioSource>());
			Assert.NotNull(unit.bike.GetComponentInChildren<BikeExhaustPipe>());
			Assert.NotNull(unit.bike.GetComponent<BikeDirt>());
			Assert.Single(unit.rider.GetComponent<RiderDirt>().dirtModels);
			Assert.NotNull(unit.GetComponentInChildren<RideUnitDirt>());
			// Only the local player's unit has unit dirt; the second player's unit has none.
			Assert.Null(ride.players[1].unit.GetComponentInChildren<RideUnitDirt>());

			var crashed = 0;
			unit.unitCrashed += () => crashed++;
			// Moving the rider before the crash shows that the ragdoll is placed where the rider
			// was.
			unit.rider.transform.position = new Vector3(0, 2, 30);
			ride.CrashPlayer(ride.localPlayer, ride.timer);

			Assert.Equal(1, crashed);
			// After the crash the rider is gone, and the active ragdoll takes its place with its
			// own dirt model.
			Assert.Null(unit.rider);
			Assert.True(unit.riderRagdoll.gameObject.activeSelf);
			Assert.Equal(new Vector3(0, 2, 30), unit.riderRagdoll.transform.position);
			Assert.Single(unit.riderRagdoll.GetComponent<RiderDirt>().dirtModels);
		}

		[Fact]
		public void BikeDynamicTurnsInputIntoWheelAndRiderCommandsFromItsStats()
		{
			var unit = StartRace().localPlayer.unit;
			var dynamic = unit.bike.GetComponent<IBikeDynamic>();
			var front = (BikeWheelGMP)dynamic.frontWheel;
			var rear = (BikeWheelGMP)dynamic.rearWheel;
			var joint = unit.bike.transform.Find("RiderJoint").GetComponent<ConfigurableJoint>();

			// Full torque, half brakes and full tilt in one input.
			dynamic.UpdateInput(new BikeDynamicInput { torque = 1, brakes = 0.5f, tilt = 1 });

			Assert.Equal(1f, dynamic.lastInput.torque);
			// Full torque gives the rear wheel a motor of 65, and half brakes give a brake of 5 on
			// each wheel.
			Assert.Equal(65f, rear.currentMotor, 3);
			Assert.Equal(5f, rear.currentBrake, 3);
			// The front wheel gets the input too; it has no motor share.
			Assert.Equal(1f, front.motorInput);
			Assert.Equal(0f, front.currentMotor);
			Assert.Equal(5f, front.currentBrake, 3);
			Assert.Equal(23f, unit.bike.GetComponent<BikeDynamicTilt>().tiltPower, 3);
			// With torque and tilt the rider joint's target moves to z 0.4; after reverse input z
			// goes back to 0 while y stays at 0.2.
			Assert.Equal(new Vector3(0, 0.2f, 0.4f), joint.targetPosition);

			dynamic.UpdateInput(new BikeDynamicInput { torque = -1 });
			dynamic.UpdateInput(new BikeDynamicInput { torque = -1 });

			// Two reverse steps leave the rear motor input at -2 × fixedDeltaTime / 0.5 (with 0.02
			// that is -0.08), not at the full -1.
			Assert.Equal(-2 * Time.fixedDeltaTime / 0.5f, rear.motorInput, 4);
			Assert.Equal(new Vector3(0, 0.2f, 0), joint.targetPosition);
		}
	}

	// The quality test, started at the race's start by its app action.
	public class RideUnitQualityTests : RideSessionTestBase
	{
		[Fact]
		public void TheRaceStartStartsTheQualityTestThatKeepsShadowsAtAGoodFrameRateOnce()
		{
			var tested = DB.GetItem<SettingInfo>("QualityTested");
			var shadows = DB.GetItem<SettingInfo>("ShadowsSetting");
			BootRide();
			// A test time of 0.5 s keeps the wait for the test below short.
			AppModules.GetInstance<QualityTester>().testTime = 0.5f;
			// The setting starts false, so the true below comes from this race's start.
			Assert.False(tested.boolean);

			RunUntilStarted(StartRace());
			RunUntil(() => tested.boolean, "quality test");
			// At the engine's normal frame rate, the test keeps shadows on.
			Assert.True(shadows.boolean);
		}

		[Fact]
		public void QualityTestTurnsShadowsOffBelowTheMinimumFrameRate()
		{
			Boot();
			// Every frame now lasts 1/20 s, a rate of 20 frames per second, which the test expects
			// to fall below the minimum.
			EngineLoop.timeStep = 1f / 20f;
			var tested = DB.GetItem<SettingInfo>("QualityTested");
			var shadows = DB.GetItem<SettingInfo>("ShadowsSetting");

			// The quality test action is started directly, without a race.
			AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("QualityTestAction"), false, null);
			RunUntil(() => tested.boolean, "quality test");

			Assert.False(shadows.boolean);
		}
	}
}
