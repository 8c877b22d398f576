// Stand-in for the NGUI library (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIAtlas, UISpriteData):
// widgets keep their values (size, depth, colour, pivot, text, sprite, texture) and compute their corners and bounds;
// nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: a rectangle on the GUI.</summary>
public abstract class UIRect : MonoBehaviour
{
	[NonSerialized] Transform _cachedTransform;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null) _cachedTransform = transform;
			return _cachedTransform;
		}
	}

	public abstract float alpha { get; set; }

	/// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] worldCorners { get; }

	/// <summary>The stand-in keeps no anchors (src sets none), so there is nothing to move here.</summary>
	public virtual void UpdateAnchors() { }
}

/// <summary>A sized, coloured rectangle that belongs to the nearest panel above it.</summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color _color = Color.white;
	[SerializeField] Pivot _pivot = Pivot.Center;
	[SerializeField] int _width = 100;
	[SerializeField] int _height = 100;
	[SerializeField] int _depth;
	[NonSerialized] UIPanel _panel;

	public Color color { get { return _color; } set { _color = value; } }

	public override float alpha { get { return _color.a; } set { _color.a = value; } }

	public Pivot pivot { get { return _pivot; } set { _pivot = value; } }

	/// <summary>Pivot as a fraction of the size: (0, 1) for top-left, (0.5, 0.5) for centre.</summary>
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(_pivot); } }

	/// <summary>Width in pixels, never below 2.</summary>
	public int width { get { return _width; } set { _width = Mathf.Max(2, value); } }

	public int height { get { return _height; } set { _height = Mathf.Max(2, value); } }

	public int depth { get { return _depth; } set { _depth = value; } }

	/// <summary>The panel the widget belongs to: the nearest one on it or above it.</summary>
	public UIPanel panel
	{
		get
		{
			if (_panel == null) _panel = NGUITools.FindInParents<UIPanel>(cachedTransform);
			return _panel;
		}
	}

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * _width;
			float y0 = -po.y * _height;
			float x1 = x0 + _width;
			float y1 = y0 + _height;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < corners.Length; ++i) corners[i] = t.TransformPoint(corners[i]);
			return corners;
		}
	}

	/// <summary>Bounds of the widget in the space of relativeParent (its own space when null).</summary>
	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] corners = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null)
		{
			for (int i = 0; i < corners.Length; ++i) corners[i] = relativeParent.InverseTransformPoint(corners[i]);
		}
		Bounds b = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < corners.Length; ++i) b.Encapsulate(corners[i]);
		return b;
	}

	protected virtual void OnEnable()
	{
		JoinPanel();
	}

	/// <summary>Joins again once placed: a widget is often added before it is moved under its panel.</summary>
	protected virtual void Start()
	{
		JoinPanel();
	}

	protected virtual void OnDisable()
	{
		if (_panel != null) _panel.widgets.Remove(this);
		_panel = null;
	}

	void JoinPanel()
	{
		UIPanel old = _panel;
		_panel = null;
		UIPanel p = panel;
		if (old != null && old != p) old.widgets.Remove(this);
		if (p != null && !p.widgets.Contains(this)) p.widgets.Add(this);
	}
}

/// <summary>Base of sprites and textures: the gradient tint.</summary>
public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] bool _applyGradient;
	[SerializeField] Color _gradientTop = Color.white;
	[SerializeField] Color _gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public bool applyGradient { get { return _applyGradient; } set { _applyGradient = value; } }
	public Color gradientTop { get { return _gradientTop; } set { _gradientTop = value; } }
	public Color gradientBottom { get { return _gradientBottom; } set { _gradientBottom = value; } }
}

/// <summary>A sprite taken by name from an atlas.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas _atlas;
	[SerializeField] string _spriteName;

	public UIAtlas atlas { get { return _atlas; } set { _atlas = value; } }
	public string spriteName { get { return _spriteName; } set { _spriteName = value; } }
}

/// <summary>A widget showing a whole texture, or the uvRect part of it.</summary>
public class UITexture : UIBasicSprite
{
	[SerializeField] Texture _mainTexture;
	[SerializeField] Rect _uvRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return _mainTexture; } set { _mainTexture = value; } }
	public Rect uvRect { get { return _uvRect; } set { _uvRect = value; } }
}

/// <summary>A text widget. Without fonts, the printed size is estimated from the font size.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string _text = "";
	[SerializeField] int _fontSize = 16;

	public string text { get { return _text; } set { _text = value ?? ""; } }

	/// <summary>
	/// Size of the printed text: a glyph is taken as half the font size wide and a line as the font size tall,
	/// and the text is shrunk to fit the widget. "ab\ncde" at size 16 prints 24 by 32.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(_text)) return Vector2.zero;
			string[] lines = _text.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			float w = longest * _fontSize * 0.5f;
			float h = lines.Length * _fontSize;
			return new Vector2(Mathf.Min(w, width), Mathf.Min(h, height));
		}
	}
}

/// <summary>A list of named sprites.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The first sprite with that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList)
		{
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}

/// <summary>One sprite of an atlas: its name, size and padding in pixels.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}
