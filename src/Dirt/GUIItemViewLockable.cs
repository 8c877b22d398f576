/*
 * Shows an item that can be locked. Using it opens the locker display while the item is locked, or
 * fires the configured release messages when it is not.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewLockable : GUIDBItemView
	{
		/// <summary>
		/// When set, only the active locker is shown instead of all lockers.
		/// </summary>
		[SerializeField]
		private bool _showOnlyActiveLocker;
		[SerializeField, MessageDelegateSettings]
		private MessageDelegate[] _releaseMessages;

        public ILockable lockable { get { return GetItem<ILockable>(); } }

		public bool locked { get { return lockable.IsLocked(); } }
		
		public bool hasLockItems { get { return lockable.lockItems.Any(); } }
		/// <summary>
		/// Read from the item on every access, not cached.
		/// </summary>
		public ItemLockData[] lockItems { get { return lockable.lockItems; } }

		
		public void G_Use()
		{
			if(locked)
			{
				ShowLockers();
			}
			else
			{
				Release();
			}
		}
        public void ShowLockers()
        {
            if (_showOnlyActiveLocker)
                GUIGame.ShowActiveLocker(lockable);
            else
                GUIGame.ShowLockers(lockable);
        }

		private void Release()
		{
			MessageDelegateUtils.Invoke(_releaseMessages);
		}



	}
}
