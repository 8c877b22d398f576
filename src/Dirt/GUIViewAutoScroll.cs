/*
 * While the view is shown, a coroutine started from OnShow runs once per frame. If the content
 * bounds exceed the panel's view size along an axis the scroll view may move on, it scrolls by
 * speed times frame time; otherwise it resets the scroll position. The loop ends by itself once
 * showed turns false.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class GUIViewAutoScroll : GUIView
  {
    public float speed;
    private UIScrollView _scroll;

    private void Awake()
    {
      this._scroll = this.GetComponent<UIScrollView>();
    }

    public Vector2 panelSize
    {
      get
      {
        return this._scroll.panel.GetViewSize();
      }
    }

    public Vector2 boundsSize
    {
      get
      {
        return (Vector2) this._scroll.bounds.size;
      }
    }

    public bool canScroll
    {
      get
      {
        return this.canScrollHorizontally || this.canScrollVertically;
      }
    }

    public bool canScrollHorizontally
    {
      get
      {
        // Content exactly as wide as the panel counts as not scrollable; the same holds
        // vertically.
        return this._scroll.canMoveHorizontally && this.boundsSize.x > this.panelSize.x;
      }
    }

    public bool canScrollVertically
    {
      get
      {
        return this._scroll.canMoveVertically && this.boundsSize.y > this.panelSize.y;
      }
    }

    private System.Collections.IEnumerator C_Update()
    {
      while (this.showed)
      {
        if (this.canScroll)
          this._scroll.Scroll(this.speed * Time.deltaTime);
        else
          this._scroll.ResetPosition();
        yield return 0;
      }
    }

    protected override void OnShow()
    {
      this.RestartCoroutine(new System.Func<System.Collections.IEnumerator>(this.C_Update));
    }
  }
}
