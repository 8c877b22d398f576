/*
 * A debug window, drawn with immediate-mode GUI, that hosts every enabled and supported runtime
 * tool listed in the DB. Awake clones each tool prefab under this object, then restores saved
 * state. Holding the mouse inside clickRect for timeToOpen seconds reopens the window. OnGUI draws
 * the window scaled to the screen height. Its header adjusts scale, collapses the tool list or
 * closes the window. Window position, scale, visibility and each tool's own state are saved to
 * PlayerPrefs on pause and on quit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix
{
// Все функции, подготовленные для отладки, собраны в одном месте
	public class RuntimeTools : MonoBehaviour
	{
		/// <summary>
		/// The screen height at which scale 1 draws at natural size; at height 1280 with scale 1
		/// the GUI is drawn twice as large.
		/// </summary>
		public float targetHeight = 640f;

		public float maxScale = 10f;
		public float minScale = 1f;
		public float scale = 1f;
		public float scaleDelta = 1f;

		/// <summary>
		/// Heights in unscaled GUI units of the header alone and of the extra tool area.
		/// </summary>
		public float headerHeight = 0.1f;
		public float currentHeight = 0.2f;

		/// <summary>
		/// Window position as fractions of the screen size, so it survives resolution changes.
		/// </summary>
		public float x;
		public float y;
		public float currentWidth;

		/// <summary>
		/// Hold area in screen fractions; the default covers the whole screen.
		/// </summary>
		public Rect clickRect = new Rect(0.0f, 0.0f, 1f, 1f);
		public float timeToOpen = 5f;

		public bool showed;

		public int windowId = 501;
		public string header = "Test";

		private Vector2 _slider;
		private bool _showTools;
		private bool _showClosed;
		private float _clickLength;

		/// <summary>
		/// Keyed by the tool info, whose name also names each tool's saved state.
		/// </summary>
		private readonly Dictionary<RuntimeToolInfo, RuntimeTool> _tools
			= new Dictionary<RuntimeToolInfo, RuntimeTool>();

		private void Awake()
		{
			var elements = DB.GetItems<RuntimeToolInfo>()
				.Where(m => m.enabled && m.Supported())
				.ToArray();

			foreach (var e in elements)
			{
				var loaded = e.LoadPrefab();
				var gameObject = loaded.Clone();

				gameObject.transform.ResetPRS(transform);
				gameObject.name = e.name;

				var tool = gameObject.GetComponent<RuntimeTool>();
				_tools.Add(e, tool);
			}

			// Runs after the tools exist so that each one can receive its stored state.
			Load();
		}

		private void OnApplicationPause()
		{
			Save();
		}

		private void OnApplicationQuit()
		{
			Save();
		}

		private void Update()
		{
			// The hold time restarts at 0 whenever the button is up or the pointer leaves the
			// area. Unscaled time keeps a paused game from stopping it.
			float clickLength = 0;
			if (Input.GetMouseButton(0))
			{
				var rect = ToScreenRect(clickRect);

				var mousePos = Input.mousePosition;
				// Input measures y from the bottom and GUI rects measure it from the top, so y is
				// flipped.
				mousePos.y = Screen.height - mousePos.y;

				if (rect.Contains(mousePos))
				{
					clickLength = _clickLength + Time.unscaledDeltaTime;
				}
			}

			if (clickLength >= timeToOpen)
			{
				clickLength = 0;
				Reset();
			}

			_clickLength = clickLength;
		}

		[ContextMenu("Reset")]
		public void Reset()
		{
			showed = true;
		}

		private void OnGUI()
		{
			if (showed)
			{
				var screenWidth = currentWidth;
				var realHeight = !_showTools
					? headerHeight
					: headerHeight + currentHeight;

				var rect = new Rect(x * Screen.width, y * Screen.height, screenWidth, realHeight);

				var guiScale = (Screen.height / targetHeight) * scale;

				var center = new Vector3(guiScale, guiScale, guiScale);
				GUIUtility.ScaleAroundPivot(center, new Vector2(rect.x, rect.y));

				rect = GUILayout.Window(windowId, rect, Show, header);
				// Clamped so the window stays reachable. At width 1000 with currentWidth 200 and
				// guiScale 2, x tops out at 600, stored as 0.6.
				x = Mathf.Clamp(rect.x, 0f, Screen.width - currentWidth * guiScale) / Screen.width;
				y = Mathf.Clamp(rect.y, 0f, Screen.height - headerHeight * guiScale) / Screen.height;
			}
		}

		private void Show(int id)
		{
			ShowHeader();

			if (_showTools)
			{
				ShowTools();
			}

			// Called after the controls, so they handle their clicks before the window takes the
			// drag.
			GUI.DragWindow();
		}

		private void ShowHeader()
		{
			GUILayout.BeginHorizontal();
			{
				if (GUILayout.Button("-"))
				{
					scale = Mathf.Max(scale - scaleDelta, minScale);
				}
				if (GUILayout.Button("+"))
				{
					scale = Mathf.Min(scale + scaleDelta, maxScale);
				}
				if (GUILayout.Button("_"))
				{
					_showTools = !_showTools;
				}
				if (GUILayout.Button("X"))
				{
					showed = false;
				}
			}
			GUILayout.EndHorizontal();
		}

		private void ShowTools()
		{
			_slider = GUILayout.BeginScrollView(_slider);
			{
				_showClosed = GUILayout.Toggle(_showClosed, "Add more");
				foreach (var toolContext in _tools)
				{
					var element = toolContext.Value;

					if (element.show || _showClosed)
					{
						ShowToolContext(element);
					}

					if (element.show)
					{
						// A failing tool shows its error text in its own place instead of breaking
						// the whole window.
						try
						{
							element.Show();
						}
						catch (Exception e)
						{
							GUILayout.Label(e.Message);
						}
					}
				}
			}
			GUILayout.EndScrollView();
		}

		private void ShowToolContext(RuntimeTool element)
		{
			GUILayout.BeginHorizontal();
			element.show = GUILayout.Toggle(element.show, element.GetHeader());
			GUILayout.EndHorizontal();
		}

		private void Load()
		{
			var cached = PlayerPrefs.GetString("RuntimeTools");
			var hash = Hash.FromString(cached);

			// Scale falls back to 1, while the other fields keep their current values when nothing
			// is stored.
			scale = hash.GetSingle("scale", 1f);
			showed = hash.GetBool("showed", showed);

			x = hash.GetSingle("xPos", x);
			y = hash.GetSingle("yPos", y);

			foreach (var tool in _tools)
			{
				tool.Value.LoadState(hash.GetChildOrCreate<Hash>(tool.Key.name));
			}
		}

		private void Save()
		{
			var hash = new Hash();

			hash.Set("scale", scale);
			hash.Set("showed", showed);

			hash.Set("xPos", x);
			hash.Set("yPos", y);

			foreach (var tool in _tools)
			{
				tool.Value.SaveState(hash.GetChildOrCreate<Hash>(tool.Key.name));
			}

			PlayerPrefs.SetString("RuntimeTools", hash.ToString());
			PlayerPrefs.Save();
		}

		public static Rect ToScreenRect(Rect rect)
		{
			var width = Screen.width;
			var height = Screen.height;
			return new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
		}

		public static Rect ToRelativeRect(Rect rect)
		{
			// Max with 1 avoids dividing by a zero screen size.
			var x = 1.0f / Math.Max(1, Screen.width);
			var y = 1.0f / Math.Max(1, Screen.height);
			return new Rect(rect.x * x, rect.y * y, rect.width * x, rect.height * y);
		}
	}
}
