/*
 * Player in a ride with data, id, local flag, type and state; unit is the only member that can be
 * set.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public interface IRidePlayer
    {
		RidePlayerData playerData { get; }

        string playerId { get; }

        bool isLocal { get; }

        RidePlayerType playerType { get; }

        RideUnit unit { get; set; }

        RidePlayerStateData stateData { get; }
    }
}
