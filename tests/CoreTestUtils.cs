using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Vellatix.Private;

namespace Vellatix.Tests
{
	// A clean engine for each test: the frame loop, asset cache and the project's static caches (DB, DBLoader,
	// ImplementationUtils, Registry, AppModules' lookups) are cleared before and after, Resources.rootPath and
	// EngineLoop.timeStep are put back as they were.
	public abstract class CoreTestBase : IDisposable
	{
		// The tests' own assets (tests/CoreAssets, read in place).
		protected static readonly string coreAssets = Path.Combine(SourceFolder(), "CoreAssets");

		private readonly float? _timeStep = EngineLoop.timeStep;

		protected CoreTestBase()
		{
			Restart(null);
			EngineLoop.timeStep = 1f / 60f;
		}

		public void Dispose()
		{
			Restart(null);
			EngineLoop.timeStep = _timeStep;
		}

		// Like a new run of the app: loaded assets and statics are dropped, PlayerPrefs is read again from its file.
		protected static void Restart(string resourcesRoot)
		{
			EngineLoop.Reset();
			Resources.rootPath = resourcesRoot;
			DB.Clear();
			ClearStatic(typeof(DBLoader), "_instance");
			ClearStatic(typeof(ImplementationUtils), "_implementations");
			ClearStatic(typeof(ImplementationUtils), "_supported");
			ClearStatic(typeof(Registry), "_entries");
			ClearStatic(typeof(Vellatix.Dirt.GameServerConnectSteps), "_currentSteps");
			ClearStatic(typeof(AppModules), "_instanceCache");
			ClearStatic(typeof(Vellatix.Dirt.RiderInfoUtils), "_suits");
			ClearStatic(typeof(Vellatix.Dirt.RiderInfoUtils), "_riderSuits");
			ClearStatic(typeof(Vellatix.Dirt.RiderInfoUtils), "_styles");
			foreach (Type type in typeof(CachedQueries).Assembly.GetTypes())
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
					if (field.FieldType == typeof(CachedQueries) && !type.ContainsGenericParameters)
						((CachedQueries)field.GetValue(null)).Clear();
		}

		private static void ClearStatic(Type type, string name)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
			if (field.GetValue(null) is IDictionary dictionary)
				dictionary.Clear();
			else
				field.SetValue(null, null);
		}

		private static string SourceFolder([CallerFilePath] string path = "")
		{
			return Path.GetDirectoryName(path);
		}
	}

	// A target for delegates and a context for coroutines.
	public class CoreTestBehaviour : MonoBehaviour
	{
		public float speed { get; set; }
		public int total;

		public void Add(int value)
		{
			total += value;
		}
	}
}
