// Stand-in for the Spine Unity runtime (Spine.Unity): the game names it only in a using line, so only the namespace exists.
namespace Spine.Unity {
    internal static class SpineUnityNamespace { }
}
