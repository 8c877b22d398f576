/*
 * Holds per-platform social settings and one global component that tracks platform startup, friend
 * lists, the avatar URL and the social ids stored on the game server profile. On Awake the global
 * instance waits, up to a time limit, for every platform to initialize, then raises socialsInited,
 * builds the avatar URL and loads friends. Each login or logout rebuilds the friends dictionary,
 * refreshes the avatar URL and queues a server command that uploads the ids of all logged-in
 * platforms. Those ids carry the platform's encodeKey and a colon as a prefix, so the static
 * helpers can match an id back to its platform.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using Vellatix.Social;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBText("Connect")]
	[Vellatix.NGUI.DBSprite]
	public class GameSocialPlatformInfo: SocialPlatformInfo
	{
		/// <summary>
		/// Filled by UpdateSocialAvatarUrl with {0} as the player id, {1} as width and {2} as
		/// height; an empty value leaves this platform out of the avatar search.
		/// </summary>
		public string			userAvatarUrlFormat;
		public Color 			color = Color.white;
		public Color 			fontColor = Color.white;
		public int				priority;

		/// <summary>
		/// Prefix written before a colon in encoded ids; EncodeId, DecodeId, IsPlatformId and
		/// FindPlatformInfo all match on it.
		/// </summary>
		public string			encodeKey;

		public bool				canLoginManually;
		public bool				canLogoutManually;
		
		public bool				showInMenu;
	}

	public class GameSocial: MonoBehaviour
	{
		//-----------------------------------------------------------------------------------------
		// Fields
		//-----------------------------------------------------------------------------------------
		[NotNullField]
		public GameSocialPlatformInfo facebookInfo;
		[NotNullField]
		public GameServerCommandInfo updateSocialIdsCommand;
		[SerializeField][NotNullField]
		private GUIPopupInfo _loadingPopup;

	    /// <summary>
	    /// Total seconds C_Init waits for all platforms to initialize before it logs the ones still
	    /// pending and goes on.
	    /// </summary>
	    [SerializeField]
	    private float _maxInitTime = 10;
	    
		/// <summary>
		/// Friend ids per logged-in platform, cleared and refilled by each C_UpdateFriends pass.
		/// </summary>
		private readonly Dictionary<SocialPlatformInfo, string[]> _friends = new Dictionary<SocialPlatformInfo, string[]>();

		private string _socialAvatarUrl;
		public int avatarWidth = 256;
		public int avatarHeight = 256;
		/// <summary>
		/// Set on every request and cleared inside the upload loop, so a request that arrives
		/// during an upload causes one more pass.
		/// </summary>
		private bool _needUpdateServerProfileSocialIds;
		
		private CoroutineSingleton _updateSocialIdsCoroutine =
			new CoroutineSingleton();

		private static GameSocial _instance;

		//-----------------------------------------------------------------------------------------
		// Events
		//-----------------------------------------------------------------------------------------
		public static event Action friendsUpdated;
		public static event Action socialsInited;

		//-----------------------------------------------------------------------------------------
		// Properties
		//-----------------------------------------------------------------------------------------
		public static GameSocial instance
		{
			get { return _instance; }
		}

		public bool isInited{get; private set;}
		public bool friendsInited{get; private set;}
		public bool isUpdating{get { return _updateSocialIdsCoroutine.started; }}

		public IEnumerable<SocialBase> initedSocials
		{
			get
			{
				return SocialPlatforms.GetSocials().Where((s)=>s.isInitialized);
			}
		}

		public IEnumerable<SocialBase> loggedSocials
		{
			get
			{
				return initedSocials.Where((s)=>s.isLoggedIn);
			}
		}

		public IEnumerable<string> allFriends
		{
			get
			{
				// Concatenates the lists of all platforms; an id found on two platforms is not
				// merged.
				return _friends.SelectMany((p)=>p.Value);
			}
		}
		
		public string socialAvatarUrl{get{return _socialAvatarUrl;}}

		//-----------------------------------------------------------------------------------------
		// Messages
		//-----------------------------------------------------------------------------------------
		private void Awake()
		{
            // Initialization starts only when this object is accepted as the global instance.
            if(this.CheckGlobalInstance(ref _instance))
                this.StartCoroutine(C_Init);
		}

		public IEnumerable<string> GetSocialIds()
		{
			foreach (var social in loggedSocials)
			{
				// The cast requires every logged-in platform's info to be a
				// GameSocialPlatformInfo, or it throws InvalidCastException.
				yield return EncodeId(social.playerId, (GameSocialPlatformInfo)social.info);
			}
		}
		
		//-----------------------------------------------------------------------------------------
		// Methods
		//-----------------------------------------------------------------------------------------
		private IEnumerator C_Init()
		{
		    // The deadline is shared rather than per platform: with 10 seconds, a platform that
		    // takes 8 leaves the rest only 2 more.
		    var maxTime = Time.time + _maxInitTime;
			foreach (var social in SocialPlatforms.GetSocials())
			{
                while (!social.isInitialized && Time.time < maxTime)
					yield return 0;
			}
			// Startup continues even when some platforms failed; the failure is only logged.
			if (SocialPlatforms.GetSocials().Any(s => !s.isInitialized))
			{
			    Debug.LogError("Can't initialize platforms: " + SocialPlatforms.GetSocials().Where((s => !s.isInitialized)).PrintAll((s=>s.info.name)));
			}

			// Set before InitFriends, which returns early while isInited is false.
			isInited = true;

		    socialsInited.SafeInvoke();
			
			UpdateSocialAvatarUrl();

			InitFriends();
		}

		private void InitFriends()
		{
			// Logins during startup are not lost, because C_Init calls InitFriends once it
			// finishes.
			if (!isInited)
				return;

			this.RestartCoroutine(C_UpdateFriends);
		}
		
		private IEnumerator C_UpdateFriends()
		{
			// While false, _friends may hold only some platforms.
			friendsInited = false;
			_friends.Clear();
			
			foreach (var social in SocialPlatforms.GetSocials())
			{
				if (!social.isInitialized || !social.isLoggedIn)
					continue;

				string[] friends = null;
				
				// A null result is stored as an empty array so that the wait loop below can end.
				social.GetFriends(ids => friends = ids ?? new string[0]);

				while (friends == null)
					yield return 0;

				_friends.Add(social.info, friends);
			}
			
			friendsInited = true;
		    friendsUpdated.SafeInvoke();
		}
		
		private IEnumerator C_UpdateServerProfileSocialIds()
		{
			while (!App.isAppInited)
				yield return 0;
			
			while (_needUpdateServerProfileSocialIds)
			{
				// Waiting one frame before clearing the flag merges requests made in the same
				// frame into one upload.
				yield return 0;
				_needUpdateServerProfileSocialIds = false;
				var serverProfile = AppModules.GetInstance<ServerProfile>();
				
				// When the server profile is not logged in, this request is dropped, since the
				// flag is already cleared.
				if (serverProfile.isLoggedIn)
				{
					var command = GameServer.instance.CreateCommand(updateSocialIdsCommand);

					command.data.Set("socialIds", GetSocialIds().ToArray());

					yield return command.start();
				}
			}
		}

		private void OnEnable()
		{
			SocialBase.loggedIn += OnLoggedIn;
			SocialBase.loggedOut += OnLoggedOut;
		}

		private void OnDisable()
		{
			SocialBase.loggedIn -= OnLoggedIn;
			SocialBase.loggedOut -= OnLoggedOut;
		}

		private void OnLoggedIn(SocialPlatformInfo info)
		{
			InitFriends();
			UpdateSocialAvatarUrl();
			UpdateServerProfileSocialIds();
		}

		private void OnLoggedOut(SocialPlatformInfo info)
		{
			InitFriends();
			UpdateSocialAvatarUrl();
			UpdateServerProfileSocialIds();
		}
		
		public void UpdateServerProfileSocialIds()
		{
			_needUpdateServerProfileSocialIds = true;
			_updateSocialIdsCoroutine.Start(this, C_UpdateServerProfileSocialIds());
		}

		public void UpdateSocialAvatarUrl()
		{
			// Takes the first logged-in platform, in SocialPlatforms order, whose info has a
			// non-empty avatar format.
			var social = loggedSocials.FirstOrDefault((s) => !string.IsNullOrEmpty(((GameSocialPlatformInfo) s.info).userAvatarUrlFormat));
			
			if (social == null)
			{
				_socialAvatarUrl = null;
				return;
			}

			var format = ((GameSocialPlatformInfo)social.info).userAvatarUrlFormat;
			
			// With format "{0}_{1}x{2}", player id "abc" and the default 256 sizes, the URL is
			// "abc_256x256".
			_socialAvatarUrl = string.Format(format, social.playerId, avatarWidth, avatarHeight);
		}
		
		
		public Coroutine ShowLoadScreen()
		{
			return GUIPopups.instance.Show(_loadingPopup);
		}
		
		public Coroutine HideLoadScreen()
		{
			return GUIPopups.instance.Hide(_loadingPopup);
		}

		public string[] GetFriends(SocialPlatformInfo info)
		{
			// A platform with no entry, such as one not logged in, gives an empty array, not null.
			return _friends.GetValue(info, null) ?? new string[0];
		}

		public static string EncodeId(string id, GameSocialPlatformInfo platformInfo)
		{
			// With encodeKey "k", "123" becomes "k:123", and "k:123" is returned unchanged, so
			// encoding twice is harmless.
			var platformPrefix = platformInfo.encodeKey + ":";
			if (!id.StartsWith(platformPrefix, StringComparison.Ordinal))
				return platformPrefix + id;
			return id;
		}
		
		public static string DecodeId(string id, GameSocialPlatformInfo platformInfo)
		{
			// Ids of another platform give an empty string; "k:123" gives "123", removing the key
			// length plus one for the colon.
			if (!IsPlatformId(id, platformInfo))
				return string.Empty;
			
			return id.Remove(0, platformInfo.encodeKey.Length + 1);
		}
		
		public static bool IsPlatformId(string id, GameSocialPlatformInfo platformInfo)
		{
			var platformPrefix = platformInfo.encodeKey + ":";
			return id.StartsWith(platformPrefix, StringComparison.Ordinal);
		}

		public static GameSocialPlatformInfo FindPlatformInfo(string id)
		{
			// Returns the first database platform whose prefix the id carries, or null when none
			// does.
			return DB.GetItems<GameSocialPlatformInfo>().FirstOrDefault((p)=>IsPlatformId(id, p));
		}
	}
}
