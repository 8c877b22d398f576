using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// E15: the track built from the room's track string in the race scene (src/Resources/DB/RideUnit/RideTrack*).
	public class RideUnitTrackTests : AppTestBase
	{
		private TrackDBItems LoadTrackScene()
		{
			Boot();
			var scenes = Scenes.instance;
			scenes.LoadScene(DB.GetItem<RideSceneInfo>("RideTrack"));
			RunUntil(() => !scenes.sceneLoading, "race scene load");
			return new GameObject("Track").AddComponent<TrackDBItems>();
		}

		[Fact]
		public void TrackStringBecomesTrackItemsJoinedEndToStart()
		{
			var track = LoadTrackScene();

			var done = track.CreateTrack("Start|Jump|Flat|Finish", false);
			RunUntil(() => !done.keepWaiting, "track creation");

			Assert.True(track.isReady);
			var items = track.generatedItems.ToArray();
			Assert.Equal(new[] { "Start", "Jump", "Flat", "Finish" }, items.Select(i => i.transform.name).ToArray());
			Assert.All(items, i => Assert.Same(track.transform, i.transform.parent));
			for (int i = 1; i < items.Length; i++)
				Assert.True(Vector3.Distance(items[i - 1].GetEndPoint(), items[i].GetStartPoint()) < 0.001f);
			Assert.Equal(new Vector3(0, 2, 90), items[3].GetEndPoint());
			Assert.NotNull(Object.FindObjectOfType<TrackStart>());
			Assert.Equal(80f, Object.FindObjectOfType<RideFinishPoint>().transform.position.z, 3);
		}

		[Fact]
		public void UnknownItemsAreSkippedAndANewStringReplacesTheTrack()
		{
			var track = LoadTrackScene();
			var first = track.CreateTrack("Start|Finish", true);
			RunUntil(() => !first.keepWaiting, "first track");

			var second = track.CreateTrack("Start|Loop|Jump|Finish", true);
			RunUntil(() => !second.keepWaiting, "second track");
			EngineLoop.RunFrames(1);

			Assert.Equal(new[] { "Start", "Jump", "Finish" }, track.generatedItems.Select(i => i.transform.name).ToArray());
			Assert.Equal(3, track.transform.childCount);
		}

		[Fact]
		public void GeneratedLevelHasStartItemsOfTheLengthAndFinish()
		{
			var scene = LoadTrackSceneInfo();

			var level = scene.GenerateLevel(100).Split('|');

			Assert.Equal("Start", level.First());
			Assert.Equal("Finish", level.Last());
			Assert.True(scene.GetTrackLength(string.Join("|", level)) >= 100);
		}

		[Fact]
		public void BackgroundCoversTheTrackAndItsBonusLength()
		{
			var track = LoadTrackScene();
			var background = new GameObject("Background").AddComponent<TrackBackgroundDBItems>();
			background.bonusLength = 100;

			var done = track.CreateTrack("Start|Jump|Finish", true);
			RunUntil(() => !done.keepWaiting, "track creation");

			var hills = background.transform.Cast<Transform>().ToArray();
			Assert.Equal(2, hills.Length);
			Assert.All(hills, h => Assert.Equal("Hills", h.name));
			Assert.Equal(new Vector3(0, 0, 100), hills[1].position);
		}

		private RideSceneInfo LoadTrackSceneInfo()
		{
			Boot();
			return DB.GetItem<RideSceneInfo>("RideTrack");
		}
	}
}
