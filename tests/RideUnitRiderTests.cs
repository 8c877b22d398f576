/*
 * Checks that a crash copies the rider's bone pose into a ragdoll wired up with joints, bone
 * links, skin and layer, that the ragdoll plays a hit sound on a hard bone hit, and that the
 * respawn removes the ragdoll and puts a fresh rider back on the bike.
 */
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// The crash hands the rider's pose to its ragdoll (DB/Bike/Rider); the respawn brings back a rider on the bike.
	public class RideUnitRiderTests : RideSessionTestBase
	{
		[Fact]
		public void CrashCopiesTheRiderPoseIntoItsRagdollThatCriesOnHardHitsAndRespawnBringsTheRiderBack()
		{
			var ride = StartRace();
			var me = ride.localPlayer;
			var head = me.unit.rider.GetBone("Head");
			// A pose that differs from the default, so the copy can be told apart from a fresh
			// rider.
			head.localPosition = new Vector3(0, 0.7f, 0.2f);
			head.localRotation = Quaternion.Euler(0, 30, 0);

			// Crashes the player directly at the current ride time, without any collision.
			ride.CrashPlayer(me, ride.timer);

			var ragdoll = me.unit.riderRagdoll;
			var ragdollHead = ragdoll.rider.GetBone("Head");
			Assert.True(ragdollHead.localPosition == new Vector3(0, 0.7f, 0.2f));
			Assert.True(ragdollHead.localRotation == Quaternion.Euler(0, 30, 0));
			Assert.Same(ragdoll.rider.GetBone("Hips").GetComponent<Rigidbody>(), ragdollHead.GetComponent<CharacterJoint>().connectedBody);
			Assert.Same(ragdoll, ragdollHead.GetComponent<RiderBone>().ragdoll);
			Assert.Same(ragdoll.rider.GetBone("Hips"), Assert.Single(ragdoll.rider.skins).rootBone);
			Assert.Equal(12, ragdollHead.gameObject.layer);

			// A hard hit of a bone plays one of the ragdoll's hit sounds.
			var ground = Object.FindObjectOfType<TrackStart>().transform.Find("Ground").GetComponent<Collider>();
			// A relative speed of 5 along y is hard enough to pick the first hit clip.
			ragdollHead.SendMessage("OnCollisionEnter", new Collision { collider = ground, relativeVelocity = new Vector3(0, 5, 0) });
			var hit = ragdoll.hitsSfx.GetComponentInChildren<SfxMute>().GetComponent<AudioSource>();
			Assert.Same(ragdoll.hitsSfx.clips[0], hit.clip);

			RunUntil(() => !me.stateData.dead, "respawn");
			Assert.Null(me.unit.riderRagdoll);
			Assert.Equal(me.unit.bike.transform.position, me.unit.rider.transform.position);
			// The new rider's head is back at zero local position, not at the pose set before the
			// crash.
			Assert.Equal(Vector3.zero, me.unit.rider.GetBone("Head").localPosition);
		}
	}
}
