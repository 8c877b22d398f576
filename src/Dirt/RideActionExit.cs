/*
 * Exits the current ride unless it was already quit or restarted.
 */
namespace Vellatix.Dirt
{
	public class RideActionExit : AppAction
	{
		protected override void OnStartAction()
		{
			Ride ride = Ride.instance;
			if (ride != null && ride.isRideQuited == false && !ride.isRiderRestarted)
				ride.Exit();
		}
	}
}
