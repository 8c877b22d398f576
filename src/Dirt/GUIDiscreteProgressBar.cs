/*
 * Draws a step-based progress bar by cloning one prefab per step under a child root named
 * "elements". The active prefab is used for completed steps and the inactive prefab for the rest.
 * Each step sits at its index times the per-step offset, so now 2 of max 5 with a 100 x offset
 * puts active steps at 0 and 100 and inactive ones at 200, 300 and 400.
 */
using UnityEngine;
namespace Vellatix.Dirt {
  public class GUIDiscreteProgressBar : MonoBehaviour {
    [SerializeField]
    private GameObject _activeElementPrefab;
    [SerializeField]
    private GameObject _inactiveElementPrefab;
    [SerializeField]
    private float _deltaX = 100.0f;
    [SerializeField]
    private float _deltaY;
    private Transform _root;
    public void UpdateProgress( int now, int max )
    {
      // Every call first passes the root through TransformUtils.RecreateChild, then clones every
      // step again.
      TransformUtils.RecreateChild( this.transform, ref this._root, "elements" );
      if ( this._activeElementPrefab != null )
      {
        for ( int index = 0; index < now; ++index )
        {
          UnityEngine.Transform transform = ObjectUtils.Clone<GameObject>( this._activeElementPrefab ).transform;
          TransformUtils.ResetPRS( transform, this._root );
          transform.localPosition = this.GetElementPosition( index );
        }
      }
      // Inactive steps still start at index now, so a missing active prefab leaves those slots
      // empty. If now is at least max, no inactive step is added.
      if ( this._inactiveElementPrefab == null )
        return;
      for ( int index = now; index < max; ++index )
      {
        UnityEngine.Transform transform = ObjectUtils.Clone<GameObject>( this._inactiveElementPrefab ).transform;
        TransformUtils.ResetPRS( transform, this._root );
        transform.localPosition = this.GetElementPosition( index );
      }
    }
    private Vector3 GetElementPosition( int index )
    {
      return new Vector3( index * this._deltaX, index * this._deltaY, 0.0f );
    }
  }
}
