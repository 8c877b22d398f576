/*
 * Asks for confirmation through GUIGame.ConfirmAction with a message read from a bound property,
 * passing Release as the callback, which sends every configured release message.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class ShowActionConfirmation : MonoBehaviour
  {
    [SerializeField]
    [PropertyDelegateSettings(typeof (object), typeof (object))]
    private PropertyDelegate _messageProperty;
    [SerializeField]
    [MessageDelegateSettings]
    private MessageDelegate[] _releaseMessages;

    private void Awake()
    {
      this._messageProperty.Initialize<object>(false);
    }

    public void Show()
    {
      GUIGame.ConfirmAction(new System.Action(this.Release), this.GetMessage());
    }

    public string GetMessage()
    {
      // An unreadable property gives a null message.
      if (!this._messageProperty.canRead)
        return null;
      return GameUtils.SafeGet(this._messageProperty.Get<object>(), o => o.ToString());
    }

    private void Release()
    {
      this._releaseMessages.Invoke<MessageDelegate>();
    }
  }
}
