/*
 * Reports this item's position in the space of its enclosing scroll view, and a distance scaled by
 * maxDistance; both read zero until Start has cached the transforms.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class ScrollViewItemFocus : MonoBehaviour
  {
    public float maxDistance;
    private UIScrollView _scrollRoot;
    private Transform _root;
    private Transform _transform;
    private float _rootScale;
    private bool _started;

    public UnityEngine.Vector3 localPosition
    {
      get
      {
        if (!this._started)
          return UnityEngine.Vector3.zero;
        return this._root.InverseTransformPoint(this._transform.position);
      }
    }

    public float currentDistance
    {
      get
      {
        if (!this._started)
          return 0.0f;
        // With a scroll view, item (150, 0) and root local (-100, 0) give 50, so maxDistance 200
        // yields 0.25; without one the root is this object, giving 0.
        return (this.localPosition - this._root.localPosition * this._rootScale).magnitude / this.maxDistance;
      }
    }

    private void Start()
    {
      this._transform = this.transform;
      this._scrollRoot = this.GetComponentInParent<UIScrollView>();
      this._root = this._scrollRoot != null ? this._scrollRoot.transform : this.transform;
      this._rootScale = this._scrollRoot != null ? -1 : 0;
      this._started = true;
    }
  }
}
