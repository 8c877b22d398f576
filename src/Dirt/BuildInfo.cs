/*
 * The build settings of one app platform: the ride input modes it offers and the screen aspect
 * ratios its layout supports. App finds the one for the current platform.
 */
namespace Vellatix.Dirt
{
	public class BuildInfo : DBItem
	{
		[NotNullField]
		public AppPlatformInfo platformInfo;

		[NotNullField]
		public PlatformInputModeInfo inputMode;

		public float minAspectRatio;
		public float maxAspectRatio;
	}
}
