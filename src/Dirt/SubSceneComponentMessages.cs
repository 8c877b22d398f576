/*
 * Invokes one set of message delegates when its SubScene becomes active and the other set when it
 * becomes inactive.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class SubSceneComponentMessages : SubSceneComponent
	{
		public MessageDelegate[] enableMessages;
		public MessageDelegate[] disableMessages;

		protected override void SetActive(bool active)
		{
			if (active) 
			{
				MessageDelegateUtils.Invoke(enableMessages);
			}
			else
			{
				MessageDelegateUtils.Invoke(disableMessages);
			}
		}
	}
}
