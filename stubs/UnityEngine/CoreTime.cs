// Stand-in for the Unity engine (UnityEngine.Time): frame and fixed-step clocks, advanced by EngineLoop.
namespace UnityEngine
{
	public static class Time
	{
		internal static float _time, _deltaTime, _unscaledTime, _unscaledDeltaTime, _fixedTime, _fixedUnscaledTime, _realtime, _timeSinceLevelLoadStart;
		internal static bool _inFixedStep;

		public static float time => _inFixedStep ? _fixedTime : _time;
		public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;
		/// <summary>
		/// Inside a fixed step these keep frame values; Unity returns fixedUnscaledTime and
		/// fixedUnscaledDeltaTime when read from FixedUpdate.
		/// </summary>
		public static float unscaledTime => _unscaledTime;
		public static float unscaledDeltaTime => _unscaledDeltaTime;
		public static float fixedTime => _fixedTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledTime => _fixedUnscaledTime;
		public static float fixedUnscaledDeltaTime => timeScale > 0f ? fixedDeltaTime / timeScale : fixedDeltaTime;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float smoothDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup => EngineLoop.Realtime();
		public static float timeSinceLevelLoad => _time - _timeSinceLevelLoadStart;
		public static int frameCount { get; internal set; }
	}
}
