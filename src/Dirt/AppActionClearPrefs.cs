/*
 * Clears the app's settings through App, but only when the server profile says prefs need
 * clearing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppActionClearPrefs : AppAction
	{
		protected override void OnStartAction()
		{
			ServerProfile instance = AppModules.GetInstance<ServerProfile>();
			if (instance.needClearPrefs)
			{
				AppModules.GetInstance<App>().ClearSettings();
			}
		}
	}
}
