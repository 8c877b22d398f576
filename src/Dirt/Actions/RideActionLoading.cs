/*
 * Shows or hides the ride's loading module, logging a warning when the ride has none.
 */
namespace Vellatix.Dirt.Actions
{
	public class RideActionLoading : AppAction
	{
		public bool	show;
		public bool	hide;

		
		protected override void OnStartAction()
		{
			RideLoading module = Ride.instance.GetComponentInChildren<RideLoading>();
			if (module == null) { this.LogWarning("No loading module"); return; }

			// show takes priority when both flags are set.
			if (show == true)
				module.Show();
			else if (hide == true)
				module.Hide();
		}
	}
}
