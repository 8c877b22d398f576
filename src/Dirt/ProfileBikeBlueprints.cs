using System.Collections.Generic;
using System.Linq;
using Vellatix;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileBikeBlueprints: MonoBehaviour, IProfileLoader {

		#region Properties
		private Dictionary<BikeBlueprintInfo, BikeBlueprintEntry> _blueprints = new Dictionary<BikeBlueprintInfo, BikeBlueprintEntry>();
		#endregion

		#region Messages
		void Awake() {
			foreach (BikeBlueprintInfo item in DB.GetItems<BikeBlueprintInfo>()) {
				_blueprints.Add(item, new BikeBlueprintEntry(item));
			}
		}
		#endregion

		#region Data
		public BikeBlueprintEntry GetEntry(BikeBlueprintInfo item) {
			return _blueprints.GetValue(item) as BikeBlueprintEntry;
		}
		#endregion

		#region Protocol
		void IProfileLoader.Reload(bool reset, ServerProfileData data) {
			_blueprints.ForEach(p => p.Value.Reload(data));
		}
		#endregion

		#region Checks
		public bool HasEnoughBlueprints(BikePartUpgradeData upgradeData) {
			// Returns true when the upgrade needs no blueprints.
			return upgradeData.blueprints.All(b => GetEntry(b.blueprintInfo).count >= b.count);
		}
		
		public float GetBlueprintsProgress(BikePartUpgradeData upgradeData) {
			int count = 0;
			int required = 0;
			foreach (ReceiptBlueprintData b in upgradeData.blueprints) {
				// Each blueprint's count is capped at its requirement, so a surplus of one cannot
				// cover another. Owning 5 of 3 and 1 of 3 gives 4 out of 6, a progress of about
				// 0.67.
				count += Mathf.Min(GetEntry(b.blueprintInfo).count, b.count);
				required += b.count;
			}
			// Unity's InverseLerp returns 0 when required is 0, so an upgrade needing no
			// blueprints reports 0 rather than dividing by zero.
			return Mathf.InverseLerp(0f, required, count);
		}
		#endregion

	}
	
}
