/*
 * Serializable per-level data for a bike part: its level, required blueprints, price, and float
 * stat and perk upgrade progress values.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {

	[Serializable]
	public class BikePartReceiptLevelData {

		#region Fields
		[DBItemMetaField]
		public int level;
		[DBItemMetaField, NotNullField]
		public ReceiptBlueprintData[] blueprints;
		[DBItemMetaField, NotNullField]
		public PaymentData price;
		[DBItemMetaField]
		public float statUpgradeProgress;
		[DBItemMetaField]
		public float perkUpgradeProgress;		
		#endregion
		
	}

}
