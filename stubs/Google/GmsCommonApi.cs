// Stand-in for the Java bindings of Google Play services (com.google.android.gms): the API client,
// pending result and status types that the game's own interfaces name, as plain placeholders.
namespace Com.Google.Android.Gms.Common.Api {
    public class GoogleApiClient { }

    public interface PendingResult<T> { }

    public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public class Stats_LoadPlayerStatsResultObject { }
}
