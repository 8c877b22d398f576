/*
 * Runs message lists set in the inspector on frame transitions. It tells a fresh show from a
 * restored one, and a back-driven hide from a stack hide.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIVIewFrameEvents : GUIViewFrame
	{
		[SerializeField]
		private MessageDelegate[] _onBack;
		[SerializeField]
		private MessageDelegate[] _onRestore;
		[SerializeField]
		private MessageDelegate[] _onShowNew;
		[SerializeField]
		private MessageDelegate[] _onShowRestored;
		[SerializeField]
		private MessageDelegate[] _onHideBack;
		[SerializeField]
		private MessageDelegate[] _onHideStack;

		/// <summary>
		/// Set by OnRestore and OnBack and read by OnShow and OnHide. Both are cleared at the end
		/// of OnHide, so the next cycle counts as new and stacked unless flagged again.
		/// </summary>
		private bool _restored;
		private bool _back;


		public override void OnBack()
		{
			_back = true;
			MessageDelegateUtils.Invoke(_onBack);
		}
		public override void OnRestore()
		{
			_restored = true;
			MessageDelegateUtils.Invoke(_onRestore);
		}
		protected override void OnShow()
		{
			if(_restored)
			{
				MessageDelegateUtils.Invoke(_onShowRestored);
			}
			else
			{
				MessageDelegateUtils.Invoke(_onShowNew);
			}
		}
		protected override void OnHide()
		{
			if(_back)
			{
				MessageDelegateUtils.Invoke(_onHideBack);
			}
			else
			{
				MessageDelegateUtils.Invoke(_onHideStack);
			}

			_restored = false;
			_back = false;
		}
	}
}
