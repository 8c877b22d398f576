/*
 * Holds one step of bike input, handed to the dynamic components.
 */
namespace Vellatix.Dirt
{
	public class BikeDynamicInput
	{
		public float nitro;
		public float tilt;
		public float torque;
		public float brakes;
	}
}
