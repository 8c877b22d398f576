/*
 * Tracks which bike bundle ids are new to the player and persists two id sets through the settings
 * helpers. When the shop's items change, the active bundles become the current set. An id counts
 * as new if it was missing from the previous current set or was already new. Marking an item
 * viewed or unviewed edits the new set, then saves and raises itemStateChanged only when the set
 * actually changed. The event subscriptions follow enable and disable.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ShopNewItems : MonoBehaviour
	{
        public string               currentItemsKey = "oldItems";
        public string               newItemsKey     = "newItems";

        public static event Action<ShopItem> itemStateChanged;

        private HashSet<string>     _newItems     = new HashSet<string>();
        private HashSet<string>     _currentItems = new HashSet<string>();

        private void OnEnable()
        {
            App.reloadSettings += this.OnReloadSettings;
            GameShop.shopItemsChanged += this.OnShopItemChanged;
        }

        private void OnDisable()
        {
            App.reloadSettings -= this.OnReloadSettings;
            GameShop.shopItemsChanged -= this.OnShopItemChanged;
        }

        private void OnShopItemChanged()
        {
            var shop = AppModules.GetInstance<GameShop>();
            var shopItems = shop.activeShopItems.SelectOfType<ShopItemBikeBundle>().ToArray();

            this.SetCurrentItems(shopItems);
        }

        private void OnReloadSettings()
        {
            // Settings reloads feed the stored sets back through Load.
            GameUtils.LoadSettings(this, Load);
        }

        public void Load(IDictionary<string, object> data)
        {
            this._newItems.SetItems(data.GetEnumerable<string>(this.newItemsKey));
            this._currentItems.SetItems(data.GetEnumerable<string>(this.currentItemsKey));
        }

        public void Save(IDictionary<string, object> data)
        {
            data.Set(this.newItemsKey,     this._newItems.ToArray());
            data.Set(this.currentItemsKey, this._currentItems.ToArray());
        }

        public void SetCurrentItems(IList<ShopItem> items)
        {
            // Copies are taken before clearing so that the previous state can still be compared.
            // Ids that are no longer offered drop out of both sets.
            var currentItems = new HashSet<string>(this._currentItems);
            var newItems     = new HashSet<string>(this._newItems);

            this._currentItems.Clear();
            this._newItems.Clear();

            foreach(var item in items)
            {
                // For example, with a previous current set of {A,B} and a new set of {B}, the
                // items A, B and C give a new set of {B,C} and a current set of {A,B,C}.
                if((!currentItems.Contains(item.id)) || newItems.Contains(item.id))
                {
                    this._newItems.Add(item.id);
                }
                this._currentItems.Add(item.id);
            }

            GameUtils.SaveSettings(this, Save);
        }

        public bool IsNew(ShopItem item)
        {
            return this._newItems.Contains(item.id);
        }

        public void MarkAsUnviewed(ShopItem item)
        {
            // Add returns false for an id that is already new, so a repeated call neither saves
            // nor fires the event.
            if(this._newItems.Add(item.id))
            {
                GameUtils.SaveSettings(this, Save);
                itemStateChanged.SafeInvoke(item);
            }
        }

        public void MarkAsViewed(ShopItem item)
        {
            // Remove returns false for an id that is not new, so viewing such an item twice has no
            // effect.
            if(this._newItems.Remove(item.id))
            {
                GameUtils.SaveSettings(this, Save);
                itemStateChanged.SafeInvoke(item);
            }
        }
	}
}
