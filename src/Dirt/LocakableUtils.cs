/*
 * Asks the ProfileLockers module whether lock requirements are met; with no module registered both
 * IsUnlocked overloads return false, so everything reads as locked.
 */
namespace Vellatix.Dirt
{
	public static class LocakableUtils
	{
		public static bool IsUnlocked(this ILockable item)
		{
			ProfileLockers instance = AppModules.GetInstance<ProfileLockers>();
			return instance != null && instance.IsItemUnlocked(item);
		}

		public static bool IsUnlocked(ItemLockData[] lockItems)
		{
			ProfileLockers instance = AppModules.GetInstance<ProfileLockers>();
			return instance != null && instance.IsItemUnlocked(lockItems);
		}

		public static bool IsLocked(this ILockable item)
		{
			return !item.IsUnlocked();
		}
	}
}
