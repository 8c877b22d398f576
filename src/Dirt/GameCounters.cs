/*
 * Defines the database items for game counters, their manager, and three kinds of counter whose
 * values come from server profile data. GameCounters maps each GameCounterInfo to a GameCounter
 * component. The extension methods turn an info into its component or count through the manager's
 * static map. GameTimeLengthCounter adds elapsed server time to a synced base.
 * RefreshableGameCounter models a usage-limited count that shows max again after a cooldown.
 * ScoreCounter holds a count read from the profile.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBItemMetaClass]
    [DBPrefab(typeof(GameCounter))]
    public class GameCounterInfo : DBItem
    {
        [NotNullField]
        [DBItemMetaField]
        public GameCounterType conuterType;
    }

    public class GameCounterType : DBItem
    {
    }

    public class GameCounters : SyncDBItemsManager<GameCounterInfo, GameCounter>
    {
        /// <summary>
        /// Casts the shared static manager. It is null before a GameCounters instance has run
        /// Awake.
        /// </summary>
        public static GameCounters instance { get { return (GameCounters)manager; } }
    }

    public static class GameCountersUtils
    {
        public static T GetCounter<T>(this GameCounterInfo info) where T : GameCounter
        {
            // The cast throws InvalidCastException if the mapped component is not a T.
            return (T)GameCounters.GetComponent(info);
        }

        public static GameCounter GetCounter(this GameCounterInfo info)
        {
            return info.GetCounter<GameCounter>();
        }

        public static int GetCount(this GameCounterInfo info)
        {
            return info.GetCounter().count;
        }
    }

    public class GameTimeLengthCounter : GameCounter
    {
        public string key;

        int _syncedCount;

        DateTime _syncedDateTime;

        public override int count { get { return seconds; } }

        /// <summary>
        /// Example: a synced count of 100 read 50 seconds ago gives 150 seconds. minutes is then 2
        /// and hours is 0, because of integer division.
        /// </summary>
        public int seconds
        {
            get
            {
                return _syncedCount + (int)SyncTime.GetElapsedSeconds(_syncedDateTime);
            }
        }

        public int minutes { get { return seconds / 60; } }

        public int hours { get { return seconds / (60 * 60); } }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // A refresh without reset keeps the earlier base and timestamp, so the counter keeps
            // counting from the last full sync.
            if (reset)
            {
                _syncedDateTime = SyncTime.serverTimer.now;
                _syncedCount = data.GetInt32(key);
            }
        }
    }

    public class RefreshableGameCounter : GameCounter
    {
        DateTime _lastUseDateTime;

        DateTime _refreshDateTime;

        int _lastUseValue;

        public new RefreshableGameCounterInfo info { get { return (RefreshableGameCounterInfo)base.info; } }

        /// <summary>
        /// When customMax is set, another counter's current count sets the maximum in place of the
        /// fixed max.
        /// </summary>
        public int max { get { return info.customMax == null ? info.max : info.customMax.GetCount(); } }

        public float lastRefreshElapsedSeconds { get { return SyncTime.GetElapsedSeconds(_refreshDateTime); } }

        public float lastUsageElapsedSeconds { get { return SyncTime.GetElapsedSeconds(_lastUseDateTime); } }

        public bool refreshed { get { return lastRefreshElapsedSeconds >= info.refreshCooldown; } }

        public bool empty { get { return count <= 0; } }

        /// <summary>
        /// Example: with max 5, a refreshCooldown of 3600 and a stored value of 2, the counter
        /// reads 5 once 4000 seconds have passed since refreshTime, and 2 before that.
        /// </summary>
        public override int count { get { return refreshed ? max : _lastUseValue; } }

        public float secondsToNextAttempt
        {
            get
            {
                // When empty, the wait runs until the refresh cooldown ends; otherwise it runs
                // until the usage cooldown ends. Example: a usageCooldown of 30 with the last use
                // 10 seconds ago gives 20. The result never goes below 0.
                return Mathf.Max(0, empty ? info.refreshCooldown - lastRefreshElapsedSeconds : info.usageCooldown - lastUsageElapsedSeconds);
            }
        }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // All three values are replaced on every refresh, whatever the reset flag says, and
            // each key is scoped with GetItemKey.
            _lastUseDateTime = data.GetDateTime(GetItemKey("lastUsage"));
            _lastUseValue = data.GetInt32(GetItemKey("count"));
            _refreshDateTime = data.GetDateTime(GetItemKey("refreshTime"));
        }
    }

    [DBPrefab(typeof(RefreshableGameCounter))]
    public class RefreshableGameCounterInfo : GameCounterInfo
    {
        [DBItemMetaField]
        public GameCounterInfo customMax;

        [DBItemMetaField]
        public int max;

        [DBItemMetaField]
        public float usageCooldown;

        [DBItemMetaField]
        public float refreshCooldown;
    }

    public class ScoreCounter : GameCounter
    {
        readonly SafeInt32 _count = new SafeInt32();

        public override int count { get { return _count.value; } }

        protected override void Refresh(bool reset, ServerProfileData data)
        {
            // Every refresh replaces the count with the profile value stored under this counter's
            // scoped key.
            _count.value = data.GetInt32(GetItemKey("count"));
        }
    }

    [DBPrefab(typeof(ScoreCounter))]
    public class ScoreCounterInfo : GameCounterInfo
    {
    }
}
