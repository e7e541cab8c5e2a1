// Stand-in for the Google Play Games plugin: the types that the game's own interfaces name, as
// plain placeholders. Nothing signs in and nothing leaves the machine.
namespace GooglePlayGames.BasicApi {
    public enum CommonStatusCodes {
        SuccessCached = -1, Success = 0, ServiceMissing = 1, SignInRequired = 4, NetworkError = 7,
        InternalError = 8, DeveloperError = 10, Timeout = 15, Canceled = 16, ApiNotConnected = 17
    }

    /// <summary>A player's statistics; this stand-in never fetches any.</summary>
    public class PlayerStats { }

    public struct PlayGamesClientConfiguration { }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
    internal static class MultiplayerNamespace { }
}

namespace GooglePlayGames.Native {
    internal static class NativeNamespace { }
}

namespace GooglePlayGames.Native.PInvoke {
    public class PlatformConfiguration { }
}
