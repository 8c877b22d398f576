/*
 * Tests of the GUI's refusals and edge rules, each booting the app and stepping the engine until a
 * condition holds. Show and hide calls that do not fit the current state return null, and list
 * selection changes only for listed new items. A running action queue is not restarted, GUIEffect
 * progress runs linearly and reverses from where it stands, and Music keeps a clip playing when
 * the same tag is asked for again.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// Rules the GUI rests on: refused show/hide calls, list selection, action starts, effect timing, music tags.
	public class GuiRuleTests : GuiTestBase
	{
		[Fact]
		public void FramesAndPopupsRefuseCallsThatDoNotFitTheirState()
		{
			Boot();
			var frames = GUIFrames.instance;
			var popups = GUIPopups.instance;
			var message = DB.GetItem<GUIPopupInfo>("MessagePopup");
			var frame = MainMenu().GetComponent<GUIFrame>();

			// Showing the frame that is already current, going Back to or hiding a frame that is
			// not in the stack, and hiding the current main menu all return null and leave the
			// current frame as it was.
			Assert.Null(frames.Show(mainMenu));
			Assert.Null(frames.Back(settingsFrame));
			Assert.Null(frames.Hide(settingsFrame));
			Assert.Null(frames.Hide(mainMenu));
			Assert.Same(frame, frames.GetCurrentFrame());

			// Hiding a popup that is not shown, and showing one that already is, both return null.
			Assert.Null(popups.Hide(message));
			var popup = ShowPopup("MessagePopup", "Hello");
			Assert.Null(popups.Show(message));

			// A hiding popup shown again with Force is taken over, not made twice.
			popups.Hide(message);
			// Running three frames starts the hide effect without ending it, so the Force show
			// below meets a popup that is still hiding.
			EngineLoop.RunFrames(3);
			Assert.True(popup.hiding);
			popups.Show(message, ShowOptions.Force);
			RunUntil(() => popups.IsShowed(message), "the popup is shown again");
			Assert.Same(popup, popups.GetComponent(message));
			// A scale of one on the same component shows that the show effect ran to its end on
			// the reused popup.
			Assert.Equal(Vector3.one, popup.transform.localScale);
		}

		[Fact]
		public void ListSelectionChangesOnlyForListedNewItems()
		{
			Boot();
			var list = ShowPopup("ListPopup").GetComponentInChildren<GUIList>();
			int changes = 0;
			list.selectionChanged += () => changes++;
			list.SetItems(new[] { "a", "b" });

			// Setting the same item again, or an item that is not listed, raises no event, so only
			// the first set counts and the selection stays at a.
			list.selectedItem = "a";
			list.selectedItem = "a";
			list.selectedItem = "z";
			Assert.Equal(1, changes);
			Assert.Equal("a", list.selectedItem);

			// An item of a type no list item shows gets no view.
			list.AddItems(new object[] { 5 });
			Assert.Equal(new object[] { "a", "b", 5 }, list.currentElements.ToArray());
			// currentListItems follows currentElements by index, so the int in the third slot has
			// a null view.
			Assert.Null(list.currentListItems.ElementAt(2));

			list.RemoveItems(new[] { "a" });
			Assert.Equal(new object[] { "b", 5 }, list.currentElements.ToArray());
			// Removing the selected item clears the selection and raises selectionChanged, which
			// makes the second change counted.
			Assert.False(list.hasSelectedItem);
			Assert.Equal(2, changes);

			// The removed selection's freed view shows the new item, which is not selected by that.
			list.selectedItem = "b";
			list.SetItems(new[] { "c" });
			Assert.False(list.hasSelectedItem);
		}

		[Fact]
		public void RunningActionIsNotRestartedAndDisabledChildIsSkipped()
		{
			Boot();
			var info = DB.GetItem<AppActionInfo>("OpenSettingsAction");
			var actions = AppModules.GetInstance<AppActions>();
			var action = actions.GetAction(info);
			MainMenu();

			// The queue's wait makes the settings frame appear between 0.5 and 0.6 seconds after
			// the first start; had the second StartAction at 0.3 seconds restarted it, the frame
			// would come at about 0.8.
			float start = Time.time;
			actions.StartAction(info, true, null);
			EngineLoop.RunFor(0.3f);
			actions.StartAction(info, true, null);
			RunUntil(() => GUIFrames.instance.IsShowed(settingsFrame), "the queue ends with the settings frame");
			Assert.InRange(Time.time - start, 0.5f, 0.6f);
			RunUntil(() => !action.executing, "the action ends");

			GUIFrames.instance.Back(mainMenu);
			RunUntil(() => GUIFrames.instance.IsShowed(mainMenu), "back to the main menu");
			// With the child named 1 Wait made inactive, the queue skips it and shows the frame in
			// under 0.1 seconds.
			action.transform.Find("1 Wait").gameObject.SetActive(false);
			start = Time.time;
			actions.StartAction(info, true, null);
			RunUntil(() => GUIFrames.instance.IsShowed(settingsFrame), "the queue runs without the wait");
			Assert.True(Time.time - start < 0.1f);
		}

		[Fact]
		public void EffectWithoutTimeJumpsToItsEndAndPlaysLinearlyOtherwise()
		{
			Boot();
			var effect = ShowPopup("MessagePopup", "Hello").GetComponent<GUIEffect>();

			// Playing backward with zero time returns null and moves the effect at once to that
			// play's end, where the scale is zero.
			Assert.Null(effect.Play(false, 0f));
			Assert.Equal(Vector3.zero, effect.transform.localScale);

			// Played forward over one second, both scale and progress are near 0.5 after half a
			// second, so the effect runs linearly from zero to one.
			effect.Play(true, 1f);
			EngineLoop.RunFor(0.5f);
			Assert.InRange(effect.transform.localScale.x, 0.45f, 0.55f);
			Assert.InRange(effect.progress, 0.45f, 0.55f);

			// Played back from the middle, it reaches the start in the time left.
			effect.Play(false, 1f);
			// Played back from about 0.5 with a one-second time, progress is still above zero at
			// 0.4 seconds and reaches zero by 0.6.
			EngineLoop.RunFor(0.4f);
			Assert.True(effect.progress > 0f);
			EngineLoop.RunFor(0.2f);
			Assert.Equal(0f, effect.progress);
		}

		[Fact]
		public void MusicOfTheSameTagKeepsPlayingAndAnotherTagReplacesIt()
		{
			Boot();
			var menu = new AudioClip();
			var ride = new AudioClip();
			// Both clips use the tag menu, so the second call leaves the first clip playing and
			// never puts the ride clip on any source.
			Music.ChangeMusic(menu, "menu", 1f);
			Music.ChangeMusic(ride, "menu", 1f);
			var sources = Music.instance.GetComponentsInChildren<AudioSource>();
			Assert.Contains(sources, s => s.clip == menu && s.isPlaying);
			Assert.DoesNotContain(sources, s => s.clip == ride);

			// A new tag fades the old source to zero volume and stops it, while the new source
			// gets the volume passed in, 0.5.
			Music.ChangeMusic(ride, "ride", 0.5f);
			var old = sources.Single(s => s.clip == menu);
			var current = sources.Single(s => s.clip == ride);
			RunUntil(() => !old.isPlaying, "the old music stops");
			Assert.Equal(0f, old.volume);
			Assert.Equal(0.5f, current.volume);
		}
	}
}
