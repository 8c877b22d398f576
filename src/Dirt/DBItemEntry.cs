/*
 * Item entry whose key is the name of its database item.
 */
namespace Vellatix.Dirt
{
	public class DBItemEntry<T> : ItemEntry<T> where  T : DBItem
	{
		public DBItemEntry(T info)
			: base(info)
		{
		}
		protected override string itemKey
		{
			get
			{
				T item = info;
				return item.name;
			}
		}
	}
}
