/*
 * Base for counters kept in step with the server profile. Awake resolves the counter's
 * GameCounterInfo from the database and only then runs the Init hook, so subclasses can already
 * use info there. Load and Reload both call Refresh and differ only in the reset flag. Subclasses
 * call Changed to raise the static counterChanged event with their info.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;
    using System;

    using Vellatix.Json;

    public abstract class GameCounter : SyncComponent
    {
        public static event Action<GameCounterInfo> counterChanged;

        public abstract int count { get; }

        public GameCounterInfo info { get; private set; }

        private void Awake()
        {
            this.info = DBUtils.GetDBItem<GameCounterInfo>(this);
            this.Init();
        }

        protected virtual void Init()
        {
        }

        public override void Load(ServerProfileData data)
        {
            // Load passes reset as true, and Reload passes false.
            this.Refresh(true, data);
        }

        public override void Reload(ServerProfileData data)
        {
            this.Refresh(false, data);
        }

        protected abstract void Refresh(bool reset, ServerProfileData data);

        protected void Changed()
        {
            // The event is static, so every listener hears every counter and tells them apart by
            // the info passed.
            counterChanged.SafeInvoke(this.info);
        }

        public string GetItemKey(string key)
        {
            return ServerProfileData.GetKey(this.info.name, key);
        }
    }
}
