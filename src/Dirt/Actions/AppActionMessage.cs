/*
 * Hands the messages array to its Invoke extension when the action starts.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionMessage : AppAction
	{
		public MessageDelegate[] messages;

		protected override void OnStartAction()
		{
			messages.Invoke<MessageDelegate>();
		}
	}
}
