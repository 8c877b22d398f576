/*
 * Groups the placement elements below this object and runs their placement in priority order.
 * Updates are normally deferred: MarkAsChanged merges any number of requests into one
 * UpdatePlacement at the end of the frame. Every enabled panel is kept in a static set so
 * UpdateAll can refresh them all, either at once or deferred. Panels flagged editor remove
 * themselves at play start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix
{
    [ExecuteInEditMode]
    public class PlacementPanel : MonoBehaviour
    {
        public bool editor;

        private bool _markedAsChanged;

        [NonSerialized]
        private bool _awaked;

        /// <summary>
        /// Holds only enabled panels. OnEnable adds and OnDisable removes, which lets UpdateAll
        /// skip disabled ones.
        /// </summary>
        static HashSet<PlacementPanel> _panels = new HashSet<PlacementPanel>();

        List<PlacementElement> _elements = new List<PlacementElement>();

        public ReadOnlyCollection<PlacementElement> elements
        {
            get
            {
                return _elements.AsReadOnly();
            }
        }

        void Awake()
        {
            // Editor-only panels remove themselves at play start, so they never collect elements
            // or register.
            if (Application.isPlaying && editor)
            {
                Destroy(this);
                return;
            }

            _awaked = true;
            FindComponents();
        }

        public void FindComponents()
        {
            GetComponentsInChildren(true, _elements);
            // Drops elements whose nearest parent panel is a nested one, so each element is driven
            // by a single panel. Editor-only elements are dropped in play mode.
            _elements.RemoveAll(u => !IsParent(u.gameObject) || (Application.isPlaying && u.editor));
            ArrayUtils.Sort(_elements, u => u.priority);
            // Each element caches its components and placement data here, before any
            // UpdatePlacement call can use them.
            _elements.ForEach(u => u.FindComponents());
        }

        public void UpdatePlacement()
        {
            _elements.ForEach(w => w.UpdatePlacement());
            _markedAsChanged = false;
        }

        public void MarkAsChanged()
        {
            // Marking is skipped when already pending or when the object is inactive in the
            // hierarchy, so many calls in one frame produce one update.
            if (!_markedAsChanged && gameObject.activeInHierarchy)
            {
                _markedAsChanged = true;
                this.WaitForEndOfFrame(() =>
                {
                    // Rechecked because OnDisable or an immediate UpdatePlacement clears the flag
                    // before the end of the frame, which cancels this deferred update.
                    if (_markedAsChanged)
                    {
                        UpdatePlacement();
                    }
                });
            }
        }

        void OnEnable()
        {
            MarkAsChanged();
            _panels.Add(this);
        }

        void OnDisable()
        {
            _markedAsChanged = false;
            _panels.Remove(this);
        }

        public bool IsParent(GameObject go)
        {
            var parentPanel = GameObjectUtils.GetComponentInParent<PlacementPanel>(go, true);
            return parentPanel == this;
        }

        /// <summary>
        /// Immediate updates every registered panel now. Otherwise each active panel is marked and
        /// updates at the end of the frame.
        /// </summary>
        public static void UpdateAll(bool immediate)
        {
            if (immediate)
            {
                _panels.ForEach(p => p.UpdatePlacement());
            }
            else
            {
                _panels.ForEach(p => p.MarkAsChanged());
            }
        }
    }
}
