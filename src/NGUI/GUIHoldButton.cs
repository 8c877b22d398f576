/*
 * Exposes whether the widget is held down as bindable data, notifying on each press change and
 * resetting to false on disable.
 */
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.NGUI
{
	public class GUIHoldButton : DataSource
	{
		private bool _pressed;

		public bool pressed
		{
			get
			{
				return _pressed;
			}
		}

		private void OnPress(bool isPressed)
		{
			_pressed = isPressed;
			OnDataChanged();
		}

		private void OnDisable()
		{
			ForceClear();
		}

		public void ForceClear()
		{
			_pressed = false;
			OnDataChanged();
		}
	}
}
