/*
 * Holds two shared SyncDateTimer instances clocked by realtimeSinceStartup; utcTimer is also given
 * DateTime.UtcNow captured at type initialization, and GetElapsedSeconds goes through serverTimer.
 */
using System;
using UnityEngine;

namespace Vellatix
{
    public class SyncTime
    {
        public static readonly SyncDateTimer serverTimer = new SyncDateTimer(GetLocalTime);
        public static readonly SyncDateTimer utcTimer = new SyncDateTimer(GetLocalTime, DateTime.UtcNow);

        public static float GetElapsedSeconds(DateTime dateTime)
        {
            return serverTimer.GetElapsedSeconds(dateTime);
        }

        public static float GetLocalTime()
        {
            return Time.realtimeSinceStartup;
        }
    }
}
