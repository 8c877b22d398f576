/*
 * Limits a ride unit to maxUsages smile uses, remembers the latest smile and clears it clearTime
 * seconds after the most recent use. Each accepted use increments the counter, stamps the time and
 * raises its events, then starts the clear coroutine. The local-player event fires only when the
 * unit's rider is the local player. Awake must run before UseSmile, because UseSmile reads the
 * RideUnit it caches.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(RideUnit))]
	public class RideUnitSmiles : MonoBehaviour
	{
		public int   maxUsages   = 15;
		public float clearTime   = 5f;

		public static event Action                   localPlayerUsedSmile;

		public event Action<SmileInfo>               smileUsed;
		public static event Action<RideUnitSmiles>   unitUsedSmile;
		public static event Action<RideUnitSmiles>   unitClearSmile;

		public SmileInfo lastSmileUsage  { get { return this._lastSmile; } }
		public int       currenUsages    { get { return this._currenUsages;} }

		private float      _lastSmileUsageTime;
		private SmileInfo  _lastSmile;
		private int        _currenUsages;
		private RideUnit   _unit;

		private void Awake()
		{
			this._unit = this.GetComponent<RideUnit>();
		}

		public void UseSmile(SmileInfo item)
		{
			// Once the count reaches maxUsages, for example 15 of 15, a call only logs a warning
			// and leaves all state unchanged.
			if(this._currenUsages >= this.maxUsages)
			{
				Debug.LogWarning("Not enough smiles");
				return;
			}

			this._currenUsages++;
			this._lastSmile = item;
			this._lastSmileUsageTime = Time.time;

			if(this._unit.ridePlayer.IsLocalPlayer())
			{
				localPlayerUsedSmile.SafeInvoke();
			}

			this.smileUsed.SafeInvoke(item);
			unitUsedSmile.SafeInvoke(this);

			this.RestartCoroutine(C_ClearSmile);
		}

		private IEnumerator C_ClearSmile()
		{
			// The loop reads the usage time each frame, so a later use pushes the deadline back.
			// For example, with clearTime 5, a use at 10s followed by another at 12s clears at
			// 17s.
			while(Time.time < this._lastSmileUsageTime + this.clearTime)
				yield return 0;

			this._lastSmile = null;
			unitClearSmile.SafeInvoke(this);
		}
	}
}
