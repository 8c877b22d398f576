/*
 * Drives the GUIFormEffect components under every current item of a sibling GUIList as one effect,
 * forwarding each progress value to all of them. The cached effects are rebuilt once on enable and
 * whenever the list reports a change.
 */
using System;
using UnityEngine;
namespace Vellatix.Dirt {
  public class GUIEffectListItems : GUIEffect
  {
    private GUIList _list;
    private ComponentsCache<GUIFormEffect> _formEffects = new ComponentsCache<GUIFormEffect>();

    private void Awake()
    {
      // Runs in Awake so the list reference exists before OnEnable subscribes to it.
      this.Initialize();
    }

    protected override bool Initialize()
    {
      this._list = this.GetComponent<GUIList>();
      return this._list != null;
    }

    private void OnEnable()
    {
      this._list.listChanged += (Action) this.OnListChanged;
      this.OnListChanged();
    }

    private void OnDisable()
    {
      this._list.listChanged -= (Action) this.OnListChanged;
    }

    private void OnListChanged()
    {
      // Cleared first so effects from items no longer in the list stop receiving progress.
      this._formEffects.Clear();
      foreach ( GUIListItem guiListItem in this._list.currentListItems )
        this._formEffects.GetMoreComponentsInChildren( guiListItem, true);
    }

    protected override void SetProgress( float percent)
    {
      for ( int index = 0; index < this._formEffects.Count; ++index )
      {
        GUIEffect effect = this._formEffects[index].effect;
        // Always plays forward, whatever direction this effect was given.
        effect.SetProgress( true, percent);
      }
    }
  }
}
