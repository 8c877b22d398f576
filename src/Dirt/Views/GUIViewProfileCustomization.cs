/*
 * Lets UI bindings read and change the shared profile customization. Each property forwards to
 * ProfileCustomization.instance, which is captured in OnShow, so the accessors need the view to
 * have been shown once. While enabled, the view is subscribed to the static
 * ProfileCustomization.changed event, and the subscription is dropped on disable.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
  public class GUIViewProfileCustomization : GUIView
  {
    private ProfileCustomization _customization;

    public ProfileBackgroundInfo currentBackgroundInfo
    {
      get
      {
        return this._customization.backgroundInfo;
      }
      set
      {
        this._customization.backgroundInfo = value;
      }
    }

    public AvatarInfo currentAvatarInfo
    {
      get
      {
        return this._customization.avatarInfo;
      }
      set
      {
        this._customization.avatarInfo = value;
      }
    }

    public ProfileAnimationInfo currentAnimationInfo
    {
      get
      {
        return this._customization.animationInfo;
      }
      set
      {
        this._customization.animationInfo = value;
      }
    }

    public SmilePackInfo currentSmilePackInfo
    {
      get
      {
        return this._customization.smilePackInfo;
      }
      set
      {
        this._customization.smilePackInfo = value;
      }
    }

    /// <summary>
    /// Reads from the current smile pack, so it changes whenever currentSmilePackInfo is replaced.
    /// </summary>
    public SmileInfo[] smiles
    {
      get
      {
        return this.currentSmilePackInfo.smiles;
      }
    }

    protected override void OnShow()
    {
      this._customization = ProfileCustomization.instance;
    }

    private void OnEnable()
    {
      ProfileCustomization.changed += new System.Action(this.OnBehaviourUpdated);
    }

    private void OnDisable()
    {
      ProfileCustomization.changed -= new System.Action(this.OnBehaviourUpdated);
    }

    public void PlayCurrentAnimation()
    {
      this._customization.PlayCurrentAnimation();
    }
  }
}
