/*
 * Exposes the build's input mode and its ride input options for binding.
 */
namespace Vellatix.Dirt.Views {
	public class GUIViewInputSettings : GUIView {
		public PlatformInputModeInfo inputMode {
			get { return App.instance.buildInfo.inputMode; }
		}

		public RideInputModeInfo[] rideInputs {
			get { return inputMode.rideInputModes; }
		}
	}
}
