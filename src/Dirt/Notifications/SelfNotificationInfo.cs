/*
 * Database record giving a self notification its Title, SubTitle, prefab and enabling setting.
 */
namespace Vellatix.Dirt.Notifications
{
	[DBText("Title", new string[]
	{

	}), DBText("SubTitle", new string[]
	{

	}), DBPrefab(typeof(SelfNotification))]
	public class SelfNotificationInfo : DBItem
	{
		[NotNullField]
		public SettingInfo settingInfo;
	}
}
