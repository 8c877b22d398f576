// Stand-in for the Unity engine (UnityEngine.UnityException, Physics, Input, Screen, SystemInfo, Gizmos, RenderSettings, LightmapSettings, LightmapData):
// no physics world (every raycast misses), no input device (no keys unless a test holds one with Input.SetKey, no touches,
// mouse at 0), a screen of a set size, and plain settings holders; gizmos draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}

	public static class Physics
	{
		/// <summary>
		/// Every overload reports a miss, and the overloads with hitInfo leave it at its default.
		/// Unity instead tests the ray against the colliders in the scene.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
	}

	public static class Input
	{
		// Test hook: the keys a test holds, each with the frame it goes down in (the frame after SetKey).
		static readonly Dictionary<KeyCode, int> _held = new Dictionary<KeyCode, int>();
		public static void SetKey(KeyCode key, bool held)
		{
			if (!held) _held.Remove(key);
			else if (!_held.ContainsKey(key)) _held[key] = Time.frameCount + 1;
		}
		public static bool anyKeyDown => _held.ContainsValue(Time.frameCount);
		/// <summary>
		/// The pointer stays at the origin and GetMouseButton below is always false. Unity reads
		/// the real mouse position and button state.
		/// </summary>
		public static Vector3 mousePosition => Vector3.zero;
		public static Vector3 acceleration => Vector3.zero;
		public static bool GetKey(KeyCode key) => _held.ContainsKey(key);
		public static bool GetKeyDown(KeyCode key) => _held.TryGetValue(key, out int frame) && frame == Time.frameCount;
		public static bool GetMouseButton(int button) => false;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720. Unity reports the current window or display size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceModel => Environment.MachineName;
		public static bool supportsAccelerometer => false;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static AmbientMode ambientMode { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
		public static Color ambientGroundColor { get; set; }
		public static Color ambientLight { get => ambientSkyColor; set => ambientSkyColor = value; }
		public static float ambientIntensity { get; set; } = 1f;
		public static Color subtractiveShadowColor { get; set; }
		public static Material skybox { get; set; }
		public static Light sun { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
		public static float flareFadeSpeed { get; set; }
		public static DefaultReflectionMode defaultReflectionMode { get; set; }
		public static int defaultReflectionResolution { get; set; } = 128;
		public static int reflectionBounces { get; set; } = 1;
		public static float reflectionIntensity { get; set; } = 1f;
		public static Cubemap customReflection { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
	}
}
