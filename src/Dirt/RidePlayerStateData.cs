/*
 * Holds one rider's ride state: numeric values sit in SafeFloat and SafeInt32 wrappers behind
 * properties, and flags in plain auto-properties. The constructor calls Reset, which puts -1 into
 * time, result position, progress and pointId and clears dead, finished and ready.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RidePlayerStateData
	{
		public RidePlayerStateData()
		{
			// Field initializers run before this body, so the wrappers exist by the time Reset
			// writes through them.
			this.Reset();
		}

		public bool ready { get; set; }

		public int wayIndex { get; set; }

		public bool dead { get; set; }

		public bool finished { get; set; }

		public float rideTime
		{
			get
			{
				return this._rideTime.value;
			}
			set
			{
				this._rideTime.value = value;
			}
		}

		public int rideResultPosition
		{
			get
			{
				return this._ridePosition.value;
			}
			set
			{
				this._ridePosition.value = value;
			}
		}

		public float rideProgress
		{
			get
			{
				return this._rideProgress.value;
			}
			set
			{
				this._rideProgress.value = value;
			}
		}

		public int pointId
		{
			get
			{
				return this._ridePointId.value;
			}
			set
			{
				this._ridePointId.value = value;
			}
		}

		public int currentPointId
		{
			get
			{
				return this._rideCurrentPointId.value;
			}
			set
			{
				this._rideCurrentPointId.value = value;
			}
		}

		public int playerRideId
		{
			get
			{
				return this._playerRideId.value;
			}
			set
			{
				this._playerRideId.value = value;
			}
		}

		public float respawnCooldown
		{
			get
			{
				return this._respawnCooldown.value;
			}
			set
			{
				this._respawnCooldown.value = value;
			}
		}

		/// <summary>
		/// wayIndex, currentPointId, playerRideId, respawnCooldown and position are left untouched,
		/// so they carry over across resets.
		/// </summary>
		public void Reset()
		{
			this.rideTime = -1f;
			this.rideResultPosition = -1;
			this.rideProgress = -1f;
			this.pointId = -1;
			this.dead = false;
			this.finished = false;
			this.ready = false;
		}

		private SafeFloat _rideTime = new SafeFloat(3);

		private SafeInt32 _ridePosition = new SafeInt32();

		private SafeFloat _rideProgress = new SafeFloat(9);

		private SafeInt32 _rideCurrentPointId = new SafeInt32();

		private SafeInt32 _ridePointId = new SafeInt32();

		public Vector3 position;

		private SafeInt32 _playerRideId = new SafeInt32();

		private SafeFloat _respawnCooldown = new SafeFloat(9);
	}
}
