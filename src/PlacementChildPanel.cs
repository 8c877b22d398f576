/*
 * Forwards placement updates to the first PlacementPanel on this object or its children, inactive
 * ones included. FindComponents locates the panel, and with dynamicChild set, the search runs
 * again on every update.
 */
using UnityEngine;

namespace Vellatix {
    /// <summary>
    /// Places first child panel contained within gameobject.
    /// </summary>
    public class PlacementChildPanel: PlacementElement {
        /// <summary>
        /// Set this when the child panel may be swapped at runtime. It costs one hierarchy search
        /// per update.
        /// </summary>
        public bool dynamicChild = false;


        private PlacementPanel _child;


        public override void FindComponents() {
            this.UpdateChild();
        }

        public override void UpdatePlacement() {
            if(this.dynamicChild) {
                this.FindComponents();
            }

            // If FindComponents never ran and dynamicChild is off, _child is null and nothing is
            // placed.
            if(this._child != null) {
                this._child.UpdatePlacement();
            }
        }

        private void UpdateChild() {
            this._child = this.GetComponentInChildren<PlacementPanel>(true);
        }
    }
}
