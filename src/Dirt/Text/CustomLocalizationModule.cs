/*
 * Base for text modules: each can list required and dynamic text keys, empty by default, and must
 * fill text in LoadText.
 */
using System.Collections.Generic;
using UnityEngine;

using Vellatix.Dirt;

namespace Vellatix.Dirt.Text
{
	public abstract class CustomLocalizationModule : MonoBehaviour
	{
		public virtual IEnumerable<string> GetDynamicKeys()
		{
			yield break;
		}

		public virtual IEnumerable<string> GetRequiredKeys()
		{
			yield break;
		}

		public abstract void LoadText(Dictionary<string, string> text);
	}
}
