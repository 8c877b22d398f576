/*
 * Exposes an ICompletable item and its completion state. The entry is fetched once in
 * OnUpdateItem, so entry and completed reflect the entry captured at the last item update and need
 * that update to have run.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewCompletable : GUIDBItemView
{
	ICompletableEntry _entry;

	public ICompletable info {
		get {
			return GetItem<ICompletable>();
		}
	}

	public ICompletableEntry entry {
		get {
			return _entry;
		}
	}

	public bool completed {
		get {
			return entry.completed;
		}
	}

	protected override void OnUpdateItem ()
	{
		_entry = info.GetEntry();
	}
}
}
