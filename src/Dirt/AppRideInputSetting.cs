/*
 * Keeps the ride input setting on a mode that the current platform's build allows. It resets to a
 * default whenever the stored mode is null or missing from the platform's list.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppRideInputSetting : AppSetting
	{
		#region Fields

		BuildInfo _buildInfo;
		RideInputModeInfo _defaultMode;

		#endregion

		#region Infrastructure

		protected override void Init()
		{
			// Called from Awake, so _buildInfo is set before the first update from Start.
			_buildInfo = App.FindBuild(App.FindCurrentPlatform());
		}
		
		protected override void OnUpdateSetting()
		{
			DBItem currentMode = info.item;
			PlatformInputModeInfo platformMode = _buildInfo.inputMode;

			if( currentMode == null || !platformMode.rideInputModes.Contains( currentMode ) )
			{
				// The platform default is read only once. A mode given to SetDefaultInputMode
				// replaces it for later resets.
				if( _defaultMode == null )
				{
					_defaultMode = platformMode.defaultRideInput;
				}

				Debug.Log( "Reset input mode: " + _defaultMode );

				info.item = _defaultMode;
			}
		}

		#endregion

		public void SetDefaultInputMode( RideInputModeInfo modeInfo )
		{
			_defaultMode = modeInfo;
			info.item = modeInfo;
		}
	}
}
