/*
 * Checks that the room's track string is built into track items laid end to start under the track,
 * with a matching background, and that a new string replaces the old items. Also checks that a
 * generated level string starts with Start, ends with Finish and reaches the asked length.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// The track of the race built from the room's track string (src/Resources/DB/RideUnit/RideTrack*).
	public class RideUnitTrackTests : RideSessionTestBase
	{
		[Fact]
		public void TheRoomsTrackStringBecomesTrackItemsJoinedEndToStartWithTheBackgroundAndANewStringReplacesIt()
		{
			BootRide();
			// Items are named after the pipe-separated parts, in the same order.
			server.rideTrack = "Start|Jump|Flat|Finish";
			var ride = StartRace();
			var track = ride.track;

			Assert.True(track.isReady);
			var items = track.generatedItems.ToArray();
			Assert.Equal(new[] { "Start", "Jump", "Flat", "Finish" }, items.Select(i => i.transform.name).ToArray());
			Assert.All(items, i => Assert.Same(track.transform, i.transform.parent));
			for (int i = 1; i < items.Length; i++)
				Assert.True(Vector3.Distance(items[i - 1].GetEndPoint(), items[i].GetStartPoint()) < 0.001f);
			Assert.Equal(new Vector3(0, 2, 90), items[3].GetEndPoint());
			Assert.All(items, i => Assert.Equal(Layer.Floor, i.transform.Find("Ground").gameObject.layer));
			Assert.Same(Object.FindObjectOfType<TrackStart>(), ride.trackStart);
			Assert.Equal(80f, ride.endWorldPoint.z, 3);
			// The background covers the track and its bonus length.
			var hills = Object.FindObjectOfType<TrackBackgroundDBItems>().transform.Cast<Transform>().ToArray();
			Assert.Equal(new[] { "Hills", "Hills" }, hills.Select(h => h.name));
			Assert.Equal(new Vector3(0, 0, 100), hills[1].position);

			// The second string holds a Loop that yields no item; only Start, Jump and Finish are
			// expected, and the old four children must be gone.
			var second = track.CreateTrack("Start|Loop|Jump|Finish", true);
			RunUntil(() => !second.keepWaiting, "second track");
			EngineLoop.RunFrames(1);

			Assert.Equal(new[] { "Start", "Jump", "Finish" }, track.generatedItems.Select(i => i.transform.name).ToArray());
			Assert.Equal(3, track.transform.childCount);
		}

		[Fact]
		public void GeneratedLevelHasStartItemsOfTheLengthAndFinish()
		{
			Boot();
			var scene = DB.GetItem<RideSceneInfo>("RideTrack");

			var level = scene.GenerateLevel(100).Split('|');

			Assert.Equal("Start", level.First());
			Assert.Equal("Finish", level.Last());
			// Joining the parts back gives a length of at least the 100 asked for.
			Assert.True(scene.GetTrackLength(string.Join("|", level)) >= 100);
		}
	}
}
