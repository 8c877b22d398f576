/*
 * Runs the inspector-set message lists when the view is shown and when it is hidden.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewEvents : GUIView
	{
		[SerializeField, MessageDelegateSettings]
		private MessageDelegate[] _onShow;
		[SerializeField, MessageDelegateSettings]
		private MessageDelegate[] _onHide;


		protected override void OnShow()
		{
			MessageDelegateUtils.Invoke(_onShow);
		}
		protected override void OnHide()
		{
			MessageDelegateUtils.Invoke(_onHide);
		}
	}
}
