/*
 * Applies the shadow setting to every Light that FindObjectsOfType returns, using enabledMode when
 * on and None when off. It reapplies on scene show and track creation so lights created then get
 * the current mode.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ShadowSetting : AppSetting
	{
		#region Fields

		public LightShadows enabledMode = LightShadows.Soft;

		#endregion

		#region Infrastructure

		protected override void OnUpdateSetting()
		{
			UpdateShadows();
		}

		protected override void OnEnable()
		{
			// Keeps the settingChanged subscription from AppSetting alongside the extra events.
			base.OnEnable();
			Scenes.SceneShow += UpdateShadows;
			Ride.trackCreated += UpdateShadows;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			Scenes.SceneShow -= UpdateShadows;
			Ride.trackCreated -= UpdateShadows;
		}

		#endregion

		void UpdateShadows()
		{
			Light[] lights = FindObjectsOfType< Light >();
			LightShadows mode = info.boolean ? enabledMode : LightShadows.None;

			foreach (Light light in lights)
			{
				light.shadows = mode;
			}
		}
	}
}
