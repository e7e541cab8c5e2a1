// Stand-in for an in-app store review plugin (Stores.Reviews): the game names it only in a using line, so only the namespace exists.
namespace Stores.Reviews {
    internal static class StoresReviewsNamespace { }
}
