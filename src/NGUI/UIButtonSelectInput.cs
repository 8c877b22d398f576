/*
 * Clicking this object gives keyboard focus to the linked input field.
 */
using UnityEngine;

namespace Vellatix.NGUI {
	public class UIButtonSelectInput : MonoBehaviour
	{
		public UIInput input;

		private void OnClick()
		{
			input.isSelected = true;
		}
	}
}
