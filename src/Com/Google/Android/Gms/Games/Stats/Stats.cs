/*
 * Declares a games statistics service whose loadPlayerStats returns a pending result; once it
 * resolves, getStatus comes from Result and the PlayerStats from getPlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResult> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }

    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        // Summary:
        //     Get the Com.Google.Android.Gms.Games.Stats.PlayerStats object.

        PlayerStats getPlayerStats();
    }
}
