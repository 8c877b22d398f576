/*
 * Stops game time when pause is set, else resumes it.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideActionPause : AppAction
	{
		public bool	pause;


		protected override void OnStartAction()
		{
			Time.timeScale = pause == true ? 0 : 1;
		}
	}
}
