// Stand-in for the Unity engine immediate-mode GUI (UnityEngine.GUI, GUILayout, GUILayoutOption, GUIStyle, GUIStyleState, GUIUtility):
// nothing is drawn and nothing is clicked; windows run their content function once per call.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		/// <summary>
		/// Always false, so code behind a button never runs. In Unity, Button returns true when the
		/// button is clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			func?.Invoke(id);
			return screenRect;
		}
	}
}
