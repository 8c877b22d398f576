/*
 * Database item naming the RideInfo that a ride room uses.
 */
namespace Vellatix.Dirt
{
	public class RideRoomInfo : DBItem
	{
		public RideInfo rideInfo;
	}
}
