using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// Profile edits through the customization screen opened from the main menu: each picked item is saved with its
	// ServerProfile.Change* command when the screen is left, and the profile shows what the answer's changes hold.
	public class ServerCustomizationTests : AppTestBase
	{
		[Fact]
		public void CustomizationScreenSavesThePickedItemsOnBackAndTheProfileShowsThem()
		{
			BootOnline();
			var profile = Profile.instance;
			Click(MainMenu().Find("Customization").gameObject);
			var frame = ShownFrame("CustomizationFrame");

			var avatar = Pick(frame, "Avatars", profile.userAvatarInfo);
			var background = Pick(frame, "Backgrounds", profile.profileBackgroundInfo);
			var animation = Pick(frame, "Animations", profile.profileAnimationInfo);
			var smiles = Pick(frame, "SmilePacks", profile.smilesPackInfo);
			// Nothing is saved before the screen is left.
			Assert.NotSame(avatar, profile.userAvatarInfo);
			Click(frame.Find("Back/Button").gameObject);

			RunUntil(() => profile.userAvatarInfo == avatar && profile.profileBackgroundInfo == background
				&& profile.profileAnimationInfo == animation && profile.smilesPackInfo == smiles, "the profile does not show the picked items");
		}

		// Clicks the list's first item that is not the current one and returns it.
		static T Pick<T>(Transform frame, string list, T current) where T : class
		{
			var items = frame.Find(list).GetComponent<GUIList>();
			RunUntil(() => items.selectedItem == current && items.currentElements.Count() > 1, "the list " + list + " does not show the choices");
			var item = items.currentListItems.First(i => i.item != current);
			Click(item.transform.Find("Button").gameObject);
			Assert.Same(item.item, items.selectedItem);
			return (T)item.item;
		}
	}
}
