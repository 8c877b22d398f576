// Stand-in for the Unity engine (UnityEngine.Debug, ILogger/Logger): log lines to the console (errors and
// exceptions to stderr); drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static ILogger logger { get; } = new Logger();
		/// <summary>
		/// This stub always gives true, unlike Unity, where it is true only in the Editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild => true;

		public static void Log(object message) => logger.Log(LogType.Log, message);
		public static void Log(object message, Object context) => logger.Log(LogType.Log, message, context);
		public static void LogWarning(object message) => logger.Log(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => logger.Log(LogType.Warning, message, context);
		public static void LogError(object message) => logger.Log(LogType.Error, message);
		public static void LogError(object message, Object context) => logger.Log(LogType.Error, message, context);
		public static void LogException(Exception exception) => LogException(exception, null);
		public static void LogException(Exception exception, Object context) => Logger.Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args), context);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args), context);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args), context);

		public static void Assert(bool condition) { if (!condition) logger.Log(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) logger.Log(LogType.Assert, message); }
		public static void Assert(bool condition, object message, Object context) { if (!condition) logger.Log(LogType.Assert, message, context); }

		/// <summary>
		/// In this stub the draw calls and Break do nothing. Unity draws the lines in the Scene
		/// view and pauses the Editor on Break.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		bool IsLogTypeAllowed(LogType logType);
		void Log(LogType logType, object message);
		void Log(LogType logType, object message, Object context);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;

		// Unity's order: Error, Assert, Warning, Log; Exception always passes.
		public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || logType <= filterLogType);
		public void Log(LogType logType, object message) => Log(logType, message, null);
		public void Log(LogType logType, object message, Object context)
		{
			if (IsLogTypeAllowed(logType)) Write(logType, message?.ToString() ?? "Null", "");
		}

		internal static void Write(LogType type, string text, string stackTrace)
		{
			string prefix = type == LogType.Log ? "" : type + ": ";
			lock (Console.Out)
			{
				if (type == LogType.Log || type == LogType.Warning) Console.Out.WriteLine(prefix + text);
				else Console.Error.WriteLine(prefix + text + (type == LogType.Exception && stackTrace != null ? Environment.NewLine + stackTrace : ""));
			}
		}
	}
}
