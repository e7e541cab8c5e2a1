// Stand-in for Sirenix Odin Serialization: only the namespace, which a using line names.
namespace Sirenix.Serialization {
    internal static class SerializationNamespace { }
}
