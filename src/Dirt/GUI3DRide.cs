/*
 * Keeps one 3D GUI object per ride player, cloned from _playerPrefab under this transform, and
 * hands the player to every GUIItemView on the clone. Players present at Start are added at once
 * and later ones on respawn; the dictionary stops a respawning player from getting a second
 * object.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUI3DRide : MonoBehaviour
    {
        [SerializeField]
        GameObject _playerPrefab;

        readonly Dictionary<IRidePlayer, GameObject> _players = new Dictionary<IRidePlayer, GameObject>();

        #region MonoBehaviour

        void Start()
        {
            foreach (var p in Ride.instance.players)
            {
                AddPlayer(p);
            }
        }

        void OnEnable()
        {
            Ride.ridePreStart += OnRideStartWait;

            Ride.playerRespawn += OnPlayerRespawn;
        }

        void OnDisable()
        {
            Ride.ridePreStart -= OnRideStartWait;

            Ride.playerRespawn -= OnPlayerRespawn;
        }

        void OnRideStartWait()
        {
            // If the start frame is not on screen when the ride is about to start, the GUI steps
            // back to it at once.
            var startFrame = GetComponent<GUIStartFrame>();
            if (!GUIFrames.instance.IsShowed(startFrame.frameInfo))
                GUIFrames.instance.Back(startFrame.frameInfo, ShowOptions.ForceImmediate);
        }

        void OnPlayerRespawn(IRidePlayer ridePlayer)
        {
            AddPlayer(ridePlayer);
        }
        #endregion

        bool AddPlayer(IRidePlayer ridePlayer)
        {
            // Returns false for a player already shown, which is the usual case on respawn.
            if (_players.ContainsKey(ridePlayer))
                return false;

            var go = _playerPrefab.Clone();
            go.transform.ResetPRS(transform);

            var views = go.GetComponents<GUIItemView>();
            foreach (var v in views)
            {
                v.item = ridePlayer;
            }

            _players.Add(ridePlayer, go);
            return true;
        }
    }
}
