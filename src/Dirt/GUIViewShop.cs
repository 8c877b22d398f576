/*
 * Shop view exposing the GameShop module's active items and categories, both read fresh from the
 * module on every access. While enabled, it refreshes through OnBehaviourUpdated whenever GameShop
 * raises shopItemsChanged.
 */
namespace Vellatix.Dirt
{
	public class GUIViewShop : GUIView
	{
		#region Properties

		public GameShop shop
		{
			get
			{
				return AppModules.GetInstance<GameShop>();
			}
		}

        public ShopItem[] activeShopItems
		{
            get
            {
                return shop.activeShopItems;
            }
		}

		public ShopCategoryInfo[] activeShopCategories
		{
			get
			{
				return shop.activeCategories;
			}
		}

        #endregion

		void OnEnable()
        {
			GameShop.shopItemsChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
			GameShop.shopItemsChanged -= OnBehaviourUpdated;
        }
	}
}
