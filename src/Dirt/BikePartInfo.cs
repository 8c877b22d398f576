/*
 * Database item for a bike part, naming its part type and available styles.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class BikePartInfo : DBItem
	{
		[NotNullField]
		public BikePartType partType;
		
		[NotNullField]
		public BikePartStyleInfo[] styles;
	}
}
