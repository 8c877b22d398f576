// Stand-in for the Unity engine (UnityEngine.Application, StackTraceLogType): facts about this machine and run
// (platform, language, data folder, version), OpenURL logs the address, Quit ends EngineLoop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum StackTraceLogType { None = 0, ScriptOnly = 1, Full = 2 }

	public static class Application
	{
		static readonly Dictionary<LogType, StackTraceLogType> _stackTraceTypes = new Dictionary<LogType, StackTraceLogType>();
		static string _persistentDataPath;

		public static RuntimePlatform platform =>
			OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string version => (Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0)).ToString(3);
		public static int targetFrameRate { get; set; } = -1;

		// VELLATIX_DATA if set, else the per-user application data folder of this machine; created on first use.
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("VELLATIX_DATA");
					if (string.IsNullOrEmpty(path))
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Vellatix.Dirt");
					Directory.CreateDirectory(path);
					_persistentDataPath = path;
				}
				return _persistentDataPath;
			}
		}

		// From the current UI culture; the invariant culture counts as English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.Name.StartsWith("zh", StringComparison.Ordinal))
					return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				while (!c.IsNeutralCulture && c.Parent.Name.Length > 0) c = c.Parent;
				if (c.Name.Length == 0) return SystemLanguage.English;
				return Enum.TryParse(c.EnglishName, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		public static void Quit() => EngineLoop.Quit();

		// The console logger writes no stack traces with its lines, so the default is None.
		public static StackTraceLogType GetStackTraceLogType(LogType logType) =>
			_stackTraceTypes.TryGetValue(logType, out StackTraceLogType t) ? t : StackTraceLogType.None;
		public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) => _stackTraceTypes[logType] = stackTraceType;
	}
}
