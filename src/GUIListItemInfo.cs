/*
 * Database entry for a list item prefab: its data type and shared pool size.
 */
namespace Vellatix
{
    [DBPrefab(typeof(GUIListItem))]
    public class GUIListItemInfo : DBItem
    {
        [SerializedType(excludeStatic = true)]
        public string fullTypeName;
        public int poolCount;
    }
}
