/*
 * Mutable holder pairing a RideUnit with its current and previous sync states, timing, lerp speed,
 * scene bounds and status flags.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RidePlayerSyncData
	{
		public RideUnit rideUnit;

		public float lerpSpeed;

		public Bounds sceneBounds;

		public RidePlayerSyncState currentState;

		public double currentTime;

		public RidePlayerSyncState prevState;

		public bool wasSynced;

		public bool stop;

		public Vector3 prevPosition;

		public Quaternion prevRotation;

		public bool corrupted;
	}
}
