// Stand-in for Unity's audio mixer API (UnityEngine.Audio): the game names it only in a using line, so only the namespace exists.
namespace UnityEngine.Audio {
    internal static class UnityEngineAudioNamespace { }
}
