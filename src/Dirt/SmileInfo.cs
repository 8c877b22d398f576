/*
 * Smile database item holding a KeyCode and a keyboard key info marked NotNullField.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBTextureInfo]
	public class SmileInfo : DBItem
	{
		public KeyCode              keyCode;
		[NotNullField]
		public KeyboardInputKeyInfo keyboardKey;
	}
}
