/*
 * Exposes the notice state of an IGameNoticeable item. Whether it has notice info, whether it has
 * notices, and how many are each delegated to the item on every read.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewGameNoticeable : GUIItemView
{
	public IGameNoticeable noticieable {
		get {
			return GetItem<IGameNoticeable>();
		}
	}

	public bool hasNoticeInfo {
		get {
			return noticieable.noticeInfo != null;
		}
	}

	public bool hasNotices {
		get {
			return noticieable.HasNotices();
		}
	}

	public int noticesCount {
		get {
			return noticieable.GetNoticesCount();
		}
	}
}
}
