/*
 * Item view that passes a ride input mode's autoTorque flag to UI bindings.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewInputModeInfo : GUIDBItemView
	{
        public RideInputModeInfo info
		{
			get { return GetItem<RideInputModeInfo>(); }
		}

		public bool autoTorque
		{
			get { return info.autoTorque; }
		}
	}
}
