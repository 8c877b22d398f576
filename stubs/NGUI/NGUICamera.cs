// Stand-in for the NGUI library (UICamera): the GUI's global events (click, drag, screen resize), Notify sending a
// message to an object, and a raycast that finds nothing, since no pointer input or colliders reach the stand-in.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void OnScreenResize();

	/// <summary>A pointer: its screen position and the object under it.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
	}

	public static List<UICamera> list = new List<UICamera>();

	public static VoidDelegate onClick;
	public static VoidDelegate onDragStart;
	public static VoidDelegate onDragEnd;
	public static VectorDelegate onDrag;
	public static OnScreenResize onScreenResize;

	static int _screenWidth;
	static int _screenHeight;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>Finds the object under the pointer: none, as nothing can be hit here. Sets touch.current.</summary>
	public static bool Raycast(MouseOrTouch touch)
	{
		touch.current = null;
		return false;
	}

	/// <summary>Sends funcName(obj) to the object when it is active, as the GUI does for its events.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void OnEnable()
	{
		if (list.Count == 0)
		{
			_screenWidth = Screen.width;
			_screenHeight = Screen.height;
		}
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>The first GUI camera raises onScreenResize when the screen size changes.</summary>
	void Update()
	{
		if (list.Count == 0 || list[0] != this) return;
		if (Screen.width == _screenWidth && Screen.height == _screenHeight) return;
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;
		if (onScreenResize != null) onScreenResize();
	}
}
