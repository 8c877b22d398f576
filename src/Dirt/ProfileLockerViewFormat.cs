/*
 * Builds the lock display for the locker database item on this object. The title is its "Lock"
 * text filled with the locked item's title and the count. The icon is loaded from either the
 * locked item or the locker.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileLockerViewFormat : MonoBehaviour 
	{
		#region Parameters

		public bool hasTitle;
		public bool hasIcon;
		public bool iconFromItem;
		public string iconKey = "Icon";

		#endregion

		#region Implementation

		public ProfileLockerInfo info { get; private set; }

		void Awake ()
		{
			info = this.GetDBItem<ProfileLockerInfo>();
		}

		#endregion

		#region Methods

		public string GetTitle(ItemLockData lockData)
		{
			return hasTitle
				? info.GetText( "Lock", lockData.item.GetTitle(), lockData.count )
				: string.Empty;
		}

		public GUITextureInfo GetIcon(ItemLockData lockData)
		{
			// iconKey selects which texture is loaded from the chosen item, "Icon" by default.
			return (iconFromItem ? lockData.item : info).Load<GUITextureInfo>( iconKey );
		}

		#endregion
	}
}
