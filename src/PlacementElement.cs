/*
 * Base for components that a placement panel collects, orders by priority, and then caches through
 * FindComponents before repositioning them through UpdatePlacement.
 */
using UnityEngine;

namespace Vellatix
{
    public abstract class PlacementElement : MonoBehaviour
    {
        public int priority;

        /// <summary>
        /// When set, PlacementPanel drops this element in play mode.
        /// </summary>
        public bool editor;

        public abstract void FindComponents();

        public abstract void UpdatePlacement();
    }
}
