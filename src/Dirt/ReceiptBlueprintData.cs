/*
 * Serializable requirement naming a blueprint item and the count of it needed.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	
	[Serializable]
	public class ReceiptBlueprintData {

		#region Fields
		[DBItemMetaField, NotNullField]
		public BikeBlueprintInfo blueprintInfo;
		[DBItemMetaField]
		public int count;
		#endregion
		
	}
	
}
