/*
 * Points a sibling PlacementElementUIWidget's anchor and size at the parent when the parent is a
 * UIWidget, and clears both otherwise.
 */
using System;
using UnityEngine;
namespace Vellatix.Dirt {
  [RequireComponent(typeof (PlacementElementUIWidget))]
  public class LocalContextPlacementLink : PlacementElement
  {
    private PlacementElementUIWidget _localPlacement;

    public override void FindComponents()
    {
      // FindComponents must run before UpdatePlacement, which uses this reference.
      this._localPlacement = this.GetComponent<PlacementElementUIWidget>();
    }

    public override void UpdatePlacement()
    {
      UnityEngine.Transform parent = this.transform.parent;
      // Both sources are cleared together when the parent is missing or has no UIWidget, so they
      // never point at different objects.
      if ( parent != null && parent.GetComponent<UIWidget>() != null )
      {
        this._localPlacement.anchorSource = parent;
        this._localPlacement.sizeSource = parent;
      }
      else
      {
        this._localPlacement.anchorSource = null;
        this._localPlacement.sizeSource = null;
      }
      // Refreshes the local placement's components after its sources change.
      this._localPlacement.FindComponents();
    }
  }
}
