/*
 * Database entry for one action prefab, carrying its start priority and its initial enabled state.
 */
using Vellatix;

namespace Vellatix.Dirt {
[DBPrefab(typeof(AppActionRoot))]
public class AppActionInfo : DBItem {
	public int priority;
	public bool enabled = true;
}

}
