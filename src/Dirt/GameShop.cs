/*
 * Keeps the client's shop catalogue in step with server data and routes purchases. Login data and
 * profile reload changes both feed LoadShopData, which rebuilds the item list through ServerItems,
 * registers store products with GamePurchases, clears cached queries, raises shopItemsChanged and
 * restarts a watcher for expiring items. Buying branches on the price kind: store purchases finish
 * through the purchaseSucceed event, and currency purchases finish through a server command
 * callback. Both paths raise shopItemPurchased. The cached active-item and category queries must
 * be cleared whenever the items or their active state change.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Purchase;
using Vellatix.Server;

namespace Vellatix.Dirt
{
    public class GameShop: MonoBehaviour, ILoginResultLoader, IProfileCustomLoader
    {
        [NotNullField] public GameServerCommandInfo buyShopItemWithGamePriceCommand;
        [NotNullField] public GameServerCommandInfo updateShopCommand;

        List<ShopItem> _shopItems = new List<ShopItem>();
        CachedQueries _queries = new CachedQueries();

        public static event Action shopItemsChanged;
        public static event Action<ShopItem> shopItemPurchased;

        public List<ShopItem> shopItems { get { return _shopItems; } }
        /// <summary>
        /// The result is cached by _queries until Clear. activeCategories is built from it, so both
        /// go stale together.
        /// </summary>
        public ShopItem[] activeShopItems { get { return _queries.Query(() => _shopItems.Where(i => i.isActive).ToArray()); } }
        public ShopCategoryInfo[] activeCategories { get { return _queries.Query(() => activeShopItems.SelectNotNull(i => i.category).Distinct().ToArray()); } }

        public ShopItem[] GetActiveShopItems(ShopCategoryInfo category)
        {
            return _queries.FilterItems(activeShopItems, category, i => i.category);
        }

        void ILoginResultLoader.LoadLoginResult(IDictionary<string, object> data)
        {
            LoadShopData(data.GetChildOrCreate("shopData"));
        }

        void IProfileCustomLoader.Reload(ProfileReloadData reloadData)
        {
            // Every change set that carries shopData reloads the whole catalogue, so a later set
            // replaces what an earlier one loaded.
            foreach (var changes in reloadData.customChangesList)
            {
                var shopData = changes.GetChild<IDictionary<string, object>>("shopData");
                if (shopData != null)
                    LoadShopData(shopData);
            }
        }

        void OnEnable()
        {
            // The handler is subscribed only while the component is enabled. A store purchase that
            // completes while it is disabled raises no shopItemPurchased.
            GamePurchases.purchaseSucceed += OnPurchaseSucceed;
        }

        void OnDisable()
        {
            GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
        }

        void OnPurchaseSucceed(PurchaseResult result)
        {
            var purchedId = result.productId;
            // Items without iapData are filtered out first, so the productId comparison never
            // reads a null iapData.
            var shopItem = _shopItems.Where(i => i.price.iapData != null).FirstOrDefault(i => i.price.iapData.productId == purchedId);
            if (shopItem != null)
                shopItemPurchased.SafeInvoke(shopItem);
        }

        public void LoadShopData(IDictionary<string, object> shopData)
        {
            var itemParser = new ServerItemParser<ShopItem>();
            itemParser.customGetId = ShopItemParser.GetShopItemId;
            itemParser.customCreateInstance = ShopItemParser.CreateShopItemInstance;
            // The parser is registered before SetItems, so shop entries get shop-specific ids and
            // instances.
            ServerItems.SetItemParser(itemParser);
            ServerItems.SetItems<ShopItem>(shopData.GetChildren<IDictionary<string, object>>("shopItems"));
            _shopItems.SetItems(ServerItems.GetItems<ShopItem>());

            var purchases = AppModules.GetInstance<GamePurchases>();
            purchases.UpdatePurchaseItems(_shopItems.SelectNotNull(i => i.price.iapData).Select(i => new PurchaseItemEntry { productId = i.productId, soAvailable = i.soAvailable }));

            // Clearing after the list is replaced makes the active queries recompute from the new
            // items.
            _queries.Clear();

            shopItemsChanged.SafeInvoke();

            // Restarting drops any running watcher that still holds items from the previous list.
            MonoBehaviourUtils.RestartCoroutine(this, C_CheckActive);
        }

        IEnumerator C_CheckActive()
        {
            // Only timed items can expire. They are sorted by endAt, so with end times 10 and 20
            // the loop waits for the first, raises a change, then waits for the second and raises
            // another. Each wait polls once per frame.
            var activeItems = _shopItems.Where(i => !i.endless && i.isActive).ToArray();
            activeItems.Sort(i => i.endAt);
            foreach (var item in activeItems)
            {
                while (item.isActive)
                    yield return 0;
                _queries.Clear();
                shopItemsChanged.SafeInvoke();
            }
        }

        public void BuyShopItem(ShopItem shopItem)
        {
            var gamePrice = shopItem.price;
            if (gamePrice.iapData != null)
            {
                BuyShopItemWithIAPPrice(shopItem);
            }
            else if (gamePrice.gamePrice != null)
            {
                BuyShopItemWithGamePrice(shopItem);
            }
            else
            {
                Debug.LogErrorFormat("Unkown price format for shop item \"{0}\"", shopItem.id);
            }
        }

        void BuyShopItemWithIAPPrice(ShopItem shopItem)
        {
            var purchases = AppModules.GetInstance<GamePurchases>();
            purchases.BuyIAP(shopItem.price.iapData.productId);
        }

        void BuyShopItemWithGamePrice(ShopItem shopItem)
        {
            var command = GameServer.instance.CreateCommand(buyShopItemWithGamePriceCommand);
            command.data.Set("itemId", shopItem.id);

            command.callback = () =>
            {
                if (command.GetResultFlag())
                {
                    shopItemPurchased.SafeInvoke(shopItem);
                }

                // Rewards from the command are shown whether or not the result flag is set.
                var rewards = AppModules.GetInstance<Rewards>();
                rewards.ShowRewardDataFromCommand(command);
            };
            command.start();
        }

        public Coroutine UpdateShopData()
        {
            var updateShop = GameServer.instance.CreateCommand(updateShopCommand);
            // Returns the coroutine started for the command, so a caller can yield on it until the
            // command finishes.
            return updateShop.start();
        }
    }
}
