/*
 * Invokes messages time seconds after the view shows or Start is called. Calling Start again
 * restarts the wait. The messages are skipped if the view is no longer shown when the wait ends.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewTimerEvent : GUIView
	{
		public MessageDelegate[] messages;
		public float time;

		protected override void OnShow()
		{
			Start();
		}

		public void Start()
		{
			this.RestartCoroutine(C_Wait);
		}

		public void Stop()
		{
			this.StopCoroutine(C_Wait);
		}

		private IEnumerator C_Wait()
		{
			yield return new WaitForSeconds(time);
			if (showed)
			{
				messages.Invoke();
			}
		}
	}
}
