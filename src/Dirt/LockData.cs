/*
 * Holds an item's lock requirements, decoded from the "lockItems" JSON array and exposed as the
 * ILockable lock list.
 */
namespace Vellatix.Dirt {
    [System.Serializable]
    public class LockData : ILockable, Vellatix.Json.IJsonDecoding {
        public ItemLockData[] lockItems;

        ItemLockData[] ILockable.lockItems {
            get {
                return lockItems;
            }
        }

        void Vellatix.Json.IJsonDecoding.Decode(System.Collections.Generic.IDictionary<string, object> jsonObject) {
            lockItems = LinqReplacement.ToArray(Vellatix.Json.JsonCodingUtils.GetDecodings<ItemLockData>(jsonObject, "lockItems"));
        }
    }
}
