/*
 * Database entry holding a list of key codes for an input, plus an anyKey flag.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Key")]
	public class KeyboardInputKeyInfo : DBItem 
	{
		public bool anyKey;
		public KeyCode[] keys;
	}
}
