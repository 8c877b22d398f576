/*
 * Runs several server-time requests one after another and keeps the successful one with the
 * shortest round trip. Its server time, moved forward by half that trip and by the time elapsed
 * since it arrived, goes to the shared server timer. Every call goes through Restart on one
 * CoroutineSingleton, whose started flag backs syncInProcess.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ServerTimeSynchronizer : MonoBehaviour
	{
		public int defaultAttempts = 5;
		public float defaultAttemptTimeoutMS = 1000f;
		
		private CoroutineSingleton _syncCoroutine = new CoroutineSingleton();
		
		public bool syncInProcess
		{
			get
			{
				return _syncCoroutine.started;
			}
		}
		public bool success
		{
			get;
			private set;
		}
		
		private void OnEnable()
		{
			ServerProfile.loggedInResult += SyncTimer;
		}

		private void OnDisable()
		{
			ServerProfile.loggedInResult -= SyncTimer;
		}

		public void SyncTimer(IDictionary<string, object> data)
		{
			// Attempt count and per-attempt timeout come from data when the keys are present,
			// otherwise from the inspector defaults.
			var attempts = data.GetInt32("syncTimeAttempts", defaultAttempts);
			var attemptTimeoutMS = data.GetSingle("syncTimeAttemptTimeout", defaultAttemptTimeoutMS);
			_syncCoroutine.Restart(this, C_Sync(attempts, attemptTimeoutMS, data));			
		}
		private IEnumerator C_Sync(int attempts, float attemptTimeoutMS, IDictionary<string, object> data)
		{
			success = false;
			var timeProvider = AppModules.GetIntrefaceInstance<IServerTimeProvider>();
			if (timeProvider == null)
			{
				Debug.LogWarning("No IServerTimeProvider instance");
				yield break;
			}

			// Sort by min RTT
			long bestAttemptLength = long.MaxValue;
			ServerTimeRequest bestAttemptRequest = null;
			// Attempts loop
			for (int i = 0; i < attempts; ++i)
			{
				var timeoutAt = Time.realtimeSinceStartup + attemptTimeoutMS / 1000f;
				var request = timeProvider.CreateRequest(data);
				while (!request.done && Time.realtimeSinceStartup < timeoutAt)
				{
					yield return 0;
				} 
				// A timed-out or failed attempt is skipped; success turns true once any attempt
				// succeeds, so bestAttemptRequest is non-null after the loop.
				if (!request.done || !request.success)
					continue;
				// Sync by RTT
				var length = request.lengthMS;
				if (length < bestAttemptLength)
				{
					bestAttemptLength = length;
					bestAttemptRequest = request;
				}
				success = true;
			}
			if (success)
			{
				// Half the best round trip, using integer division: 81 ms gives 40 ms.
				var rtt = System.TimeSpan.FromMilliseconds(bestAttemptRequest.lengthMS / 2);
				var delay = System.DateTime.UtcNow - bestAttemptRequest.finishedAt;
				SyncTime.serverTimer.Sync(bestAttemptRequest.serverTime + rtt, SyncTime.GetLocalTime() - (float)delay.TotalSeconds);

				Debug.LogFormat("Server time synced rtt: {0}ms", rtt.TotalMilliseconds);
			}			
		}
	}
}
