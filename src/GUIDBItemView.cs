/*
 * An item view whose item is a DBItem, written to and read back from the "dbItem" key when the
 * view's data is saved or loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Vellatix.Json;

namespace Vellatix
{
	public class GUIDBItemView : GUIItemView
	{
		public DBItem dbItem
		{
			get
			{
				return GetItem<DBItem>();
			}
		}

		public override void OnLoadData(Hash hash)
		{
			item = hash.GetDBItem<DBItem>("dbItem");
		}

		public override void OnSaveData(Hash hash)
		{
			hash.Set("dbItem", dbItem);
		}
	}
}
