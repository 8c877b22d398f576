/*
 * Database item linking a part type to a default part and style.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class DefaultBikePartInfo : DBItem
	{
		public BikePartType partType;
		public BikePartInfo partInfo;
		public BikePartStyleInfo styleInfo;
	}
}
