/*
 * Tests of GUIGame calls that drive the booted app's popups and frames, each made as a caller
 * would and followed by RunUntil, which steps the engine until the expected state appears. The
 * shop test pairs ShowPurchases with the frame's back button and checks that shopIsShowing follows
 * both. The helper test covers the show and hide state queries. The error test boots online so
 * that a failed server command reaches the message popup. The menu test checks that the hangar
 * camera ends on the point listed for the chosen frame.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

namespace Vellatix.Tests
{
	// The GUIGame facade (src/Resources/DB/GUI/Game) shows the game's popups through GUIPopups.
	public class GuiGameTests : GuiTestBase
	{
		[Fact]
		public void ResourceButtonShowsShopProductsAndBackHidesThem()
		{
			Boot();
			var frame = MainMenu();
			var popups = GUIPopups.instance;
			var shop = DB.GetItem<GUIPopupInfo>("ShopProductsPopup");

			// Asking for purchases of the Coins currency opens the shop products popup, and its
			// first argument, read through GUIViewArguments, is the ShopOffers category.
			GUIGame.ShowPurchases(DB.GetItem<Vellatix.Dirt.GameCurrencyInfo>("Coins"));
			RunUntil(() => popups.IsShowed(shop), "the shop products popup is shown");
			Assert.True(GUIGame.shopIsShowing);
			var args = popups.GetComponent(shop).GetComponent<GUIViewArguments>();
			Assert.Same(DB.GetItem<ShopCategoryInfo>("ShopOffers"), args.arg1);

			// The frame's back button closes the shop popup instead of leaving the main menu, so
			// the main menu is still the current frame afterwards.
			frame.GetComponentInChildren<GUIBackFrameButton>().Back();
			RunUntil(() => popups.IsHided(shop), "back hides the shop products popup");
			Assert.False(GUIGame.shopIsShowing);
			Assert.Same(mainMenu, GUIFrames.instance.GetCurrentFrameInfo());
		}

		[Fact]
		public void HelperAndWarningReachTheirPopupsAndStateFollowsShowAndHide()
		{
			Boot();
			var helper = DB.GetItem<GUIPopupInfo>("HelperPopup");

			GUIGame.ShowHelper("Hint");
			RunUntil(() => GUIGame.IsHelperShowed(), "the helper is shown");
			Assert.Equal("Hint", GUIPopups.instance.GetComponent(helper).GetComponent<GUIViewArguments>().arg1);
			// SetPopupState with false hides the popup, and IsPopupShowed turns false only once
			// the hide has finished, which is why the test waits.
			GUIGame.SetPopupState(helper, false);
			RunUntil(() => !GUIGame.IsPopupShowed(helper), "the helper is hidden");

			GUIGame.ShowWarning("Careful");
			var message = ShownPopup("MessagePopup");
			Assert.Equal("Careful", message.Find("Text").GetComponent<UILabel>().text);
			// The helper is already hidden, yet its layer still counts as shown while the warning
			// is up.
			Assert.True(GUIGame.IsLayerShowed(helper.layer));
			Click(message.Find("Close/Button").gameObject);
			RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("MessagePopup")), "the warning closes");
		}

		// A failed sync command shows its error text in the same popup (DB/Server/MiddlewareCheckErrorMessage).
		[Fact]
		public void FailedCommandShowsItsErrorText()
		{
			BootOnline();
			var command = GameServer.instance.CreateCommand(DB.GetItem<GameServerCommandInfo>("ChangeUserNameCommand"));

			// The command fails and its error text is shown before the command finishes, and it
			// finishes with hasError set only after the popup is closed.
			command.start();

			var message = ShownPopup("MessagePopup");
			Assert.Equal("The request could not be carried out", message.Find("Text").GetComponent<UILabel>().text);
			Click(message.Find("Close/Button").gameObject);
			RunUntil(() => command.finished, "the command finishes once its error is closed");
			Assert.True(command.hasError);
		}

		// GUIGame.ShowMenu finds the start frame and the menu points in the main scene's HangarMenu.
		[Fact]
		public void ShowMenuFocusesTheHangarOnTheMenusPoint()
		{
			Boot();
			MainMenu();
			var hangar = HangarMenu.instance;
			var point = hangar.mainMenuPoints.Single(p => p.frameInfo == settingsFrame);

			AppModules.GetInstance<GUIGame>().ShowMenu(settingsFrame, null);

			RunUntil(() => GUIFrames.instance.IsShowed(settingsFrame), "the menu's frame is shown");
			// The start frame stays the main menu and settings is pushed above it, while the
			// camera's current point and scroll move to the point listed for settingsFrame.
			Assert.Same(mainMenu, hangar.GetComponentInChildren<GUIStartFrame>().frameInfo);
			Assert.Same(mainMenu, GUIFrames.instance.GetPreviousFrameInfo());
			Assert.Same(point, hangar.camera.currentPoint);
			Assert.Equal(hangar.camera.GetMenuPointScroll(point), hangar.camera.scroll);
		}
	}
}
