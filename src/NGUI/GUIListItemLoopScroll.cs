/*
 * Listens for its GUIListItem's reposition event. Each time, it records the enclosing scroll
 * view's bounds and the item's current local position, then flags them for Update.
 */
using System;
using UnityEngine;
namespace Vellatix.NGUI {
  public class GUIListItemLoopScroll : MonoBehaviour
  {
    [SerializeField]
    private Vector3 _targetPosition;
    private GUIListItem _listItem;
    private Bounds _bounds;
    private Vector3 _startPosition;
    private UIPanel _panel;
    private bool _updated;

    private void Awake()
    {
      // Fetched in Awake because OnEnable, which Unity runs after Awake, subscribes to it.
      this._listItem = this.GetComponent<GUIListItem>();
    }

    private void OnEnable()
    {
      this._listItem.reposition += new Action(this.OnReposition);
    }

    private void OnDisable()
    {
      this._listItem.reposition -= new Action(this.OnReposition);
    }

    private void OnReposition()
    {
      // The scroll view is looked up again from the item's list on every reposition.
      this._bounds = this._listItem.list.GetComponentInParent<UIScrollView>().bounds;
      this._startPosition = this.transform.localPosition;
      this._updated = true;
    }

    private void Update()
    {
      if ( !this._updated )
        return;
    }
  }
}
