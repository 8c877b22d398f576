/*
 * Reports a press this frame only when keyInfo is set and either any key went down (for anyKey) or
 * one of its listed keys went down.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonKeyboardInputKeyInfo : GUIButtonInputKeyBase
	{
		public KeyboardInputKeyInfo keyInfo;

		protected override bool CheckInput()
		{
			if (keyInfo == null)
				return false;

			if (keyInfo.anyKey)
				return Input.anyKeyDown;

			for (var i = 0; i < keyInfo.keys.Length; i++)
			{
				var key = keyInfo.keys[i];
				if (Input.GetKeyDown(key))
					return true;
			}
			return false;
		}
	}
}
