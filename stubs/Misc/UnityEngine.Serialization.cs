// Stand-in for Unity's serialization attributes (UnityEngine.Serialization): the game names it only in a using line, so only the namespace exists.
namespace UnityEngine.Serialization {
    internal static class UnityEngineSerializationNamespace { }
}
