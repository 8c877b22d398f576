/*
 * Drives a started race frame by frame and checks how its parts react: on-screen keys turn into
 * bike input, bots drive at their difficulty, nitro cools down and fires, hits wear durability
 * down to a crash and a respawn, network sync states move or crash another client's bike, and
 * smiles, split-screen cameras, wheel dirt and the loading screen's lighting each do their part.
 * Each test starts a race with StartRace, and several wait for the start with RunUntilStarted.
 * Time is then advanced with EngineLoop.RunFrames, RunFor or RunUntil before the asserts. Handlers
 * added to static events are removed in finally blocks, because a static event outlives the test
 * that subscribed to it.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// The race that the ranked level's play starts with the stand-in server's room.
	public class RideUnitRaceTests : RideSessionTestBase
	{
		// A press or release of the ride screen's on-screen key, as the GUI camera gives it.
		private static void Press(string key, bool pressed)
		{
			// Routes the press through UICamera.Notify to the ride frame's child of that name, so
			// the key's own OnPress handler runs; passing false releases it.
			UICamera.Notify(FrameChild(key), "OnPress", pressed);
		}

		private static BikeDynamicInput LastInput(IRidePlayer player)
		{
			// Reads the input that the bike's IBikeDynamic took last, which the tests compare
			// against the keys, the bot or the finish.
			return player.unit.bike.GetComponent<IBikeDynamic>().lastInput;
		}

		// The ride screen's on-screen keys (DB/Ride/RideFrame) in the buttons input mode, the default one.
		[Fact]
		public void HeldKeysBecomeBikeInputAndFinishClampsIt()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var me = ride.localPlayer;
			// The key-to-input mapping below holds only for the buttons mode, so the test first
			// checks that the input setting's item is that mode.
			Assert.Same(DB.GetItem<RideInputModeInfo>("RideInputButtons"), DB.GetItem<SettingInfo>("RideInputSetting").item);
			new[] { "Torque", "TiltRight", "Nitro" }.ForEach(k => Press(k, true));
			EngineLoop.RunFrames(3);
			var input = LastInput(me);
			// Torque and Nitro each give 1 and TiltRight gives a tilt of +1; no brake key is held,
			// so brakes stay 0.
			Assert.Equal(new[] { 1f, 0f, 1f, 1f }, new[] { input.torque, input.brakes, input.tilt, input.nitro });

			// The keys are never released, so any change in the input after this comes from the
			// finish.
			Assert.True(ride.Finish(me));
			EngineLoop.RunFrames(3);

			input = LastInput(me);
			Assert.True(me.stateData.finished);
			// Once finished, the bike takes full brakes and no torque or nitro even though Torque
			// and Nitro are still held; tilt is only bounded below 0.1, not matched exactly.
			Assert.Equal(new[] { 0f, 1f, 0f }, new[] { input.torque, input.brakes, input.nitro });
			Assert.True(input.tilt < 0.1f);
		}

		[Fact]
		public void BotsGetTheirDifficultyAndDriveTheirBikes()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			// Single throws unless exactly one player is a bot, so the race must hold one bot.
			var bot = ride.players.Single(p => p.playerType == RidePlayerType.Bot);
			EngineLoop.RunFrames(3);

			var ai = bot.unit.GetComponent<RideBotAI>();
			Assert.True(ai.enabled);
			// Only the bot's unit carries the AI component; the local player's unit has none.
			Assert.Null(ride.localPlayer.unit.GetComponent<RideBotAI>());
			// The difficulty is a private field read by reflection; if the field were renamed,
			// GetField would return null and GetValue would throw, failing the test.
			var difficult = (float)typeof(RideBotAI).GetField("_difficult", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ai);
			Assert.Equal(0.6f, difficult, 3);
			// With no key pressed the local player has no torque, while the AI drives its bike at
			// full torque.
			Assert.Equal(1f, LastInput(bot).torque);
			Assert.Equal(0f, LastInput(ride.localPlayer).torque);
		}

		[Fact]
		public void NitroComesAfterItsCooldownWithThePerkPowerAndIsUsedByItsKey()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var nitro = ride.localPlayer.unit.bike.GetComponentInChildren<BikeDynamicNitro>();
			var perk = ride.localPlayer.unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerNitro>();
			EngineLoop.RunFrames(2);
			// Two frames after the start the nitro already holds the perk's power, but it is not
			// available because its cooldown is still running.
			Assert.Equal(18f, nitro.nitroPower, 3);
			Assert.False(nitro.nitroAvailable);

			RunUntil(() => nitro.nitroAvailable, "nitro cooldown");
			var used = 0;
			// Counts nitroUsed events; the static event is unsubscribed in finally so the counter
			// does not outlive this test.
			System.Action<BikeDynamicNitro> onUsed = n => used++;
			BikeDynamicNitro.nitroUsed += onUsed;
			Press("Nitro", true);
			try
			{
				RunUntil(() => nitro.usingNitro, "nitro use");
				Press("Nitro", false);
				EngineLoop.RunFrames(2);
				// One press gives exactly one use, the nitro is spent, and the perk's cooldown
				// starts over near zero.
				Assert.Equal(1, used);
				Assert.False(nitro.nitroAvailable);
				Assert.True(perk.cooldownProgress < 0.1f);
				RunUntil(() => !nitro.usingNitro, "nitro end");
			}
			finally
			{
				BikeDynamicNitro.nitroUsed -= onUsed;
			}
		}

		[Fact]
		public void HardHitsWearDurabilityDownToACrashAndTheUnitRespawnsAfterItsCooldown()
		{
			var ride = StartRace();
			RunUntilStarted(ride);
			var me = ride.localPlayer;
			var durability = me.unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerDurability>();
			EngineLoop.RunFrames(2);
			// The respawn cooldown is 3 seconds, and the timing check after the crash relies on
			// it.
			Assert.Equal(3f, me.stateData.respawnCooldown);
			Assert.Equal(1f, durability.durabilityProgress);

			// SendMessage calls the bike's own OnCollisionEnter with a made-up Collision, so no
			// physics contact is needed; an upward impulse of 40 takes durability from 1 to 0.6
			// without a crash.
			me.unit.bike.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 40, 0) });
			EngineLoop.RunFrames(1);
			Assert.Equal(0.6f, durability.durabilityProgress, 2);
			Assert.False(me.stateData.dead);

			// A second, harder impulse of 80 uses up what is left and crashes the player, which
			// spawns the rider's ragdoll.
			me.unit.bike.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 80, 0) });
			RunUntil(() => me.stateData.dead, "crash");
			Assert.NotNull(me.unit.riderRagdoll);
			var crashedAt = ride.timer;
			RunUntil(() => !me.stateData.dead, "respawn");
			// The gap between crash and respawn must match the 3-second cooldown, within 2.9 to
			// 3.2 seconds of ride time to allow for frame steps.
			Assert.InRange(ride.timer - crashedAt, 2.9, 3.2);
			Assert.NotNull(me.unit.rider);
		}

		[Fact]
		public void AnotherClientsSyncStateMovesItsBikeAndCorruptStateCrashesIt()
		{
			// Starts the race with a second network player named other1, which is looked up by
			// that name below.
			var ride = StartRace("other1");
			RunUntilStarted(ride);
			var other = ride.FindPlayer("other1");
			// The other client joins the race's network room.
			other.connected = true;
			RunUntil(() => ride.rideTime > 1.6f, "sync after the start");
			SyncFromTheNetwork(ride, other);
		}

		private void SyncFromTheNetwork(Ride ride, RideNetworkPlayerSlot other)
		{
			var body = other.unit.bike.GetComponent<Rigidbody>();
			var start = body.position;
			// The state asks for a position 1 unit ahead on z and a velocity of 6 along z,
			// carrying the ride id that ties it to this player.
			var state = new RidePlayerSyncState { id = other.stateData.playerRideId, position = start + new Vector3(0, 0, 1), rotation = Quaternion.identity, velocity = new Vector3(0, 0, 6) };

			Receive(state);
			EngineLoop.RunFrames(3);

			// The velocity is taken over exactly as sent, while the position is only checked to
			// lie 0.01 to 1.5 units ahead, not at the exact target.
			Assert.Equal(state.velocity, body.velocity);
			Assert.InRange(body.position.z, start.z + 0.01f, start.z + 1.5f);
			Assert.False(other.stateData.dead);

			// A y of 1e7 lies far outside the scene; such a state must crash the player and leave
			// the body back inside the scene bounds.
			state.position = new Vector3(0, 1e7f, 30);
			Receive(state);
			RunUntil(() => other.stateData.dead, "corrupt state crash");
			Assert.True(ride.GetSceneBounds().Contains(body.position));
		}

		// What another client's NetworkRideUnit sends, as the network hands it over.
		private static void Receive(RidePlayerSyncState state)
		{
			// The time is set before Write, so it travels inside the serialized bytes.
			state.time = GameNetworkHelper.gameNetwork.GetNetworkTime();
			// The buffer holds exactly StateSize bytes; a MemoryStream over a fixed array cannot
			// grow, so a state that wrote more would throw.
			var buffer = new byte[RidePlayerSyncState.StateSize];
			using (var writer = new System.IO.BinaryWriter(new System.IO.MemoryStream(buffer)))
				state.Write(writer);
			// Hands the bytes to Photon's event callback under NetworkRideUnit's sync code, as if
			// the event had arrived from the network.
			PhotonNetwork.OnEventCall(NetworkRideUnit.SyncUnitDataCode, buffer, 2);
		}

		// A smile of the local player's pack (the one its id picks) used from the ride screen by its key and its button.
		[Fact]
		public void SmilesUsedOnTheRideScreenAreShownForTheirTimeAndLimitedInNumber()
		{
			var ride = StartRace();
			var smiles = ride.localPlayer.unit.GetComponent<RideUnitSmiles>();
			var views = FrameChild("PlayerSmiles/Smiles").GetComponentsInChildren<GUIItemViewRideSmileInfo>();
			// The local player's pack shows SmileHello and SmileWow in that order, so views[0] is
			// SmileHello.
			Assert.Equal(new[] { "SmileHello", "SmileWow" }, views.Select(v => v.info.name));
			// Every free pack that a new user's id can pick holds smiles.
			Assert.All(SmilesPackInfoUtils.defaultPacks, p => Assert.NotEmpty(p.smiles));
			var hello = views[0].transform.Find("Use").gameObject;
			// The first key of the view's keyboard binding is the one pressed below.
			var helloKey = views[0].keyboardKey.keys[0];
			var shown = 0;
			System.Action localUsed = () => shown++;
			RideUnitSmiles.localPlayerUsedSmile += localUsed;
			try
			{
				// The smile's keyboard key (KeyboardSmileHello), held over two frames, sends it once.
				Input.SetKey(helloKey, true);
				EngineLoop.RunFrames(2);
				// Holding the key over two frames still counts only one use.
				Assert.Equal(1, shown);
				Assert.Same(views[0].info, smiles.lastSmileUsage);
				Assert.True(FrameChild("PlayerSmiles").GetComponent<Vellatix.Dirt.Views.GUIItemViewRidePlayerSmiles>().hasUsedSmile);
				// lastSmileUsage goes back to null once the smile's show time ends.
				RunUntil(() => smiles.lastSmileUsage == null, "smile cleared");

				// With a limit of 2, the key use and the first click reach the limit and the
				// second click is refused, so the usage count and the shown count both end at 2.
				smiles.maxUsages = 2;
				Click(hello);
				Click(hello);
				Assert.Equal(2, smiles.currenUsages);
				Assert.Equal(2, shown);
			}
			finally
			{
				// Releases the key in finally so a held key does not leak into other tests.
				Input.SetKey(helloKey, false);
				RideUnitSmiles.localPlayerUsedSmile -= localUsed;
			}
		}

		[Fact]
		public void SplitScreenGivesEachPlayerACameraRect()
		{
			var ride = StartRace();
			var module = ride.rideCameraModule;
			var data = ride.localPlayer.playerData;

			// Two slots built from the same player data are enough to split the screen.
			module.SetPlayers(new IRidePlayer[] { new RideNetworkPlayerSlot(data, true, false), new RideNetworkPlayerSlot(data, true, false) });
			// Viewport rects start at the bottom left, so with two players the first gets the
			// upper half (y 0.5) and the second the lower half; only the first camera is tagged
			// MainCamera.
			Assert.Equal(new[] { new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 1, 0.5f) }, module.cameras.Select(c => c.rect).ToArray());
			Assert.Equal(new[] { "MainCamera", "Untagged" }, module.cameras.Select(c => c.tag).ToArray());

			module.SetPlayers(new IRidePlayer[] { new RideNetworkPlayerSlot(data, true, false), new RideNetworkPlayerSlot(data, true, false), new RideNetworkPlayerSlot(data, true, false) });
			// Three players give a 2 by 2 grid: the first upper left, the second upper right and
			// the third lower left, each a quarter of the screen.
			Assert.Equal(new[] { new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f) }, module.cameras.Select(c => c.rect).ToArray());
		}

		[Fact]
		public void WheelDirtShowsOnTheScenesGroundMaterialWhileTheWheelTouchesIt()
		{
			var ride = StartRace();
			var wheel = (BikePhysicalWheel)ride.localPlayer.unit.bike.GetComponent<IBikeDynamic>().rearWheel;
			var fx = wheel.GetComponent<BikeWheelFX>();
			var dirt = wheel.GetComponentInChildren<WheelDirt>();
			// The track's ground, of the scene's dirt material.
			var ground = Object.FindObjectOfType<TrackStart>().transform.Find("Ground").gameObject;
			// A made-up contact on the ground at a relative speed of 8 along z, touching at z 12.
			var hit = new Collision { collider = ground.GetComponent<BoxCollider>(), relativeVelocity = new Vector3(0, 0, 8), contacts = new[] { new ContactPoint { point = new Vector3(0, 0, 12) } } };
			// The ground uses the first dirt material of the scene's FX data, so a contact on it
			// should pick that dirt.
			Assert.Same(DB.GetItem<RideSceneInfo>("RideTrack").Load<RideFXData>("FX").wheelsDirtData[0].materials[0], ground.GetComponent<MeshRenderer>().sharedMaterial);

			wheel.SendMessage("OnCollisionEnter", hit);
			// RunFor advances by time rather than by frames; after 0.2 s the dirt is expected at
			// full strength.
			EngineLoop.RunFor(0.2f);

			Assert.Same(ground.GetComponent<MeshRenderer>().sharedMaterial, fx.contactMaterial);
			Assert.Equal(1f, dirt.dirtEnablePercent);
			// The contact power equals the relative speed of 8, and the dirt moves to the contact
			// point.
			Assert.Equal(8f, dirt.contactPower);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 12), dirt.transform.position) < 0.001f);

			wheel.SendMessage("OnCollisionExit", hit);
			// Within 0.6 s after the wheel leaves the ground, the dirt is off.
			EngineLoop.RunFor(0.6f);
			Assert.False(dirt.dirtEnabled);
		}

		// The loading screen's own light and render settings (DB/Ride/RidePlayersPopup) alone in every frame it shows
		// while the race loads; then the race scene's render settings and the track's sun light, whose shadows the shadows
		// setting (on: Soft) decides.
		[Fact]
		public void TheLoadingScreensLightAloneShowsOverTheRaceSceneAndTheSunFollowsTheShadowsSetting()
		{
			var loading = DB.GetItem<GUIPopupInfo>("RidePlayersPopup");
			var seen = new HashSet<string>();
			// Records each distinct set of enabled lights, together with the fog flag, while the
			// loading popup is shown; it runs every frame from StartRace and from the wait below.
			System.Action check = () =>
			{
				if (GUIGame.IsPopupShowed(loading))
					seen.Add(string.Join(",", Object.FindObjectsOfType<Light>().Where(l => l.enabled).Select(l => l.name)) + " fog " + RenderSettings.fog);
			};
			var ride = StartRace(everyFrame: check);
			RunUntil(() => { check(); return !GUIGame.IsPopupShowed(loading); }, "the loading screen hides");
			// Only one combination was ever seen: a single enabled light named Light, with fog
			// off.
			Assert.Equal(new[] { "Light fog False" }, seen);
			var sun = Object.FindObjectOfType<TrackSun>();
			var lightmaps = Object.FindObjectsOfType<TrackItemLightmaps>();
			// There is exactly one lightmaps component for each generated track item.
			Assert.Equal(ride.track.generatedItems.Count(), lightmaps.Length);
			// Each item's first loaded lightmap must be the very texture that its ground
			// renderer's lightmap index points to in LightmapSettings.
			Assert.All(lightmaps, l => Assert.Same(l.LoadLightmap(0), LightmapSettings.lightmaps[l.transform.Find("Ground").GetComponent<MeshRenderer>().lightmapIndex].lightmapColor));
			// After loading, the sun uses its runtime light, fog is on at density 0.02, and the
			// sun's shadows are Soft, as the shadows setting gives.
			Assert.Same(sun.runtimeLight, sun.currentLight);
			Assert.True(RenderSettings.fog);
			Assert.Equal(0.02f, RenderSettings.fogDensity);
			Assert.True(sun.GetComponent<Light>().enabled);
			Assert.Equal(LightShadows.Soft, sun.GetComponent<Light>().shadows);
		}
	}
}
