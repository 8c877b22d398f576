/*
 * Builds the feature modules of one package. On Awake, Start or an explicit call, a coroutine
 * gathers that package's enabled module entries whose own platforms, or one of whose
 * implementations, are supported, and orders them by priority. For each entry it clones the prefab
 * of the chosen implementation under this object, then waits for the clone's own initializer if it
 * has one. It reports overall progress and splits slow work across frames. When it finishes, it
 * clears the static type cache so that GetInstance searches the newly built children.
 */
namespace Vellatix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    /// <summary>
    /// One module entry: it belongs to its package, can be switched off, and is started in
    /// ascending priority order with its package's other modules.
    /// </summary>
    [DBPrefab(true)]
    public class AppModuleInfo : DBItem, IAppPlatformable
    {
        [NotNullField]
        public AppPackageInfo package;
        public ImplementationAppPlatforms appPlatforms;
        public bool enabled = true;
        public int priority = 10;

        ImplementationAppPlatforms IAppPlatformable.platforms { get { return appPlatforms; } }
    }

    public class AppModules : MonoBehaviour, IAsyncInitializer, IDebuggable
    {
        /// <summary>
        /// This is in milliseconds, because it is compared against summed ElapsedMilliseconds
        /// values.
        /// </summary>
        public const float MaxInitTimePerFrame = 30;

        public AppPackageInfo info;
        [Tooltip("Affect OnAwake/OnStart modes")]
        public bool asyncInit;
        public DebugSettings debugSettings;

        /// <summary>
        /// Only OnAwake and OnStart start the module automatically; with None or Custom, someone
        /// must call Initialize.
        /// </summary>
        public InitMode initMode = InitMode.OnAwake;

        static AppModules _instance;
        /// <summary>
        /// Maps a requested type to the component found for it, including a null result, until the
        /// next clear.
        /// </summary>
        static readonly Dictionary<Type, Component> _instanceCache = new Dictionary<Type, Component>();

        public static AppModules instance { get { return _instance; } }

        /// <summary>
        /// Runs from 0 to 1 across all modules; 1 is set only after the last module is done.
        /// </summary>
        public float initProgress { get; private set; }

        DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }

        void Awake()
        {
            CheckInit(InitMode.OnAwake);
        }

        void Start()
        {
            CheckInit(InitMode.OnStart);
        }

        public void Initialize(bool immediate)
        {
            // With immediate set, the coroutine never yields, so the whole run completes inside
            // this call.
            StartCoroutine(C_Initialize(immediate));
        }

        void CheckInit(InitMode fromMode)
        {
            if (fromMode == initMode)
                Initialize(!asyncInit);
        }

        IEnumerator C_Initialize(bool immediate)
        {
            // For a root package the run stops here unless CheckGlobalInstance accepts this object
            // as the global instance.
            if (info.isRoot && !MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance))
                yield break;

            this.LogFormat("Init {0}", info.name);
            var initTimers = new Dictionary<AppModuleInfo, float>();

            initProgress = 0;

            var now = Time.realtimeSinceStartup;

            var modules = DB.GetItems<AppModuleInfo>()
                .Where(m => m.package == info)
                .Where(m => m.enabled && (m.Supported() || m.HasSupportedImplementation()))
                .ToArraySorted(i => i.priority);

            this.LogFormat("Found {0} supported app modules in {1:0.00} ms: {2}",
                modules.Length, now.ElapsedMilliseconds(), modules.PrintAll(m => m.name, "\n"));

            var allModulesInitStart = Time.realtimeSinceStartup;
            var frameStartTime = Time.time;
            float lastFrameElapsed = 0;

            for (int i = 0; i < modules.Length; i++)
            {
                var module = modules[i];
                var initStart = Time.realtimeSinceStartup;

                var implementation = module.GetSupportedImplementationOrSelf();
                var prefab = DBUtils.LoadPrefab(implementation);
                var clone = prefab.Clone();
                clone.name = module.name;
                // Parents the clone under this object, which is where GetInstance later searches.
                clone.transform.ResetPRS(transform);

                var asyncCompleted = false;
                var asyncInit = clone.GetComponent<IAsyncInitializer>();
                if (asyncInit != null)
                {
                    asyncInit.Initialize(immediate);

                    if (!immediate)
                    {
                        // Yields every frame until the module reports completion, mapping its
                        // partial progress into the overall value.
                        while (asyncInit.initProgress < 1)
                        {
                            initProgress = CalculateProgress(i, asyncInit.initProgress, modules.Length);
                            yield return null;
                        }
                        asyncCompleted = true;
                    }
                }

                // wait for end of init if not done
                if (!immediate && !asyncCompleted)
                    yield return new WaitForEndOfFrame();

                initTimers.Add(module, initStart.ElapsedMilliseconds());

                initProgress = CalculateProgress(i, 1, modules.Length);

                // Adds up module times until they pass the per-frame budget. For example, modules
                // taking 12, 10 and 15 ms reach 37 ms, so the loop yields one frame and resets.
                // The time of an async module includes the frames it waited.
                lastFrameElapsed += initStart.ElapsedMilliseconds();
                if (!immediate && lastFrameElapsed > MaxInitTimePerFrame)
                {
                    lastFrameElapsed = 0;
                    yield return null;
                }
            }

            // Drops any lookups cached before the modules existed, so the next GetInstance
            // searches again.
            _instanceCache.Clear();

            initProgress = 1;

            if (debugSettings.log)
            {
                // Negating the time sorts the slowest modules first; a module with no recorded
                // time counts as 0.
                modules.Sort(m => -initTimers.GetValue(m, 0f));
                this.LogFormat("{0} modules init time ({2:0.00} ms) stats: {1}", info.name, 
                    modules.PrintAll(m => string.Format("{0}: {1:0.00} ms", m.name, initTimers.GetValue(m, 0f)), "\n"),  initTimers.Values.Sum());
                this.LogFormat("{0} init time: {1:0.00} ms", info.name, allModulesInitStart.ElapsedMilliseconds());
            }
        }

        static float CalculateProgress(int currentModuleIndex, float moduleProgress, int modules)
        {
            // For example, with 4 modules, index 1 and module progress 0.5, this gives
            // InverseLerp(0, 4, 1.5) = 0.375.
            return Mathf.InverseLerp(0, modules, currentModuleIndex + Mathf.Clamp01(moduleProgress));
        }

        public static T GetInstance<T>() where T : Component
        {
            // Without a global instance, every call does a scene-wide search and caches nothing.
            if (_instance == null)
            {
                Debug.LogWarning("No instance");
                return FindObjectOfType<T>();
            }
            var type = typeof(T);
            Component result;
            if (!_instanceCache.TryGetValue(type, out result))
            {
                if (_instance != null)
                {
                    result = _instance.GetComponentInChildren<T>();
                    _instanceCache.Add(type, result);
                }
            }
            return (T)(object)result;
        }

        /// <summary>
        /// Like GetInstance, for an interface type: the first module component that implements T.
        /// </summary>
        public static T GetIntrefaceInstance<T>() where T : class
        {
            if (_instance == null)
            {
                Debug.LogWarning("No instance");
                return FindObjectsOfType<Component>().SelectOfType<T>().FirstOrDefault();
            }
            var type = typeof(T);
            Component result;
            if (!_instanceCache.TryGetValue(type, out result))
            {
                result = _instance.GetComponentsInChildren<Component>().FirstOrDefault(c => c is T);
                _instanceCache.Add(type, result);
            }
            return result as T;
        }

        public enum InitMode
        {
            None,
            OnAwake,
            OnStart,
            Custom,
        }
    }
}
