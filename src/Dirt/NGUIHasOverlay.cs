/*
 * Reports through data binding whether any NGUI panel at or above a given depth is currently
 * showing content. It rechecks every frame, in edit mode too, but raises OnDataChanged only in
 * play mode and only when the result flips.
 */
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class NGUIHasOverlay : DataSource
    {
        public int depth;
        private bool _hasOverlay;

        public bool hasOverlay
        {
            get
            {
                return _hasOverlay;
            }
        }

        void Update()
        {
            var oldValue = _hasOverlay;
            _hasOverlay = CheckOverlay();

            // If state changed and scene is playing, invoke OnDataChanged
            if (oldValue != _hasOverlay && Application.isPlaying)
            {
                OnDataChanged();
            }
        }

        public bool CheckOverlay()
        {
            // Scans all panels in UIPanel.list and returns true at the first one that qualifies.
            // An empty list gives false.
            for (int i = 0; i < UIPanel.list.Count; ++i)
            {
                if (IsPanelHasOverlay(UIPanel.list[i], depth))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsPanelHasOverlay(UIPanel panel, int depth)
        {
            // A panel counts only when all four conditions hold. For example, with depth 10, an
            // enabled panel at depth 10 with alpha 0.5 and one widget counts, but the same panel
            // at alpha 0 does not.
            return panel.depth >= depth && panel.enabled && panel.alpha > 0f && panel.widgets.Count > 0;
        }
    }
}
