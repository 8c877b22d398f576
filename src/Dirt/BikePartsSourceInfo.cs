/*
 * Database item holding a name prefix and a texture prefix as strings.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	[DBComponent("ImportSource", typeof(Transform))]
	[DBTextAsset("ImportSettings")]
	public class BikePartsSourceInfo : DBItem
	{
		public string prefix;
		public string texturePrefix;
	}
}
