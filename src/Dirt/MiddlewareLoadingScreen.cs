/*
 * Shows a loading popup before server commands whose options set loadingScreen, and hides it after
 * them. _loadingScreenCount counts the commands in flight, so overlapping commands share one
 * popup. The popup is shown only when the count was zero and hidden only when the count drops back
 * to zero. The _immediateShow and _immediateHide flags let the callback fire without waiting for
 * the popup's show or hide coroutine.
 */
using System.Collections;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class MiddlewareLoadingScreen : ServerMiddleware
	{
		[SerializeField]
		private GUIPopupInfo _loadingPopup;

		[SerializeField]
		private bool _immediateShow;

		[SerializeField]
		private bool _immediateHide;

		private int _loadingScreenCount;

		public override void PreProcess(ServerCommand command, System.Action<bool> callback)
		{
			if (!command.options.GetBool("loadingScreen", false))
			{
				callback.Invoke(true);
			}
			else
			{
				StartCoroutine(C_ShowLoadingScreen(callback));
			}
		}

		public override void PostProcess(ServerCommand command, System.Action<bool> callback)
		{
			if (!command.options.GetBool("loadingScreen", false))
			{
				callback.Invoke(true);
			}
			else
			{
				StartCoroutine(C_HideLoadingSreen(callback));
			}
		}

		private IEnumerator C_ShowLoadingScreen(System.Action<bool> callback)
		{
			if (_loadingScreenCount <= 0)
			{
				Coroutine coroutine = GUIPopups.instance.Show(_loadingPopup);
				if (!_immediateShow)
				{
					yield return coroutine;
				}
			}
			_loadingScreenCount++;
			callback.Invoke(true);
		}

		private IEnumerator C_HideLoadingSreen(System.Action<bool> callback)
		{
			_loadingScreenCount--;
			if (_loadingScreenCount <= 0)
			{
				Coroutine coroutine = GUIPopups.instance.Hide(_loadingPopup);
				if (!_immediateHide)
				{
					yield return coroutine;
				}
			}
			callback.Invoke(true);
		}
	}
}
