/*
 * Abstract base for GUI modules that show and hide forms described by TItem database entries. Each
 * closed type keeps one instance, its own static show and hide events, and a root for object pools
 * of form prefabs. Public Show and Hide wrap their arguments in a ShowData and hand it to the
 * subclass's StartShow or StartHide. Subclasses expose per-item ElementData through
 * GetElementData, which the state queries read.
 */
using System;

using UnityEngine;

namespace Vellatix
{
    public abstract class GUIModule<TItem> : MonoBehaviour
        where TItem : GUIFormInfo
    {
        // Events
        public static event Action<TItem> beforeShow;
        public static event Action<TItem> afterShow;
        public static event Action<TItem> beforeHide;
        public static event Action<TItem> afterHide;



        // Classes
        protected class ShowData
        {
            public TItem item;
            public object[] args;
            public ShowOptions options;
            public string stackTrace;
            /// <summary>
            /// Set by ElementData.Stop; a running change checks it to abandon its work once a newer
            /// change has replaced it.
            /// </summary>
            public bool stop;
        }
        /// <summary>
        /// During a change the state is Hiding or Showing, then Ready; inProcess covers the middle
        /// two.
        /// </summary>
        protected class ElementData
        {
            public TItem item;
            public GUIForm<TItem> component;
            public GUIModuleState state;
            public ShowData showData;

            public bool isShowing { get { return state == GUIModuleState.Showing; } }
            public bool isHiding { get { return state == GUIModuleState.Hiding; } }
            public bool inProcess { get { return isShowing || isHiding; } }
            public bool isReady { get { return state == GUIModuleState.Ready; } }
            public bool isClean { get { return state == GUIModuleState.None; } }

            /// <summary>
            /// Unchecked cast, which throws when component is a different GUIForm type.
            /// </summary>
            public T GetComponent<T>() where T : GUIForm<TItem> { return (T)component; }
            /// <summary>
            /// component is always dropped. Keeping showData also keeps state, so a change in
            /// progress can still be stopped through it.
            /// </summary>
            public void Clear(bool clearShowData, bool clearItem)
            {
                component = null;

                if (clearShowData)
                {
                    showData = null;
                    state = GUIModuleState.None;
                }
                if (clearItem)
                {
                    item = null;
                }
            }
            /// <summary>
            /// Drops showData, so a later Stop has nothing to flag.
            /// </summary>
            public void Ready()
            {
                showData = null;
                state = GUIModuleState.Ready;
            }
            /// <summary>
            /// Flags and detaches the current ShowData; with none, nothing happens.
            /// </summary>
            public void Stop()
            {
                if (showData != null)
                {
                    showData.stop = true;
                    showData = null;
                }
            }
        }



        // Members
        private static GUIModule<TItem> _instance;
        Transform _poolRoot;



        // Properties
        public static GUIModule<TItem> instance
        {
            get { return _instance; }
        }

        public virtual bool blocked { get { return false; } }



        // Methods
        void Awake()
        {
            // Pool setup and Init run only when CheckInstance returns true for this component.
            if (this.CheckInstance(ref _instance))
            {
                InitPool();
                Init();
            }
        }
        /// <summary>
        /// Subclass hook, called after the pool root is set up.
        /// </summary>
        protected virtual void Init()
        {
        }

        void InitPool()
        {
            _poolRoot = new GameObject("Pool").transform;
            _poolRoot.ResetPRS(transform);
            // Pools are created ahead of time only for items with pool set and a positive
            // poolCount.
            DB.GetItems<TItem>().Where(item => item.pool && item.poolCount > 0).ForEach(item =>
            {
                CreatePool(item, item.LoadPrefab());
            });
        }
        void CreatePool(TItem item, GameObject prefab)
        {
            PoolUtils.PoolCreate(prefab, item.poolCount).transform.ResetPRS(_poolRoot);
        }

        protected T CreateInstance<T>(TItem item) where T : Component
        {
            var prefab = item.LoadPrefab();
            // Creates a pool on first use for pooled items that InitPool skipped, such as those
            // with a poolCount of zero.
            if (item.pool && !PoolUtils.HasPool(prefab))
                CreatePool(item, prefab);
            var clone = PoolUtils.PoolClone(prefab, false);
            // The clone is activated and reset to this module's transform before its T component
            // is returned.
            clone.ChangeActive(true);
            clone.transform.ResetPRS(transform);
            return clone.GetComponent<T>();
        }
        protected void DestroyInstance(Component component)
        {
            // Null is ignored; other components go back through PoolUtils.Recycle instead of being
            // destroyed.
            if (component != null)
                PoolUtils.Recycle(component.gameObject);
        }

        public virtual ShowOptions GetDefaultShowOptions()
        {
            return ShowOptions.None;
        }
        public Coroutine Show(TItem item)
        {
            return StartShow(item, GetDefaultShowOptions(), null);
        }
        public Coroutine Show(TItem item, ShowOptions options)
        {
            return StartShow(item, options, null);
        }
        public Coroutine Show(TItem item, ShowOptions options, params object[] args)
        {
            return StartShow(item, options, args);
        }
        protected Coroutine StartShow(TItem item, ShowOptions options, params object[] args)
        {
            var data = new ShowData
            {
                item = item,
                options = options,
                args = args
            };

            return StartShow(data);
        }
        protected abstract Coroutine StartShow(ShowData data);

        public virtual ShowOptions GetDefaultHideOptions()
        {
            return ShowOptions.None;
        }
        public Coroutine Hide(TItem item)
        {
            return StartHide(item, GetDefaultHideOptions());
        }
        public Coroutine Hide(TItem item, ShowOptions options)
        {
            return StartHide(item, options);
        }
        protected Coroutine StartHide(TItem item, ShowOptions options)
        {
            var data = new ShowData
            {
                item = item,
                options = options
            };

            return StartHide(data);
        }
        protected abstract Coroutine StartHide(ShowData data);

        protected void InvokeBeforeShow(TItem item)
        {
            beforeShow.SafeInvoke(item);
        }
        protected void InvokeAfterShow(TItem item)
        {
            afterShow.SafeInvoke(item);
        }
        protected void InvokeBeforeHide(TItem item)
        {
            beforeHide.SafeInvoke(item);
        }
        protected void InvokeAfterHide(TItem item)
        {
            afterHide.SafeInvoke(item);
        }

        /// <summary>
        /// The default reports no data, so the queries below give None or null unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual ElementData GetElementData(TItem item) { return null; }

        public GUIForm<TItem> GetComponent(TItem item)
        {
            return GetComponent<GUIForm<TItem>>(item);
        }
        public T GetComponent<T>(TItem item) where T : GUIForm<TItem>
        {
            var data = GetElementData(item);
            return (data == null) ? null : data.GetComponent<T>();
        }
        public GUIModuleState GetState(TItem item)
        {
            var data = GetElementData(item);
            // Items without element data count as None.
            return (data == null) ? GUIModuleState.None : data.state;
        }

        public bool Showing(TItem item)
        {
            var state = GetState(item);
            return state == GUIModuleState.Showing;
        }
        public bool IsShowed(TItem item)
        {
            var state = GetState(item);
            return state == GUIModuleState.Ready;
        }
        public bool Hiding(TItem item)
        {
            var state = GetState(item);
            return state == GUIModuleState.Hiding;
        }
        public bool IsHided(TItem item)
        {
            var state = GetState(item);
            // True for any item the subclass does not track, not only for hidden ones.
            return state == GUIModuleState.None;
        }
    }
}
