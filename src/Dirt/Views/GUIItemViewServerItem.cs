/*
 * Item view that listens to ServerItems only while enabled and raises its own itemRemoved when the
 * removed item is exactly the one it displays.
 */
using System;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewServerItem : GUIItemView {
		public event Action itemRemoved;

		public ServerItem serverItem {
			get { return GetItem<ServerItem>(); }
		}

		public string id {
			get { return serverItem.id; }
		}

		public bool exists {
			get { return serverItem.exists; }
		}

		#region Mono

		// -------------------- ON_ENABLE --------------------
		void OnEnable() {
			ServerItems.itemRemoved += OnItemRemoved;
		}

		// -------------------- ON_DISABLE --------------------
		void OnDisable() {
			ServerItems.itemRemoved -= OnItemRemoved;
		}

		#endregion

		#region ServerItems

		// -------------------- ON_ITEM_REMOVED --------------------
		void OnItemRemoved(ServerItem serverItem) {
			// Compares references, so a different instance with the same id does not count.
			if (this.serverItem == serverItem) {
				CommonUtils.SafeInvoke(itemRemoved);
			}
		}

		#endregion
	}
}
