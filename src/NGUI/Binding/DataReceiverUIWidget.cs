using UnityEngine;

namespace Vellatix.NGUI.Binding
{
    /// <summary>
    /// Data reciver ui widget.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public abstract class DataReceiverUIWidget : Vellatix.Binding.DataReceiver
    {
    }
}
