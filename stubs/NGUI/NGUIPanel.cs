// Stand-in for the NGUI library (UIPanel, UIDrawCall, UIScrollView, SpringPanel, UIRoot): panels keep their clipping
// and list their widgets, scroll views move the panel and its clip offset over the content's bounds, a spring panel
// eases a panel to a target; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>A group of widgets, optionally clipped to a region.</summary>
public class UIPanel : UIRect
{
	public static List<UIPanel> list = new List<UIPanel>();

	[NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();

	[SerializeField] float _alpha = 1f;
	[SerializeField] int _depth;
	[SerializeField] UIDrawCall.Clipping _clipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 _clipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 _clipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 _clipOffset;

	public override float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }

	public int depth
	{
		get { return _depth; }
		set
		{
			_depth = value;
			list.Sort(CompareDepth);
		}
	}

	public UIDrawCall.Clipping clipping { get { return _clipping; } set { _clipping = value; } }

	/// <summary>Clip region set on the panel: centre x, y and size z, w in the panel's space.</summary>
	public Vector4 baseClipRegion { get { return _clipRange; } set { _clipRange = value; } }

	public Vector2 clipOffset { get { return _clipOffset; } set { _clipOffset = value; } }

	public Vector2 clipSoftness { get { return _clipSoftness; } set { _clipSoftness = value; } }

	/// <summary>The region seen: the base region moved by the clip offset, or the screen around the panel when not clipped.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (_clipping != UIDrawCall.Clipping.None)
				return new Vector4(_clipRange.x + _clipOffset.x, _clipRange.y + _clipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = cachedTransform;
			return new[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f))
			};
		}
	}

	/// <summary>Size of the clip region, or of the screen in GUI units when not clipped.</summary>
	public Vector2 GetViewSize()
	{
		if (_clipping != UIDrawCall.Clipping.None) return new Vector2(_clipRange.z, _clipRange.w);
		Vector2 size = new Vector2(Screen.width, Screen.height);
		UIRoot root = NGUITools.FindInParents<UIRoot>(cachedTransform);
		if (root != null) size *= root.pixelSizeAdjustment;
		return size;
	}

	/// <summary>How far content spanning min..max (panel space) must move to lie within the clip region.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 areaMin = new Vector2(cr.x - 0.5f * cr.z, cr.y - 0.5f * cr.w);
		Vector2 areaMax = new Vector2(cr.x + 0.5f * cr.z, cr.y + 0.5f * cr.w);
		if (_clipping == UIDrawCall.Clipping.SoftClip)
		{
			areaMin += _clipSoftness;
			areaMax -= _clipSoftness;
		}
		return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		list.Sort(CompareDepth);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	static int CompareDepth(UIPanel a, UIPanel b)
	{
		return a._depth.CompareTo(b._depth);
	}
}

/// <summary>Scrolls its panel over the widgets under it by moving the panel and shifting the clip offset back.</summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	[NonSerialized] UIPanel _panel;
	[NonSerialized] bool _pressed;

	public UIPanel panel
	{
		get
		{
			if (_panel == null) _panel = GetComponent<UIPanel>();
			return _panel;
		}
	}

	/// <summary>Bounds of the widgets under the scroll view, in its own space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>Whether the content is held by a press (see Press); no pointer input reaches the stand-in itself.</summary>
	public bool isDragging { get { return _pressed; } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>
	/// Scrolls forward by delta (as a wheel would): delta * scrollWheelFactor * momentumAmount pixels,
	/// content moving left or up, then kept within the panel when restrictWithinPanel.
	/// </summary>
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || panel == null) return;
		float d = delta * scrollWheelFactor * momentumAmount;
		Vector3 move = new Vector3(canMoveHorizontally ? -d : 0f, canMoveVertically ? d : 0f, 0f);
		MoveRelative(move);
		if (restrictWithinPanel) RestrictWithinBounds(true);
	}

	/// <summary>Shows the content from its pivot side (the top-left corner by default).</summary>
	public void ResetPosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	/// <summary>
	/// Moves the view so that x (0 = left end, 1 = right end) and y (0 = top end, 1 = bottom end) of the
	/// scrollable range are shown.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = p.finalClipRegion;
		float hw = clip.z * 0.5f;
		float hh = clip.w * 0.5f;
		float left = b.min.x + hw;
		float right = b.max.x - hw;
		float bottom = b.min.y + hh;
		float top = b.max.y - hh;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		Vector3 move = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
		MoveRelative(move);
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Starts or ends holding the content; on release a clipped view springs back within its bounds.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		bool wasPressed = _pressed;
		_pressed = pressed;
		if (wasPressed && !pressed && restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None)
			RestrictWithinBounds(false);
	}

	/// <summary>The stand-in has no scroll bars to update.</summary>
	public void UpdateScrollbars() { }

	/// <summary>Moves the content back inside the panel: at once, or by a spring. True when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector3 offset = p.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		if (offset.sqrMagnitude <= 0.1f) return false;
		if (instant) MoveRelative(offset);
		else SpringPanel.Begin(p.gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	/// <summary>Moves the panel by relative and the clip offset by the opposite, so the content moves in view.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}
}

/// <summary>Eases a panel's position to target, shifting its clip offset back so the content moves in view.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	[NonSerialized] UIPanel _panel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (_panel == null) _panel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		if (_panel != null)
		{
			Vector2 co = _panel.clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			_panel.clipOffset = co;
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

/// <summary>Top of a GUI: gives the height in GUI units that the screen stands for.</summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>Screen height within the limits when flexible, else the manual height.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.Constrained) return manualHeight;
			return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		}
	}

	/// <summary>GUI units per screen pixel: 720 / 1080 = 0.667 for a constrained root on a 1080 pixel screen.</summary>
	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
