/*
 * Places a reward effect at the screen point registered for the rewarded currency. The first show
 * argument is the reward data; on show it moves to the matching shown point, or logs a warning if
 * none exists.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
	public class GUIViewGameResourceRewardEffect : GUIView {
		public CurrencyRewardData rewardData { get; private set; }

		public override void OnParams(object[] args) {
			// Expects args[0] to be CurrencyRewardData; another type makes the cast throw.
			this.rewardData = (CurrencyRewardData)args[0];
		}

		protected override void OnShow() {
			var currency = this.rewardData.gameResource;
			var point = GUIViewGameResourcePoint.GetPoint(currency);

			if (point == null) {
				Debug.LogWarning("No target view");
				return;
			}

			// Copies the point's position but keeps this object's z.
			transform.position = point.point.position.Z(transform.position.z);
		}
	}
}
