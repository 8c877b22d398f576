// Stand-in for the Unity engine (UnityEngine.Resources, ResourceRequest): loads asset files (see
// CoreAssetReader.cs for the format) from the Resources root: Resources.rootPath, else the env var
// VELLATIX_RESOURCES, else <AppContext.BaseDirectory>/Resources.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static string _rootPath;

		public static string rootPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("VELLATIX_RESOURCES");
				return _rootPath ?? (string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env);
			}
			set => _rootPath = value;
		}

		public static Object Load(string path) => AssetReader.Load(path);
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		// A prefab loaded as a component type gives that component of its root; a wrong type gives null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = AssetReader.Load(path);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(path, type);

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(null);
	}

	// Completes on the next frame; asset loads on first use (as Unity's blocks until loaded).
	public class ResourceRequest : AsyncOperation
	{
		readonly string _path;
		readonly Type _type;
		bool _loaded;
		Object _asset;

		internal ResourceRequest(string path, Type type) : base(null)
		{
			_path = path;
			_type = type;
			_onComplete = () => _ = asset;
		}

		public Object asset
		{
			get
			{
				if (!_loaded) { _loaded = true; _asset = Resources.Load(_path, _type); }
				return _asset;
			}
		}
	}
}
