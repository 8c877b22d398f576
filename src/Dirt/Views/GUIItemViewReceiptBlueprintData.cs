/*
 * Exposes a bound ReceiptBlueprintData to the view: the blueprint, required count, owned count
 * from ProfileBikeBlueprints, and whether owned meets required.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewReceiptBlueprintData: GUIItemView {

		#region Properties
		public ReceiptBlueprintData data { get { return this.GetItem<ReceiptBlueprintData>(); } }
		public BikeBlueprintInfo blueprintInfo { get { return data.blueprintInfo; } }
		public int count { get { return data.count; } }
		/// <summary>
		/// Looked up on every access, so it reflects the latest profile reload.
		/// </summary>
		public int profileCount { get { return AppModules.GetInstance<ProfileBikeBlueprints>().GetEntry(blueprintInfo).count; } }		
		public bool hasEnough { get { return profileCount >= count; } }		
		#endregion
		
	}
	
}
