/*
 * Shows a warning through GUIGame.ShowWarning, its text taken from a bound property's value
 * converted with ToString, or null when the property cannot be read.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class ShowWarningMessage : MonoBehaviour
  {
    [SerializeField]
    [PropertyDelegateSettings(typeof (object), typeof (object))]
    private PropertyDelegate _messageProperty;

    private void Awake()
    {
      this._messageProperty.Initialize<object>(false);
    }

    public void Show()
    {
      GUIGame.ShowWarning(this.GetMessage());
    }

    public string GetMessage()
    {
      if (!this._messageProperty.canRead)
        return null;
      return GameUtils.SafeGet(this._messageProperty.Get<object>(), o => o.ToString());
    }
  }
}
