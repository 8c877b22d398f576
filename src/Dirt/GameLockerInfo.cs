/*
 * Database item holding lock requirements, exposed through ILockable.
 */
namespace Vellatix.Dirt
{
	public class GameLockerInfo : DBItem, ILockable
	{
		ItemLockData[] ILockable.lockItems
		{
			get
			{
				return this.lockItems;
			}
		}

		[NotNullField, DBItemMetaField]
		public ItemLockData[] lockItems;
	}
}
