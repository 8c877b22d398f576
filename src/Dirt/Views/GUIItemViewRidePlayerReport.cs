/*
 * A player of the finished ride with the report control: the comment typed in commentInput goes
 * with the report that Report sends through the ride's RideReportsModule.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRidePlayerReport : GUIItemView
	{
		public UIInput commentInput;

		public IRidePlayer player { get { return GetItem<IRidePlayer>(); } }
		public RideReportsModule reports { get { return Ride.GetModule<RideReportsModule>(); } }

		public bool canReport { get { return !player.IsLocalPlayer() && !reports.PlayerReported(player); } }

		public override bool sourceEnabled { get { return base.sourceEnabled && reports != null; } }

		void OnEnable()
		{
			RideReportsModule.somePlayerReported += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			RideReportsModule.somePlayerReported -= OnBehaviourUpdated;
		}

		public void Report()
		{
			reports.SetComment(player, commentInput.value);
			reports.ReportPlayer(player);
		}
	}
}
