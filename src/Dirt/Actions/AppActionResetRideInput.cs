/*
 * Sets the given setting back to the default ride input of the running build's input mode.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionResetRideInput : AppAction
	{
		public AppSettingInfo settingInfo;

		protected override void OnStartAction()
		{
			BuildInfo buildInfo = App.instance.buildInfo;
			settingInfo.item = buildInfo.inputMode.defaultRideInput;
		}
	}
}
