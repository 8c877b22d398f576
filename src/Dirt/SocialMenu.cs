/*
 * Runs one social platform's menu actions: login, logout, like, and opening the achievement,
 * leaderboard and friend screens on sibling components. The static InvokeMenuElement maps a menu
 * entry to a message delegate on that platform's SocialMenu, then raises invokeSocialMenuElement.
 * Login, Logout and Like run as coroutines inside the shared load screen; OnLogin, OnLoginFailed
 * and OnLogout set the flags those coroutines poll, and OnApplicationPause sets the flag Like
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Social;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SocialMenu : SocialComponent
	{
		public static event Action<SocialMenuElementInfo> invokeSocialMenuElement;

		/// <summary>
		/// Built on the first use of each entry, so later calls reuse the same delegate and its
		/// target component.
		/// </summary>
		private static Dictionary<SocialMenuElementInfo, MessageDelegate> _menuMethods =
			new Dictionary<SocialMenuElementInfo, MessageDelegate>();

		[SerializeField] private string _applicationLikeUrl;
		[SerializeField] private string _webLikeUrl;


		private bool _loginFailed;
		private bool _loginCompleted;
		private bool _logoutCompleted;
		private bool _leftApp;

		private void OnApplicationPause()
		{
			_leftApp = true;
		}

		public static void InvokeMenuElement(SocialMenuElementInfo menuElement)
		{
			MessageDelegate md;
			if (!_menuMethods.TryGetValue(menuElement, out md))
			{
				var socialMenu = SocialPlatforms.GetSocialComponent<SocialMenu>(menuElement.platform);
				md = MessageDelegate.Create(socialMenu, menuElement.functionCode);
				md.Initialize(true);
				_menuMethods.Add(menuElement, md);
			}
			if (md.canInvoke)
			{
				md.Invoke();
			}
			// The event is raised whether or not the delegate could be invoked.
			CommonUtils.SafeInvoke(invokeSocialMenuElement, menuElement);
		}

		public void Login()
		{
			MonoBehaviourUtils.RestartCoroutine(this, C_Login);
		}

		IEnumerator C_Login()
		{
			yield return GameSocial.instance.ShowLoadScreen();
			_loginFailed = false;
			_loginCompleted = false;
			social.Login();
			// Waits until OnLogin or OnLoginFailed sets its flag, then for GameSocial to finish
			// updating before hiding the load screen.
			while (!_loginFailed && !_loginCompleted)
			{
				yield return 0;
			}
			while (GameSocial.instance.isUpdating)
			{
				yield return 0;
			}
			yield return GameSocial.instance.HideLoadScreen();
		}

		public override void OnLogin()
		{
			_loginCompleted = true;
			base.OnLogin();
		}

		public override void OnLoginFailed()
		{
			_loginFailed = true;
			base.OnLoginFailed();
		}

		public override void OnLogout()
		{
			_logoutCompleted = true;
			base.OnLogout();
		}

		public void Logout()
		{
			MonoBehaviourUtils.RestartCoroutine(this, C_Logout);
		}

		IEnumerator C_Logout()
		{
			yield return GameSocial.instance.ShowLoadScreen();
			_logoutCompleted = false;
			social.Logout();
			while (!_logoutCompleted)
			{
				yield return 0;
			}
			while (GameSocial.instance.isUpdating)
			{
				yield return 0;
			}
			yield return GameSocial.instance.HideLoadScreen();
		}

		public void Like()
		{
			MonoBehaviourUtils.RestartCoroutine(this, C_Like);
		}

		IEnumerator C_Like()
		{
			yield return GameSocial.instance.ShowLoadScreen();
			_leftApp = false;
			if (!string.IsNullOrEmpty(_applicationLikeUrl))
			{
				Application.OpenURL(_applicationLikeUrl);
				// Gives the app link a second to take over; if OnApplicationPause did not fire
				// meanwhile, the web link is opened instead.
				yield return new WaitForSeconds(1.0f);
			}
			if (!_leftApp)
			{
				Application.OpenURL(_webLikeUrl);
			}
			_leftApp = false;
			yield return GameSocial.instance.HideLoadScreen();
		}

		public void ShowAchievements()
		{
			GetComponent<SocialAchievementable>().ShowAchievements();
		}

		public void ShowLeaderboards()
		{
			GetComponent<SocialScorable>().ShowLeaderboards();
		}

		public void ShowQuests()
		{
			Debug.Log("Show quests");
		}

		public void InviteFriends()
		{
			GetComponent<SocialFirends>().InviteFriends();
		}
	}
}
