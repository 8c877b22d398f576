/*
 * Placement element that, on each placement pass, asks the UIRect on the same object to recompute
 * its anchors. FindComponents must run first to cache the rect.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(UIRect))]
    public class PlacementElementUIRectAnchors : PlacementElement
    {
        private UIRect _rect;

        public override void FindComponents()
        {
            _rect = GetComponent<UIRect>();
        }

        public override void UpdatePlacement()
        {
            _rect.UpdateAnchors();
        }
    }
}
