/*
 * Database record for a lock condition whose prefab is a ProfileLocker; inverse flips the
 * completion test.
 */
namespace Vellatix.Dirt {
    [DBItemMetaClass]
    [DBPrefab(typeof(ProfileLocker))]
    public class ProfileLockerInfo : DBItem {
        [DBItemMetaField]
        public bool inverse;
    }
}
