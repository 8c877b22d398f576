/*
 * Writes valueItem into the setting behind settingInfo when the action starts.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionSetSettingsItem : AppAction
	{
		public AppSettingInfo settingInfo;

		public DBItem valueItem;

		protected override void OnStartAction()
		{
			settingInfo.item = valueItem;
		}
	}
}
