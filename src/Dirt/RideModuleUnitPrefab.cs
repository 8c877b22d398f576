/*
 * Whenever the ride's units are created, spawns a prefab at each unit whose player type is listed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideModuleUnitPrefab : MonoBehaviour
    {
        public RidePlayerType[] playerTypes;
        public GameObject prefab;

        List<IRidePlayer> _players = new List<IRidePlayer>();

        void OnEnable()
        {
            Ride.unitsCreated += OnUnitsCreated;
        }

        void OnDisable()
        {
            Ride.unitsCreated -= OnUnitsCreated;
        }

        void OnUnitsCreated()
        {
            //
            // SPAWN OBJECT
            //

            IList<IRidePlayer> players = Ride.instance.players;

            // Players seen on earlier calls are skipped, so repeated unitsCreated events spawn
            // only for new players.
            foreach (IRidePlayer player in players)
            {
                if (playerTypes.Contains(player.playerType) && !_players.Contains(player))
                {
                    GameObjectUtils.Instantiate(prefab, (go) =>
                    {
                        // Runs as the instantiation callback and aligns the new object to the
                        // player's unit transform.
                        TransformUtils.ResetPRS(go.transform, player.unit.transform);
                    });
                }
            }

            // Remembers the current players for the next call.
            ArrayUtils.SetItems(_players, players);
        }
    }
}
