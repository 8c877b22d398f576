using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// A local race for the unit jobs, without matchmaking or a server: Ride's own steps (modules of the shipped
	// "Ride" info, units from the "RideUnit" info, track, spawn, start) in the order BaseRideNetwork runs them,
	// on the RideTrack scene. Dies and finishes are applied at once, as the network's own events would.
	public class RideUnitTestRide : Ride
	{
		internal static IRidePlayer[] nextPlayers;

		IRidePlayer[] _allPlayers;

		protected override IEnumerable<IRidePlayer> GetAllPlayers()
		{
			return _allPlayers ?? new IRidePlayer[0];
		}

		public override float GetBotDifficult(IRidePlayer player)
		{
			return botDifficult;
		}

		internal static float botDifficult;

		public override IPlayableInfo levelInfo
		{
			get { return DB.GetItem<GlobalRankedLevelInfo>("RideLevel"); }
		}

		protected override RideInfo GetRideInfo()
		{
			return DB.GetItem<RideInfo>("Ride");
		}

		protected override void Initialize()
		{
			typeof(Ride).GetField("_unitInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, DB.GetItem<RideUnitInfo>("RideUnit"));
			ClearRideState();
			StartCoroutine(C_Initialize());
		}

		IEnumerator C_Initialize()
		{
			yield return InitModules(false);
			_allPlayers = nextPlayers;
			CreateUnits();
			InitUnits();
			yield return CreateTrack(false);
			OnTrackCreated();
			foreach (var player in players)
			{
				ResetPlayer(player);
				SpawnPlayer(player);
			}
			StartRide(timer);
		}

		public override string GetTrackString()
		{
			return "Start|Jump|Finish";
		}

		protected override void LocalPlayerDie(IRidePlayer player)
		{
			CrashPlayer(player, timer);
		}

		protected override void LocalPlayerFinished(IRidePlayer player)
		{
			PlayerFinished(player, timer);
		}
	}

	public abstract class RideUnitRaceTestBase : RideUnitTestBase
	{
		// The local player "me", and a bot "bot" and another client's player "other" when asked for.
		protected RideUnitTestRide StartRace(bool withBot = false, bool withOther = false)
		{
			Boot();
			var players = new List<IRidePlayer> { CreatePlayer("me", true, false) };
			if (withBot)
				players.Add(CreatePlayer("bot", false, true));
			if (withOther)
				players.Add(CreatePlayer("other", false, false));
			var scenes = Scenes.instance;
			scenes.LoadScene(DB.GetItem<RideSceneInfo>("RideTrack"));
			RunUntil(() => !scenes.sceneLoading, "race scene load");
			RideUnitTestRide.nextPlayers = players.ToArray();
			var ride = new GameObject("Ride").AddComponent<RideUnitTestRide>();
			RunUntil(() => ride.isRideStarted && ride.timeBeforeStart <= 0, "ride start");
			return ride;
		}
	}

	// A key held down, as an on-screen or keyboard key reports itself to RideInputKeyCollection.
	class RideUnitHeldKey : IRideInputKey
	{
		public RideInputKeyInfo info { get; set; }
		public float value { get; set; } = 1f;
	}

	public class RideUnitRaceTests : RideUnitRaceTestBase
	{
		private static RideUnitHeldKey Hold(string key)
		{
			var held = new RideUnitHeldKey { info = DB.GetItem<RideInputKeyInfo>(key) };
			RideInputKeyCollection.AddInputKey(held);
			return held;
		}

		private static BikeDynamicInput LastInput(IRidePlayer player)
		{
			return player.unit.bike.GetComponent<IBikeDynamic>().lastInput;
		}

		// E7
		[Fact]
		public void HeldKeysBecomeBikeInputAndFinishClampsIt()
		{
			var ride = StartRace();
			var me = ride.localPlayer;
			var keys = new[] { Hold("KeyTorque"), Hold("KeyTiltRight"), Hold("KeyNitro") };
			try
			{
				EngineLoop.RunFrames(3);
				var input = LastInput(me);
				Assert.Equal(new[] { 1f, 0f, 1f, 1f }, new[] { input.torque, input.brakes, input.tilt, input.nitro });

				Assert.True(ride.Finish(me));
				EngineLoop.RunFrames(3);

				input = LastInput(me);
				Assert.True(me.stateData.finished);
				Assert.Equal(new[] { 0f, 1f, 0f }, new[] { input.torque, input.brakes, input.nitro });
				Assert.True(input.tilt < 0.1f);
			}
			finally
			{
				keys.ForEach(RideInputKeyCollection.RemoveInputKet);
			}
		}

		// E8
		[Fact]
		public void BotsGetTheirDifficultyAndDriveTheirBikes()
		{
			RideUnitTestRide.botDifficult = 0.5f;
			var ride = StartRace(true);
			var bot = ride.players.Single(p => p.playerType == RidePlayerType.Bot);
			EngineLoop.RunFrames(3);

			var ai = bot.unit.GetComponent<RideBotAI>();
			Assert.True(ai.enabled);
			Assert.Null(ride.localPlayer.unit.GetComponent<RideBotAI>());
			var difficult = (float)typeof(RideBotAI).GetField("_difficult", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ai);
			Assert.Equal(0.6f, difficult, 3);
			Assert.Equal(1f, LastInput(bot).torque);
			Assert.Equal(0f, LastInput(ride.localPlayer).torque);
		}

		// E10
		[Fact]
		public void NitroComesAfterItsCooldownWithThePerkPowerAndIsUsedByItsKey()
		{
			var ride = StartRace();
			var nitro = ride.localPlayer.unit.bike.GetComponentInChildren<BikeDynamicNitro>();
			var perk = ride.localPlayer.unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerNitro>();
			EngineLoop.RunFrames(2);
			Assert.Equal(18f, nitro.nitroPower, 3);
			Assert.False(nitro.nitroAvailable);

			RunUntil(() => nitro.nitroAvailable, "nitro cooldown");
			var used = 0;
			System.Action<BikeDynamicNitro> onUsed = n => used++;
			BikeDynamicNitro.nitroUsed += onUsed;
			var key = Hold("KeyNitro");
			try
			{
				RunUntil(() => nitro.usingNitro, "nitro use");
				RideInputKeyCollection.RemoveInputKet(key);
				EngineLoop.RunFrames(2);
				Assert.Equal(1, used);
				Assert.False(nitro.nitroAvailable);
				Assert.True(perk.cooldownProgress < 0.1f);
				RunUntil(() => !nitro.usingNitro, "nitro end");
			}
			finally
			{
				BikeDynamicNitro.nitroUsed -= onUsed;
				RideInputKeyCollection.RemoveInputKet(key);
			}
		}

		// E11
		[Fact]
		public void HardHitsWearDurabilityDownToACrashAndTheUnitRespawnsAfterItsCooldown()
		{
			var ride = StartRace();
			var me = ride.localPlayer;
			var durability = me.unit.GetComponent<RidePlayerPerks>().GetPerk<PlayerDurability>();
			EngineLoop.RunFrames(2);
			Assert.Equal(3f, me.stateData.respawnCooldown);
			Assert.Equal(1f, durability.durabilityProgress);

			me.unit.bike.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 40, 0) });
			EngineLoop.RunFrames(1);
			Assert.Equal(0.6f, durability.durabilityProgress, 2);
			Assert.False(me.stateData.dead);

			me.unit.bike.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 80, 0) });
			RunUntil(() => me.stateData.dead, "crash");
			Assert.NotNull(me.unit.riderRagdoll);
			var crashedAt = ride.timer;
			RunUntil(() => !me.stateData.dead, "respawn");
			Assert.InRange(ride.timer - crashedAt, 2.9, 3.2);
			Assert.NotNull(me.unit.rider);
		}

		// E9
		[Fact]
		public void AnotherClientsSyncStateMovesItsBikeAndCorruptStateCrashesIt()
		{
			var ride = StartRace(withOther: true);
			var other = (RideNetworkPlayerSlot)ride.players.Single(p => p.playerType == RidePlayerType.OtherPlayer);
			// Connected to the network (network time runs) with the other client in the room.
			PhotonNetwork.ConnectUsingSettings("1");
			try
			{
				other.connected = true;
				RunUntil(() => ride.rideTime > 1.6f, "sync after the start");
				SyncFromTheNetwork(ride, other);
			}
			finally
			{
				PhotonNetwork.Disconnect();
			}
		}

		private void SyncFromTheNetwork(Ride ride, RideNetworkPlayerSlot other)
		{
			var body = other.unit.bike.GetComponent<Rigidbody>();
			var start = body.position;
			var state = new RidePlayerSyncState { id = other.stateData.playerRideId, position = start + new Vector3(0, 0, 1), rotation = Quaternion.identity, velocity = new Vector3(0, 0, 6) };

			Receive(state);
			EngineLoop.RunFrames(3);

			Assert.Equal(state.velocity, body.velocity);
			Assert.InRange(body.position.z, start.z + 0.01f, start.z + 1.5f);
			Assert.False(other.stateData.dead);

			state.position = new Vector3(0, 1e7f, 30);
			Receive(state);
			RunUntil(() => other.stateData.dead, "corrupt state crash");
			Assert.True(ride.GetSceneBounds().Contains(body.position));
		}

		// What another client's NetworkRideUnit sends, as the network hands it over.
		private static void Receive(RidePlayerSyncState state)
		{
			state.time = GameNetworkHelper.gameNetwork.GetNetworkTime();
			var buffer = new byte[RidePlayerSyncState.StateSize];
			using (var writer = new System.IO.BinaryWriter(new System.IO.MemoryStream(buffer)))
				state.Write(writer);
			PhotonNetwork.OnEventCall(NetworkRideUnit.SyncUnitDataCode, buffer, 2);
		}

		// E12
		[Fact]
		public void SmilesAreShownForTheirTimeAndLimitedInNumber()
		{
			var ride = StartRace();
			var smiles = ride.localPlayer.unit.GetComponent<RideUnitSmiles>();
			var hello = DB.GetItem<SmileInfo>("SmileHello");
			var shown = 0;
			System.Action localUsed = () => shown++;
			RideUnitSmiles.localPlayerUsedSmile += localUsed;
			try
			{
				smiles.UseSmile(hello);
				Assert.Equal(1, shown);
				Assert.Same(hello, smiles.lastSmileUsage);
				RunUntil(() => smiles.lastSmileUsage == null, "smile cleared");

				smiles.maxUsages = 2;
				smiles.UseSmile(hello);
				smiles.UseSmile(hello);
				Assert.Equal(2, smiles.currenUsages);
				Assert.Equal(2, shown);
			}
			finally
			{
				RideUnitSmiles.localPlayerUsedSmile -= localUsed;
			}
		}

		// E16
		[Fact]
		public void SplitScreenGivesEachPlayerACameraRect()
		{
			var ride = StartRace();
			var module = ride.rideCameraModule;

			module.SetPlayers(new IRidePlayer[] { CreatePlayer("a", true, false), CreatePlayer("b", true, false) });
			Assert.Equal(new[] { new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 1, 0.5f) }, module.cameras.Select(c => c.rect).ToArray());
			Assert.Equal(new[] { "MainCamera", "Untagged" }, module.cameras.Select(c => c.tag).ToArray());

			module.SetPlayers(new IRidePlayer[] { CreatePlayer("a", true, false), CreatePlayer("b", true, false), CreatePlayer("c", true, false) });
			Assert.Equal(new[] { new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f), new Rect(0, 0, 0.5f, 0.5f) }, module.cameras.Select(c => c.rect).ToArray());
		}

		// E17
		[Fact]
		public void WheelDirtShowsOnTheScenesGroundMaterialWhileTheWheelTouchesIt()
		{
			var ride = StartRace();
			var wheel = (BikePhysicalWheel)ride.localPlayer.unit.bike.GetComponent<IBikeDynamic>().rearWheel;
			var fx = wheel.GetComponent<BikeWheelFX>();
			var dirt = wheel.GetComponentInChildren<WheelDirt>();
			var ground = new GameObject("Ground");
			ground.AddComponent<MeshRenderer>().sharedMaterial = DB.GetItem<RideSceneInfo>("RideTrack").Load<RideFXData>("FX").wheelsDirtData[0].materials[0];
			var hit = new Collision { collider = ground.AddComponent<BoxCollider>(), relativeVelocity = new Vector3(0, 0, 8), contacts = new[] { new ContactPoint { point = new Vector3(0, 0, 12) } } };

			wheel.SendMessage("OnCollisionEnter", hit);
			EngineLoop.RunFor(0.2f);

			Assert.Same(ground.GetComponent<MeshRenderer>().sharedMaterial, fx.contactMaterial);
			Assert.Equal(1f, dirt.dirtEnablePercent);
			Assert.Equal(8f, dirt.contactPower);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 12), dirt.transform.position) < 0.001f);

			wheel.SendMessage("OnCollisionExit", hit);
			EngineLoop.RunFor(0.6f);
			Assert.False(dirt.dirtEnabled);
		}

		// E18
		[Fact]
		public void TheRaceScenesRenderSettingsApplyWhileItsLoaderLives()
		{
			RenderSettings.fog = false;
			RenderSettings.fogDensity = 0.01f;
			StartRace();

			Assert.True(RenderSettings.fog);
			Assert.Equal(0.02f, RenderSettings.fogDensity);

			Object.Destroy(Object.FindObjectOfType<RideSceneRenderSettingsLoader>().gameObject);
			EngineLoop.RunFrames(1);
			Assert.False(RenderSettings.fog);
			Assert.Equal(0.01f, RenderSettings.fogDensity);
		}
	}
}
