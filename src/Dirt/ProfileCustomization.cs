/*
 * Edits a profile's cosmetic choices on a preview unit. Show copies the profile into a working
 * RidePlayerData. The property setters change that copy, refresh the preview and raise changed.
 * Hide saves each changed, bought item back through the server profile. Init must run before Show,
 * because it creates the preview unit and caches the profile objects.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileCustomization : CustomizationBase
	{
		public Transform root;

		public GameObject playerPrefab;

		public RenderTexture cameraTexture;

		public GUIFrame[] guiFrames;

		RideUnitLoading _playerUnit;
		Vellatix.Dirt.Views.GUIItemViewIUserDataDetails _playerView;
		Profile _profile;
		ServerProfile _serverProfile;
		RidePlayerData _playerData;

		public static event System.Action changed;

		static ProfileCustomization _instance;
		public static ProfileCustomization instance { get { return _instance; } }

		public RidePlayerData playerData { get { return _playerData; } }

		/// <summary>
		/// These setters need _playerData already built by Show or InitPlayerData.
		/// </summary>
		public ProfileBackgroundInfo backgroundInfo
		{
			get { return _playerData.profileBackgroundInfo; }
			set
			{
				_playerData.profileBackgroundInfo = value;
				_playerView.Refresh ();
				OnChanged ();
			}
		}

		public AvatarInfo avatarInfo
		{
			get { return _playerData.userAvatarInfo; }
			set
			{
				_playerData.userAvatarInfo = value;
				_playerView.Refresh ();
				OnChanged ();
			}
		}

		public ProfileAnimationInfo animationInfo
		{
			get { return _playerData.profileAnimationInfo; }
			set
			{
				_playerData.profileAnimationInfo = value;
				// Changing the animation replays the preview rather than refreshing view details.
				PlayCurrentAnimation ();
				OnChanged ();
			}
		}

		public SmilePackInfo smilePackInfo
		{
			get { return _playerData.smilesPackInfo; }
			set
			{
				_playerData.smilesPackInfo = value;
				_playerView.Refresh();
				OnChanged ();
			}
		}

		protected override void Init ()
		{
		    MonoBehaviourUtils.CheckInstance<ProfileCustomization>(this, ref _instance);

			var unitObject = ObjectUtils.Clone (playerPrefab);

			unitObject.transform.ResetPRS (root);
			_playerUnit = unitObject.GetComponent<RideUnitLoading>();

			_playerUnit.Init(cameraTexture);
			_playerView = _playerUnit.GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewIUserDataDetails>(true);

			_profile = Profile.instance;
			_serverProfile = AppModules.GetInstance<ServerProfile>();
		}

		public void Show ()
		{
			root.gameObject.ChangeActive(true);
			InitPlayerData ();
			_playerUnit.SetPlayerData (_playerData);
			_playerUnit.Show ();
			OnChanged ();
		}

		public void InitPlayerData ()
		{
			// Replaces the working copy, dropping any edits not yet saved.
			_playerData = _profile.ToRidePlayerData (); 
		}

		public void Hide ()
		{
			root.gameObject.ChangeActive(false);

			_playerUnit.Hide ();
			OnChanged ();

			// Saving comes after hiding, so leaving the screen commits the edits.
			SaveData ();
		}

		public void SaveData ()
		{
			if (_playerData == null)
				return;

			CheckSavedItem(backgroundInfo, _profile.profileBackgroundInfo, _serverProfile.ChangeUserBackground);
			CheckSavedItem(avatarInfo, _profile.userAvatarInfo, _serverProfile.ChangeUserAvatar);
			CheckSavedItem(animationInfo, _profile.profileAnimationInfo, _serverProfile.ChangeUserAnimation);
			CheckSavedItem(smilePackInfo, _profile.smilesPackInfo, _serverProfile.ChangeUserSmilePack);
		}

		void CheckSavedItem<T>(T item, T current, System.Func<T,Coroutine> save) where T : IBuyable
		{
			// Saves only when the selection differs from the profile's stored value and is bought;
			// an unbought avatar being previewed, for example, is not sent. The returned coroutine
			// is ignored here.
			if (!Equals(item, current) && item.IsBought())
				save(item);
		}

		public void PlayCurrentAnimation ()
		{
			_playerUnit.PlayUnitAnimation ();
		}

		void OnChanged ()
		{
			CommonUtils.SafeInvoke (changed);
		}
	}
}
