/*
 * Base shop entry decoded from server JSON. Reload fills visibility, category, end time, preview
 * item and price, and the computed properties decide whether the entry counts as active. The id is
 * read from the itemId key. Subclasses call base.Reload before they read their own keys.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ShopItem : ServerItem
    {
        public bool                invisible;
        public ShopCategoryInfo    category;
        public DateTime            endAt;

        public bool                endless;

        public DBItem              previewItem;
        public ShopItemPrice       price;

        /// <summary>
        /// An invisible item is never active. Otherwise an endless item is always active, and a
        /// timed item is active only while the server timer reports more than zero seconds left.
        /// </summary>
        public bool                isActive               { get { return !invisible && (endless || (this.timeLeft > 0f)); } }

        public bool                hasPreviewItem         { get { return this.previewItem != null; } }

        public float               timeLeft               { get { return SyncTime.serverTimer.GetLeftSeconds(this.endAt); } }

        protected override string  CustomLoadId(IDictionary<string, object> jsonObject)
        {
            return JsonValuesUtils.GetString(jsonObject, "itemId", string.Empty);
        }

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            this.invisible    = JsonValuesUtils.GetBool    (jsonObject, "invisible",     false);
            this.category     = JsonValuesUtils.GetDBItem<ShopCategoryInfo>(jsonObject, "category", null);
            this.endAt        = JsonValuesUtils.GetDateTime(jsonObject, "endAt",         default(DateTime));
            // An item with no endAt key is endless. In that case endAt keeps its default value,
            // and isActive never consults timeLeft.
            this.endless      = !jsonObject.ContainsKey("endAt");

            this.previewItem  = JsonValuesUtils.GetDBItem<DBItem>(jsonObject, "previewItem", null);

            this.price        = JsonCodingUtils.CreateDecoding<ShopItemPrice>(jsonObject);
            // The back-reference lets price code reach the item it belongs to.
            this.price.shopItem = this;
        }
    }
}
