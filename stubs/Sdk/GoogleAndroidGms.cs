// Stand-in for the Google Play services bindings (Com.Google.Android.Gms.*): the types the vendored Result/Stats
// interfaces name (Status, PendingResult<R>, GoogleApiClient, PlayerStats); nothing is called on them.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public interface PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}
}
