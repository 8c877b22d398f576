/*
 * Abstract source of the database. The concrete subclass is loaded from Resources at "DBLoader"
 * and kept as a static singleton. It turns an asset path, or an item plus a key, into an
 * AssetLoadRequest job through CreateRequest. LoadAsset runs such a job with immediate set to true
 * and hands back the asset directly. DB relies on LoadDB and LoadDBItems to build its catalogue.
 */
using System;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix
{
    public abstract class DBLoader : ScriptableObject, IDebuggable, IAsyncInitializer
    {
        /// <summary>
        /// Joins an item's path and a key into an asset path, as in "Items/Sword@Prefab".
        /// </summary>
        public const string Separator = "@";
        public const string LoaderPath = "DBLoader";
        public const string DBPath = "DB";
        
        private static DBLoader _instance;

        public DebugSettings debugSettings;

		public abstract float initProgress { get; }

		public abstract void Initialize(bool immediate);

        protected abstract AssetLoadRequest<T> CreateRequest<T>(string path, bool immediate)
            where T : UnityEngine.Object;

		public abstract string GetDBItemAssetPath(DBItem item, string key);

        public abstract DBItem[] LoadDBItems();
        
        public static DBLoader instance
        {
            get
            {
                CheckInstance();
                
                return _instance;
            }
        }

        DebugSettings IDebuggable.debugSettings
        {
            get
            {
                return debugSettings;
            }
        }
        private static void CheckInstance()
        {
            // Unity's object truth test also treats a destroyed loader as missing, so it gets
            // loaded again.
            if (_instance)
            {
                return;
            }

            float startTime = Time.realtimeSinceStartup;

            _instance = (DBLoader)Resources.Load(LoaderPath, typeof(DBLoader));
            if (_instance == null)
            {
                // When no loader asset exists, nothing is cached, so each access retries the load.
                return;
            }

            _instance.LogFormat("DBLoader load time: {0:0.00} ms", UnityDebugUtils.ElapsedMilliseconds(startTime));
        }
        
        public virtual DB LoadDB()
        {
            return LoadAsset<DB>(DBPath);
        }

        public virtual AssetLoadRequest<T> LoadRequest<T>(string path, bool immediate)
            where T : UnityEngine.Object
        {
            return CreateRequest<T>(path, immediate);
        }
        
        public virtual AssetLoadRequest<T> LoadRequest<T>(DBItem item, string key, bool immediate)
            where T : UnityEngine.Object
        {
            return CreateRequest<T>(GetDBItemAssetPath(item, key), immediate);
        }

        public virtual T LoadAsset<T>(string path)
            where T : UnityEngine.Object
        {
            // Passes immediate as true and reads result right after Start, so the subclass request
            // is expected to finish inside Start.
            AssetLoadRequest<T> request = LoadRequest<T>(path, true);
			request.Start();
			return request.result;
        }
        
        public virtual T LoadAsset<T>(DBItem item, string key)
            where T : UnityEngine.Object
        {
            AssetLoadRequest<T> request = LoadRequest<T>(item, key, true);
			request.Start();
            return request.result;
        }

        [ContextMenu("Clear")]
		public virtual void Clear()
        {
        }
    }
}
