/*
 * Game case shop entry. After the base fields are read, it resolves the gameCase database item,
 * which stays null when the key is absent.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ShopItemGameCase : ShopItem
    {
        public GameCaseInfo gameCase;

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            base.Reload(jsonObject);
            this.gameCase = JsonValuesUtils.GetDBItem<GameCaseInfo>(jsonObject, "gameCase", null);
        }
    }
}
