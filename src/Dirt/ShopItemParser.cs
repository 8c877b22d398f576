/*
 * Turns a shop item JSON object into the matching ShopItem subclass. The itemType string is parsed
 * into ShopItemType, a new instance is chosen by that type, and Init is then called on it with the
 * same JSON.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class ShopItemParser
    {
        public static ShopItem ParseShopItem(IDictionary<string, object> jsonObject)
        {
            var item = CreateShopItemInstance(jsonObject);
            // A null instance is returned as is, without calling Init.
            if(item != null)
            {
                item.Init(jsonObject);
            }

            return item;
        }

        public static ShopItem CreateShopItemInstance(IDictionary<string, object> jsonObject)
        {
            var strType = JsonValuesUtils.GetString(jsonObject, "itemType", string.Empty);
            ShopItemType type;
            // An unparsable or empty itemType logs a warning and yields null.
            if(!EnumUtils.TryParseEnum(strType, true, out type))
            {
                Debug.LogWarningFormat("Unkown shop item type: \"{0}\"", strType);
                return null;
            }

            switch(type)
            {
                case ShopItemType.BikeBundle: return new ShopItemBikeBundle();
                case ShopItemType.Currency:   return new ShopItemCurrency();
                case ShopItemType.GameCase:   return new ShopItemGameCase();
            }

            // Reached only by an enum value that has no case above.
            return null;
        }

        public static string GetShopItemId(IDictionary<string,object> jsonObject)
        {
            // Reads the same itemId key that ShopItem uses for its id.
            return JsonValuesUtils.GetString(jsonObject, "itemId", string.Empty);
        }

        public enum ShopItemType
        {
            BikeBundle,
            Currency,
            GameCase,
        }
    }
}
