/*
 * Shows the online user count. Updates on the server activity module start while enabled and stop
 * when disabled, and the view refreshes on each activityChanged event.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIViewGameServerActivity : GUIView
	{
		public GameServerActivity module { get { return AppModules.GetInstance<GameServerActivity>(); }}
		public int onlineUsersCount { get { return module.onlineUsersCount; } }


		void OnEnable()
		{
			module.StartUpdateOnlineUsers();
			GameServerActivity.activityChanged += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			module.StopUpdaeOnlineUsers();
			GameServerActivity.activityChanged -= OnBehaviourUpdated;
		}
	}
}
