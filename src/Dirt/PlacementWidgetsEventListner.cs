/*
 * Keeps the sibling PlacementPanel in step with its data-bound widgets. Every DataReceiverUIWidget
 * under this object found in Awake, inactive ones included, has receiverUpdated hooked to
 * MarkAsChanged. In OnDestroy the hooks are removed from those receivers still alive.
 */
using Vellatix.NGUI.Binding;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
  [RequireComponent(typeof (PlacementPanel))]
  public class PlacementWidgetsEventListner : MonoBehaviour
  {
    /// <summary>
    /// Only receivers present at Awake are tracked.
    /// </summary>
    private List<DataReceiverUIWidget> _dataReceivers = new List<DataReceiverUIWidget>();
    private PlacementPanel _panel;

    private void Awake()
    {
      this._panel = this.GetComponent<PlacementPanel>();
      this.GetComponentsInChildren<DataReceiverUIWidget>(true, this._dataReceivers);
      foreach (DataReceiverUIWidget dataReceiver in this._dataReceivers)
        dataReceiver.receiverUpdated += new System.Action(this.OnReceiverUpdated);
    }

    private void OnDestroy()
    {
      foreach (DataReceiverUIWidget dataReceiver in this._dataReceivers)
      {
        if (ObjectUtils.IsAlive(dataReceiver))
          dataReceiver.receiverUpdated -= new System.Action(this.OnReceiverUpdated);
      }
      this._dataReceivers.Clear();
    }

    private void OnReceiverUpdated()
    {
      this._panel.MarkAsChanged();
    }
  }
}
