// Stand-in for the NGUI library (NGUITools, NGUIMath): object helpers, sound playing, spring easing and widget bounds.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>The first component T on t or above it, or null.</summary>
	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The camera that draws the layer: a GUI camera first, then the main camera, then any camera.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
		{
			if (c != null && c.enabled && (c.cullingMask & mask) != 0) return c;
		}
		return null;
	}

	/// <summary>Plays the clip once on the listener's audio source; nothing for no clip or a volume near zero.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (listener == null) return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Share of the way covered in deltaTime by a spring of this strength: each millisecond covers
	/// strength / 1000 of what is left. Strength 10 over 0.1 s gives 1 - 0.99^100 = 0.634.
	/// </summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = Mathf.Clamp01(0.001f * strength);
		return 1f - Mathf.Pow(1f - step, ms);
	}

	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Quaternion SpringLerp(Quaternion from, Quaternion to, float strength, float deltaTime)
	{
		return Quaternion.Slerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false, true);
	}

	/// <summary>
	/// Bounds, in relativeTo's space, of the widgets on content (and under it when considerChildren); disabled ones
	/// only when considerInactive. With no widget: a point at content's position.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		List<UIWidget> widgets = new List<UIWidget>();
		if (considerChildren) widgets.AddRange(content.GetComponentsInChildren<UIWidget>(considerInactive));
		else
		{
			UIWidget w = content.GetComponent<UIWidget>();
			if (w != null && (considerInactive || content.gameObject.activeInHierarchy)) widgets.Add(w);
		}

		bool any = false;
		Bounds b = new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				if (!any)
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	/// <summary>Pivot as a fraction of the size: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>
	/// Offset that brings the rect min..max within the area on each axis; a rect larger than the area is instead
	/// moved to cover it, leaving no gap at either side.
	/// </summary>
	internal static Vector2 ConstrainRect(Vector2 min, Vector2 max, Vector2 areaMin, Vector2 areaMax)
	{
		return new Vector2(ConstrainAxis(min.x, max.x, areaMin.x, areaMax.x), ConstrainAxis(min.y, max.y, areaMin.y, areaMax.y));
	}

	static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
	{
		bool larger = max - min > areaMax - areaMin;
		if (larger ? min > areaMin : min < areaMin) return areaMin - min;
		if (larger ? max < areaMax : max > areaMax) return areaMax - max;
		return 0f;
	}
}
