/*
 * Tracks a list item's position and the list's element count, refreshing both whenever the sibling
 * GUIListItem raises reposition. Subclasses then derive extra values before the view is notified.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	[RequireComponent(typeof(GUIListItem))]
	public class GUIItemViewListItemIndex : GUIItemView
	{
		private int _elementsCount;
		private int _index;
		private GUIListItem _listItem;

		public GUIListItem listItem { get { return _listItem; }}
		public int index { get { return _index; }}
		/// <summary>
		/// One-based form of index, so index 0 gives 1.
		/// </summary>
		public int mathIndex { get { return _index + 1; }}
		
		public bool isFirstElement { get { return _index == 0; }}
		public bool isLastElement { get { return _index == _elementsCount-1; }}

        private void Awake()
        {
            // Cached in Awake so OnEnable, which runs after it, can subscribe to reposition.
            _listItem = GetComponent<GUIListItem>();
        }

        void OnEnable()
		{
			_listItem.reposition += RefreshIndex;
		}

		void OnDisable()
		{
			_listItem.reposition -= RefreshIndex;
		}

		protected void RefreshIndex()
		{
			_index = listItem.index;
			_elementsCount = listItem.list.elementCount;
			// The subclass hook runs before OnBehaviourUpdated, so listeners see derived values
			// already set.
			OnRefreshIndex();
			OnBehaviourUpdated();
		}

		protected virtual void OnRefreshIndex()
		{

		}
		
    }
}
