/*
 * Lets a list item ask its owning list to recompute element positions on demand, for example from
 * a UI event after a layout change. The GUIListItem is looked up on the first call and cached.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    /// <summary>
    /// Provides async reposition event for list items preventing artifacts.
    /// For example, such artifacts may be seen when changing layout of list elements and then updating list.
    /// </summary>
    [RequireComponent(typeof(GUIListItem))]
	public class GUIListItemRepositionEvent: MonoBehaviour {
        private GUIListItem _listItem;


        /// <summary>
        /// Immediately sends element list content reposition event.
        /// </summary>
        public void SendEvent() {
            // The component is fetched on the first call and then reused. RequireComponent keeps
            // it present on the object.
            if(this._listItem == null) {
                this._listItem = this.GetComponent<GUIListItem>();
            }

            this._listItem.list.UpdateElementsPosition();
        }
	}
}
