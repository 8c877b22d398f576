/*
 * Tracks which completable database items the player has finished and raises itemCompleted when
 * one becomes completed. Awake maps every ICompletable database item to its entry. As a profile
 * loader, Reload rebuilds a cache of unfinished entries on reset, then reports and drops the ones
 * now completed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace Vellatix.Dirt {
    public class ProfileCompletedItems : MonoBehaviour, IProfileLoader {
        public static event Action<ICompletable> itemCompleted;

        private readonly Dictionary<ICompletable, ICompletableEntry> _completableItems = new Dictionary<ICompletable, ICompletableEntry>();
        private readonly HashSet<ICompletableEntry> _uncompletedCache = new HashSet<ICompletableEntry>();
        private List<ICompletable> _items = new List<ICompletable>();

        public ReadOnlyCollection<ICompletable> items {
            get {
                return _items.AsReadOnly();
            }
        }

        private void Awake() {
            foreach (ICompletable completable in DB.GetItems().SelectOfType<ICompletable>()) {
                // Dictionary.Add throws if the same item is enumerated twice.
                _completableItems.Add(completable, completable.GetEntry());
            }

            _items.SetItems(_completableItems.Keys);

            Debug.LogFormat("Completable items: {0}", PrintUtils.PrintAll(_completableItems.Values, i => i.info, "\n"));
        }

        public ICompletableEntry GetEntry(ICompletable item) {
            return _completableItems.GetValue(item);
        }

        /// <summary>
        /// Without a prior reset the cache stays empty, so no completion is reported. Items already
        /// completed at reset time never fire.
        /// </summary>
        public void Reload(bool reset, ServerProfileData data) {
            if (reset) {
                _uncompletedCache.Clear();
                foreach (var item in _completableItems.Values) {
                    if (!item.completed) {
                        _uncompletedCache.Add(item);
                    }
                }
            }

            bool removeCompleted = true;

            foreach (var item in _uncompletedCache) {
                if (item.completed) {
                    removeCompleted = true;
                    Debug.LogFormat("Item completed: {0}", item.info);
                    itemCompleted.SafeInvoke(item.info);
                }
            }

            if (removeCompleted) {
                // Dropping completed entries means each one is announced once and not again,
                // because a reset only re-adds unfinished entries.
                _uncompletedCache.RemoveWhere(i => i.completed);
            }
        }
    }
}
