/*
 * Shows progress toward a lock requirement: an ItemLockData names a target item, a locker and a
 * required count, and ProfileLockers supplies the current count. OnUpdateItem caches the locker's
 * ProfileLockerViewFormat component, which title and icon depend on, so those need an item update
 * first.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewItemLockData : GUIItemView
{
	ProfileLockerViewFormat _viewFormat;

	public ItemLockData lockItem {
		get {
			return GetItem<ItemLockData>();
		}
	}

	public DBItem target {
		get {
			return lockItem.item;
		}
	}

	public ProfileLockerInfo lockerInfo {
		get {
			return lockItem.lockerInfo;
		}
	}

	public int targetCount {
		get {
			return lockItem.count;
		}
	}

	public int currentCount {
		get {
			return AppModules.GetInstance<ProfileLockers>().GetCurrentProgress(lockItem.lockerInfo, lockItem.item);
		}
	}
	
	public float currentProgress {
		get {
			// Example: 3 of 4 gives 0.75, and 5 of 4 clamps to 1. With a targetCount of 0,
			// InverseLerp returns 0, so currentProgressDone is false while done is true.
			return Mathf.Clamp01(Mathf.InverseLerp(0, targetCount, currentCount));
		}
	}
	
	public bool currentProgressDone {
		get {
			return currentProgress >= 1f;
		}
	}

	public bool done {
		get {
			// Compares the raw counts, so it does not depend on the fraction computed above.
			return currentCount >= targetCount;
		}
	}

	public string title {
		get {
			return _viewFormat.GetTitle(lockItem);
		}
	}

	public GUITextureInfo icon {
		get {
			return _viewFormat.GetIcon(lockItem);
		}
	}

	protected override void OnUpdateItem ()
	{
		_viewFormat = AppModules.GetInstance<ProfileLockers>().GetLocker(lockerInfo).GetComponent<ProfileLockerViewFormat>();
	}
}
}
