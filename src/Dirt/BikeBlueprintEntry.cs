/*
 * Holds how many of one blueprint the player owns, read from server profile data under a key that
 * GetItemKey builds for that blueprint.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikeBlueprintEntry: DBItemEntry<BikeBlueprintInfo> {
		
		#region Fields
		public int count;
		#endregion
		
		#region Constructors
		public BikeBlueprintEntry(BikeBlueprintInfo info): base(info) { }
		#endregion
		
		#region Data
		public void Reload(ServerProfileData data) {
			count = data.GetInt32(GetItemKey("count"));
		}
		#endregion
		
	}
	
}
