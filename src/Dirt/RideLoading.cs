/*
 * Shows the players of an upcoming ride on the loading screen. Awake builds maxPlayers fixed
 * slots, each a cloned prefab placed by distanceBetween and given the camera texture with the same
 * index. UpdatePlayers runs whenever the matchmaking request's users change. It orders the players
 * as the local player first, then other users, then bots, and assigns them to slots by index.
 * gotPlayer or lostPlayer is raised only when the player id in a slot changes. Show and Hide
 * toggle every slot and record _showed, so a player who arrives while the screen is visible is
 * shown and animated at once.
 */
using Vellatix.NGUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Pairs a slot's fixed index with the loading unit it drives.
	/// </summary>
	public class RideLoadingPlayer
	{
		public RideUnitLoading unitLoading;
		public int index;
	}

    public class RideLoading : MonoBehaviour
    {
		public static event Action playersChanged;
        public static event Action rideLoadingShowed;
        public static event Action rideLoadingHided;
        public static event Action<RideLoadingPlayer> gotPlayer;
        public static event Action<RideLoadingPlayer> lostPlayer;

        public RenderTexture[] 	cameraTextures;
        public GameObject		playerPrefab;
		/// <summary>
		/// Read only in Awake, so changing it later adds or removes no slots.
		/// </summary>
		public int 				maxPlayers = 4;
        public Transform		playersRoot;
        public Vector3			distanceBetween;

        private bool _showed;

		private List<RideLoadingPlayer> _players = new List<RideLoadingPlayer> ();
		public ReadOnlyCollection<RideLoadingPlayer> players {get {return _players.AsReadOnly ();}}

        private void Awake()
        {
			for (int i = 0; i < maxPlayers; i++)
			{
				var player = new RideLoadingPlayer();
				player.index = i;
				_players.Add (player);

				var instance = playerPrefab.Clone();
				instance.transform.ResetPRS(playersRoot);
				// Slots are spaced linearly. With distanceBetween set to (2,0,0), slot 3 sits at
				// (6,0,0).
				instance.transform.localPosition = distanceBetween * i;

				player.unitLoading = instance.GetComponent<RideUnitLoading>();
				player.unitLoading.Init(cameraTextures.ElementAtOrDefault(i));
				player.unitLoading.Hide();
			}
        }

        private void OnEnable()
        {
            ServerMatchmaking.requestUsersChanged += UpdatePlayers;
        }

        private void OnDisable()
        {
            ServerMatchmaking.requestUsersChanged -= UpdatePlayers;
        }

		public void Clear ()
		{
			_players.ForEach(p => p.unitLoading.Clear());
		}

		public void UpdatePlayers ()
		{
			List<RidePlayerData> users = new List<RidePlayerData>();
			MatchmakingRequest request = AppModules.GetInstance<ServerMatchmaking>().request;
			RoomLoadingData loadingData = request.loadingData;
			
			users.Add(loadingData.localPlayer);
			// The local player is excluded by id here because it was added first, so it does not
			// appear twice.
			users.AddRange(loadingData.users.Where(u => u.id != loadingData.localPlayer.id));
			users.AddRange(loadingData.bots);

			for (int i = 0; i < _players.Count; i++)
			{
				var player = _players[i];
				var lastData = player.unitLoading.playerData;
				// Users beyond the slot count are dropped. Slots beyond the user count receive no
				// data and are emptied below.
				var curData = users.ElementAtOrDefault(i);
                string lastId = lastData.SafeGet(p => p.id);
                string curId = curData.SafeGet(p => p.id);
                // Slots are compared by id, so re-sent data for the same player neither replaces
                // the slot's data nor raises gotPlayer again.
                if (lastId != curId)
				{
					if (curData != null)
					{
						player.unitLoading.SetPlayerData(curData);
                        gotPlayer.SafeInvoke(player);
						if (_showed)
						{
	                        player.unitLoading.Show();
	                        player.unitLoading.PlayUnitAnimation();
                        }
					}
					else if (lastData != null)
					{
                        lostPlayer.SafeInvoke(player);
                        player.unitLoading.Hide();
                        player.unitLoading.Clear();
                    }
				}
			}
			
			// Raised after every call, even when no slot changed.
			playersChanged.SafeInvoke();
		}

        private void OnRideReady ()
        {
            
        }

        public void Show ()
        {
            rideLoadingShowed.SafeInvoke();
			// Every slot is shown, including empty ones, but only slots holding a player play the
			// unit animation.
			_players.ForEach(p => p.unitLoading.Show());
			_players.Where(p => p.unitLoading.hasPlayerData).ForEach(p => p.unitLoading.PlayUnitAnimation());
            _showed = true;
        }

        public void Hide ()
        {
			_players.ForEach(p => p.unitLoading.Hide());
            _showed = false;
            rideLoadingHided.SafeInvoke();
        }
    }
}
