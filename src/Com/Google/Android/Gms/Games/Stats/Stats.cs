/*
 * Stats.loadPlayerStats returns a pending result for a GoogleApiClient and a bool flag;
 * Stats_LoadPlayerStatsResult adds getPlayerStats to Result's getStatus.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats {
        // Methods
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }    
}
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
        // Methods
        PlayerStats getPlayerStats();
    }
}
