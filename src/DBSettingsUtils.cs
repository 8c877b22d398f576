/*
 * Extension methods that forward a DBItem's settings operations to the registry. A forced save
 * writes to the item's store, or else to the DB default store, which throws when DB has none.
 */
using UnityEngine;

namespace Vellatix
{
	public static class DBSettingsUtils
	{
		public static void ReloadSettings(this DBItem item)
		{
			Vellatix.Private.Registry.Reset(item);
		}
		
		public static void UpdateSettings(this DBItem item)
		{
			item.UpdateSettings(false);
		}
		
		public static void UpdateSettings(this DBItem item, bool forseSave)
		{
			Vellatix.Private.Registry.Update(item);
			
			if(forseSave)
			{
				item.ForseSaveSettings();
			}
		}
		
		public static void ForseSaveSettings(this DBItem item)
		{
			Vellatix.Private.Registry.Save(item.store ?? DB.defaultStore);
		}

		public static void ClearSettings(this DBItem item)
		{
			Vellatix.Private.Registry.Clear(item);
		}
	}
}
