/*
 * Estimates wall-clock time from one synced DateTime plus the seconds counted since then by a
 * caller-supplied local float clock. Sync records the reference time and the local reading. The
 * now, timer, elapsed and remaining helpers all add elapsedSecondsFromSync onto that reference.
 * Before any Sync, the reference is a default DateTime and the local reading is 0.
 */
using System;

namespace Vellatix
{
	public class SyncDateTimer
	{
		private readonly Func<float> _localTimer;
		private DateTime _syncTime;
		private float _localTime;
		private bool _synced;

		public SyncDateTimer(Func<float> localTimer)
		{
			_localTimer = localTimer;
		}

		public SyncDateTimer(Func<float> localTimer, DateTime syncTime)
		{
			_localTimer = localTimer;
			Sync(syncTime);
		}

		public bool synced
		{
			get { return _synced; }
		}

		public float elapsedSecondsFromSync
		{
			get { return _localTimer.Invoke() - _localTime; }
		}

		public DateTime now
		{
			get
			{
				var elapsed = elapsedSecondsFromSync;
				return _syncTime + TimeSpan.FromSeconds(elapsed);
			}
		}

		public double timer
		{
			get
			{
				// Seconds counted from DateTime's tick origin, held as a double so the large value
				// keeps sub-second precision.
				var time = DateTimeToSeconds(_syncTime);
				var elapsed = elapsedSecondsFromSync;
				return time + elapsed;
			}
		}

		public void Sync(DateTime syncTime)
		{
			_synced = true;
			_syncTime = syncTime;
			_localTime = _localTimer.Invoke();
		}

		/// <summary>
		/// Syncs to a time that held when the local timer read localTime (an earlier reading).
		/// </summary>
		public void Sync(DateTime syncTime, float localTime)
		{
			_synced = true;
			_syncTime = syncTime;
			_localTime = localTime;
		}

		/// <summary>
		/// A tick is 100 ns, so there are 10,000 per millisecond: 10,000,000 ticks give 0.001 *
		/// 10,000,000 / 10,000 = 1 second.
		/// </summary>
		public static double TicksToSeconds(long ticks)
		{
			return 0.001*ticks/TimeSpan.TicksPerMillisecond;
		}

		public static long SecondsToTicks(double seconds)
		{
			return (long) (1000.0*seconds*TimeSpan.TicksPerMillisecond);
		}

		public static double DateTimeToSeconds(DateTime dateTime)
		{
			return TicksToSeconds(dateTime.Ticks);
		}

		public float GetElapsedSeconds(DateTime fromDateTime)
		{
			return (float) (now - fromDateTime).TotalSeconds;
		}

		public float GetLeftSeconds(DateTime toDateTime)
		{
			// Clamps to 0 once the target has passed.
			if (now < toDateTime)
			{
				return (float) (toDateTime - now).TotalSeconds;
			}

			return 0f;
		}
	}
}
