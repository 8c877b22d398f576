/*
 * Derives a coarse connection state from the game server and the server profile, and broadcasts it
 * through a static event when it changes.
 */
using UnityEngine;
using System;
using Vellatix;

namespace Vellatix.Dirt {

public class AppStateHandler : MonoBehaviour {

	public static event Action<AppState> appStateChanged;

	AppState _state;

	void Start()
	{
		RefreshAppState();
	}

	/// <summary>
	/// The event fires only when the computed state differs from the stored one. The stored state
	/// starts at the enum's default value.
	/// </summary>
	public void RefreshAppState()
	{
		var state = GetState();
		if (_state != state) {
			_state = state;
			appStateChanged.SafeInvoke(_state);
		}
	}

	/// <summary>
	/// Connecting takes precedence, so a relogin reports ServerConnecting even while the server is
	/// connected. Ready needs both a live connection and a logged-in profile.
	/// </summary>
	public AppState GetState()
	{
		var server = GameServer.instance;
		var profile = AppModules.GetInstance<ServerProfile>();
		if (!server.isInited || server.connecting || profile.isRelogin)
			return AppState.ServerConnecting;
		if (!server.connected || !profile.isLoggedIn)
			return AppState.ServerDisconnected;
		return AppState.Ready;
	}

	/// <summary>
	/// Any server or login event triggers a recompute. Unsubscribing in OnDisable stops the static
	/// events from calling a disabled handler.
	/// </summary>
	void OnEnable()
	{
		Vellatix.Server.ServerBase.inited += RefreshAppState;
		Vellatix.Server.ServerBase.stateChanged += RefreshAppState;
		ServerProfile.loggedIn += RefreshAppState;
		ServerProfile.loginFailed += RefreshAppState;
		ServerProfile.loggedOut += RefreshAppState;
	}

	void OnDisable()
	{
		Vellatix.Server.ServerBase.inited -= RefreshAppState;
		Vellatix.Server.ServerBase.stateChanged -= RefreshAppState;
		ServerProfile.loggedIn -= RefreshAppState;
		ServerProfile.loginFailed -= RefreshAppState;
		ServerProfile.loggedOut -= RefreshAppState;
	}

}

}
