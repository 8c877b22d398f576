/*
 * Item view for a game currency whose action opens that currency's purchase shop.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
	public class GUIItemViewGameResourceInfo : GUIItemViewGameCounterInfo {
		public void ShowPurchases() {
			GUIGame.ShowPurchases(GetItem<GameCurrencyInfo>());
		}
	}
}
