/*
 * Binds a KeyboardInputKeyInfo from a data source into the sibling GUIButtonKeyboardInputKeyInfo.
 * Init fails unless that component is found and the property initializes. Each receiver update
 * copies the current value onto the button, and the property's target is the only data source
 * reported for watching.
 */
using System.Collections.Generic;
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(GUIButtonKeyboardInputKeyInfo))]
	public class GUIButtonInputKeySettings : DataReceiver
	{
		[PropertyDelegateSettings(typeof(IDataSource), typeof(KeyboardInputKeyInfo))]
		public PropertyDelegate keyCodeProperety;

		private GUIButtonKeyboardInputKeyInfo _input;

		protected override bool Init()
		{
			_input = GetComponent<GUIButtonKeyboardInputKeyInfo>();
			return _input != null && keyCodeProperety.Initialize<KeyboardInputKeyInfo>();
		}

		protected override void OnUpdateReceiver()
		{
			_input.keyInfo = keyCodeProperety.Get<KeyboardInputKeyInfo>();
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return keyCodeProperety.GetTarget();
		}
	}
}
