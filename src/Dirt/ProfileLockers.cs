/*
 * Creates one ProfileLocker per locker record and answers whether lockable database items are
 * unlocked. An item is unlocked when every one of its lock requirements is met, as judged from the
 * matching locker's progress. On each profile change it rechecks every item and queues an unlock
 * popup for items that went from locked to unlocked.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt {
    public class ProfileLockers : MonoBehaviour {
        /// <summary>
        /// Holds one cloned locker instance per record, keyed by that record.
        /// </summary>
        private readonly Dictionary<ProfileLockerInfo, ProfileLocker> _lockers = new Dictionary<ProfileLockerInfo, ProfileLocker>();
        private readonly List<ILockable> _items = new List<ILockable>();
        private readonly HashSet<ILockable> _lockedItems = new HashSet<ILockable>();

        public GUIPopupInfo unlockPopup;

        public ReadOnlyCollection<ILockable> items {
            get {
                return _items.AsReadOnly();
            }
        }

        private void Awake() {
            foreach (ProfileLockerInfo info in DB.GetItems<ProfileLockerInfo>()) {
                // Each record's prefab is cloned and named after the record, giving one locker
                // object per record.
                var prefab = DBUtils.LoadPrefab<ProfileLocker>(info);
                var instance = ObjectUtils.Clone(prefab);
                TransformUtils.ResetPRS(instance.transform, transform);
                instance.name = info.name;
                _lockers.Add(info, instance);
            }

            ArrayUtils.SetItems(_items, ArrayUtils.SelectOfType<ILockable>(DB.GetItems<DBItem>()));
        }

        private void OnEnable() {
            ServerProfile.profileChanged += OnProfileChanged;
        }

        private void OnDisable() {
            ServerProfile.profileChanged -= OnProfileChanged;
        }

        // An item seen locked that a later profile change unlocks is queued for its unlock popup.
        private void OnProfileChanged() {
            // An item that is already unlocked at its first check never enters the set, so no
            // popup is queued for it.
            foreach (ILockable item in _items) {
                if (IsItemLocked(item)) {
                    _lockedItems.Add(item);
                } else if (_lockedItems.Remove(item)) {
                    AppModules.GetInstance<UnlocksQueue>().AddUnlock(new UnlockShowData { popup = unlockPopup, item = item });
                }
            }
        }

        public ProfileLocker GetLocker(ProfileLockerInfo info) {
            return _lockers.GetValue(info);
        }

        public int GetCurrentProgress(ProfileLockerInfo lockerInfo, DBItem item) {
            ProfileLocker locker = GetLocker(lockerInfo);
            return locker.GetCurrentProgress(item);
        }

        public bool IsLockItemCompleted(ItemLockData data) {
            ProfileLockerInfo lockerInfo = data.lockerInfo;
            int progress = GetCurrentProgress(lockerInfo, data.item);
            // Met when progress reaches count, then flipped by inverse. Progress 3 of 5 gives
            // false, or true with inverse; progress 5 of 5 gives true, or false with inverse.
            return (progress >= data.count) ^ lockerInfo.inverse;
        }

        public bool IsLockItemUncompleted(ItemLockData data) {
            return !IsLockItemCompleted(data);
        }

        public bool IsItemUnlocked(ILockable item) {
            return IsItemUnlocked(item.lockItems);
        }

        /// <summary>
        /// Stops at the first unmet requirement; an empty array counts as unlocked.
        /// </summary>
        public bool IsItemUnlocked(ItemLockData[] lockItems) {
            for (int i = 0; i < lockItems.Length; i++) {
                ItemLockData lockItem = lockItems[i];
                if (IsLockItemUncompleted(lockItem)) {
                    return false;
                }
            }

            return true;
        }

        public bool IsItemLocked(ILockable item) {
            return !IsItemUnlocked(item);
        }
    }
}
