/*
 * Database entry for a ride input mode, with title and description texts and an autoTorque flag.
 */
namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBText("Description")]
	public class RideInputModeInfo : DBItem 
	{
		public bool autoTorque;
	}
}
