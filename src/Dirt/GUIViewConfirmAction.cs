/*
 * Holds an action and an optional message passed as parameters. Confirm runs the action and then
 * the static confirmed event; Reject only raises the rejected event.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewConfirmAction : GUIView
	{
		public static event Action actionConfirmed;
		public static event Action actionRejected;

		private Action _action;
		private string _message;

		public string message { get { return _message; }}
		public bool hasMessage { get { return !string.IsNullOrEmpty(_message); }}

		public override void OnParams(params object[] args)
		{
			// Missing parameters leave the action or message null, and hasMessage is false for
			// null or empty text.
			_action = (Action)args.ElementAtOrDefault(0);
			_message = (string)args.ElementAtOrDefault(1);
		}
		public void Confirm()
		{
			_action.SafeInvoke();
			actionConfirmed.SafeInvoke();
		}
		public void Reject()
		{
			actionRejected.SafeInvoke();
		}


	}
}
