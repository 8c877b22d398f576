/*
 * Base component for one social platform. Awake reads the SocialPlatformInfo from the same
 * GameObject and collects its SocialComponents; Start then calls the Initialize override.
 * Subclasses report login changes through OnLoggedIn, OnLoginFailed and OnLoggedOut, which notify
 * each collected component first and then raise the matching static event. SaveData and LoadData
 * pass info.settings through the OnSaveData and OnLoadData overrides.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

#endregion

namespace Vellatix.Social
{
	public abstract class SocialBase : MonoBehaviour
	{
		#region Static members

		public static event Action<SocialPlatformInfo> loggedIn;
		public static event Action<SocialPlatformInfo> loggedOut;
		public static event Action<SocialPlatformInfo> loginFailed;
		public static event Action<SocialPlatformInfo> initialized;

		#endregion

		#region Instance members

		/// <summary>
		/// Collected once in Awake, so components added later are never notified.
		/// </summary>
		private SocialComponent[] _components;

		public SocialPlatformInfo info { get; private set; }
		public bool isInitialized { get; private set; }
		/// <summary>
		/// Must be overridden: CheckLogin, and through it GetFriends, reads this.
		/// </summary>
		public virtual bool isLoggedIn { get { throw new NotImplementedException(); } }

		public virtual string playerName { get { throw new NotImplementedException(); } }
		public virtual string playerId { get { throw new NotImplementedException(); } }

		private void Awake()
		{
			info = DBUtils.GetDBItem<SocialPlatformInfo>(gameObject);
			_components = GetComponents<SocialComponent>();
		}

		private void Start()
		{
			Initialize();
		}

		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Raises initialized only on the first call.
		/// </summary>
		protected virtual void OnInitialized()
		{
			if (!isInitialized)
			{
				isInitialized = true;
				CommonUtils.SafeInvoke(initialized, info);
			}
		}

		protected void SaveData()
		{
			var settings = info.settings;
			// The override fills the settings first, and then UpdateSettings is called with info.
			OnSaveData(settings);
			DBSettingsUtils.UpdateSettings(info);
		}

		protected virtual void OnSaveData(Hash settings)
		{
		}

		protected void LoadData()
		{
			var settings = info.settings;
			OnLoadData(settings);
		}

		protected virtual void OnLoadData(Hash settings)
		{
		}

		protected void CheckLogin()
		{
			if (!isLoggedIn)
			{
				// Callers such as GetFriends stop here, before doing any work.
				throw new UnityException("User is not logged in");
			}
		}

		protected virtual void OnLoggedIn()
		{
			// Components hear about the login before subscribers of the static loggedIn event.
			_components.ForEach((c) => { c.OnLogin(); });
			CommonUtils.SafeInvoke(loggedIn, info);
		}

		protected virtual void OnLoginFailed()
		{
			_components.ForEach((c) => { c.OnLoginFailed(); });
			CommonUtils.SafeInvoke(loginFailed, info);
		}

		protected virtual void OnLoggedOut()
		{
			_components.ForEach((c) => { c.OnLogout(); });
			CommonUtils.SafeInvoke(loggedOut, info);
		}

		public virtual void Login()
		{
			throw new NotImplementedException();
		}

		public virtual void Logout()
		{
			throw new NotImplementedException();
		}

		public virtual void GetAvatar(Action<Texture2D> completed)
		{
			throw new NotImplementedException();
		}

		public virtual void GetAvatar(string socialId, Action<Texture2D> completed)
		{
			throw new NotImplementedException();
		}

		public virtual void GetFriends(Action<string[]> completed)
		{
			CheckLogin();
			// Calls back synchronously with an empty array when the player is logged in.
			completed(new string[0]);
		}

		public virtual IDictionary<string, object> GetFriendData(string id)
		{
			// The default data holds only the id key.
			var data = new Hash();
			data.Set("id", id);
			return data;
		}
		#endregion
	}
}
