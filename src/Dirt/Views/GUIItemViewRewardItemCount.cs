/*
 * View reporting how much of one configured database item a rewardable source grants; rewardData
 * is the first matching entry, while count adds every matching count, e.g. entries of 2 and 3 give
 * 5.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Views {
public class GUIItemViewRewardItemCount : GUIDBItemView {
	
	[SerializeField]
	DBItem _targetItem;
	
	public IRewardableSource rewardable { get { return GetItem<IRewardableSource>(); } }
	public DBItem targetItem { get { return _targetItem; } }
	public CustomRewardData rewardData { get { return rewardable.rewardItems.FirstOrDefault(r => r.item == _targetItem); } }
	public int count { get { return rewardable.rewardItems.Where(r => r.item == _targetItem).Sum(r => r.count); } }
	public bool hasCurrency { get { return rewardable.rewardItems.Any(r => r.item == _targetItem); } }
	
}
}
