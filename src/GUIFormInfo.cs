/*
 * Database item for a form, holding its pooling settings.
 */
namespace Vellatix {
    [DBPrefab(typeof(GUIForm<>))]
    public class GUIFormInfo : DBItem {
        public int poolCount;
        public bool pool = true;
    }
}
