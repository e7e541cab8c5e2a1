// Stand-in for More Effective Coroutines (MEC): the game names it only in a using line, so only the namespace exists.
namespace MEC {
    internal static class MECNamespace { }
}
