/*
 * Abstract sender that GowProfileManager looks up as a module and hands its profile dictionary to.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class GowProfileChangeSender : MonoBehaviour
	{
		public abstract void SendProfile(IDictionary<string, object> profile);
	}
}
