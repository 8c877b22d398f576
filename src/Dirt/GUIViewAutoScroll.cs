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
        return this._scroll.canMoveHorizontally && (double) this.boundsSize.x > (double) this.panelSize.x;
      }
    }

    public bool canScrollVertically
    {
      get
      {
        return this._scroll.canMoveVertically && (double) this.boundsSize.y > (double) this.panelSize.y;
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
        yield return (object) 0;
      }
    }

    protected override void OnShow()
    {
      this.RestartCoroutine(new System.Func<System.Collections.IEnumerator>(this.C_Update));
    }
  }
}
