// Stand-in for the Spine runtime (Spine): the game names it only in a using line, so only the namespace exists.
namespace Spine {
    internal static class SpineNamespace { }
}
