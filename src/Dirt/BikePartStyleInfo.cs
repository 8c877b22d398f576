/*
 * Database item for a part style, with nothing beyond the base item.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class BikePartStyleInfo : DBItem
	{
	}
}
