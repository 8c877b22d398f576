/*
 * Database entry listing ride input modes and the default one; both are marked as required fields.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class PlatformInputModeInfo : DBItem 
	{
		[NotNullField]
		public RideInputModeInfo defaultRideInput;
		[NotNullField]
		public RideInputModeInfo[] rideInputModes;
	}
}
