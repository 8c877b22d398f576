/*
 * View showing how much of one configured currency a rewardable source grants, summed across
 * matching entries, and able to play that currency's effect at its own position.
 */
using Vellatix.Dirt.FX;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
public class GUIItemViewRewardCurrencyCount : GUIDBItemView {
	
	[SerializeField]
	ScoreCounterInfo _scoreInfo;
	
	public ICurrencyRewardableSource rewardable { get { return GetItem<ICurrencyRewardableSource>(); } }
	public ScoreCounterInfo scoreInfo { get { return _scoreInfo; } }
	/// <summary>
	/// Returns only the first matching entry, while count sums them all: with entries of 10 and 5
	/// for the same resource this gives the 10 entry and count gives 15.
	/// </summary>
	public CurrencyRewardData rewardData { get { return rewardable.rewardCurrencies.FirstOrDefault(r => r.gameResource == _scoreInfo); } }
	public int count { get { return rewardable.rewardCurrencies.Where(r => r.gameResource == _scoreInfo).Sum(r => r.count); } }
	public bool hasCurrency { get { return rewardable.rewardCurrencies.Any(r => r.gameResource == _scoreInfo); } }

	public void ShowFX() {
		AppModules.GetInstance<FXManager>().CreateCurrencyEffect(_scoreInfo, transform);
	}
}
}
