/*
 * Exposes an IEnableable item and whether it is enabled, read from the item on each access.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewEnableable : GUIItemView
{
	public IEnableable enableable {
		get {
			return GetItem<IEnableable>();
		}
	}

	public bool itemEnabled {
		get {
			return enableable.enabled;
		}
	}
}
}
