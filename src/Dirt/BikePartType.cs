/*
 * Database part type that can nest under a parent and must name a blueprint.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBItemMetaClass]
	public class BikePartType : DBItem
	{
		public BikePartType parentType;
		
		[NotNullField]
		public BikeBlueprintInfo blueprintInfo;
	}
}
