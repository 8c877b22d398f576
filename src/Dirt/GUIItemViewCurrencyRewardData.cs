/*
 * Exposes the count and counter of a CurrencyRewardData item, reading the bound item on each
 * access.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewCurrencyRewardData : GUIItemView
{
	public int count {
		get {
			return GetItem<CurrencyRewardData>().count;
		}
	}

	public GameCounterInfo gameResourceInfo {
		get {
			return GetItem<CurrencyRewardData>().gameResource;
		}
	}
}
}
