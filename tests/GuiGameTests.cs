using System.Linq;
using UnityEngine;
using Vellatix.Dirt;
using Xunit;

namespace Vellatix.Tests
{
	// A10: the GUIGame facade (src/Resources/DB/GUI/Game) shows the game's popups through GUIPopups.
	public class GuiGameTests : GuiTestBase
	{
		[Fact]
		public void ResourceButtonShowsShopProductsAndBackHidesThem()
		{
			Boot();
			var frame = ShowFrame(mainMenu);
			var popups = GUIPopups.instance;
			var shop = DB.GetItem<GUIPopupInfo>("ShopProductsPopup");

			GUIGame.ShowPurchases(DB.GetItem<Vellatix.Dirt.GameCurrencyInfo>("Coins"));
			RunUntil(() => popups.IsShowed(shop), "the shop products popup is shown");
			Assert.True(GUIGame.shopIsShowing);
			var args = popups.GetComponent(shop).GetComponent<GUIViewArguments>();
			Assert.Same(DB.GetItem<ShopCategoryInfo>("ShopOffers"), args.arg1);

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
			GUIGame.SetPopupState(helper, false);
			RunUntil(() => !GUIGame.IsPopupShowed(helper), "the helper is hidden");

			GUIGame.ShowWarning("Careful");
			RunUntil(() => GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("MessagePopup")), "the warning is shown");
			Assert.True(GUIGame.IsLayerShowed(helper.layer));
		}
	}
}
