/*
 * Formats a key from its string properties in the same way as GUIButtonInstance, then clicks up to
 * limit registered buttons with that key.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonInstanceInvoke : MonoBehaviour
	{
		[PropertyDelegateSettings(typeof(string))]
		public PropertyDelegate[] keyProperties;

		public string keyFormat = "{0}";
		public int limit = 1;

		public void UseClick()
		{
			var key = string.Format(keyFormat,
				keyProperties.SelectArray(i => i.Get<string>()));
			GUIButtonInstance.InvokeButtons(key, limit);
		}
	}
}
