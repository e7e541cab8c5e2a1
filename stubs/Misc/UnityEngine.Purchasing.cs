// Stand-in for Unity IAP (UnityEngine.Purchasing): the game names it only in a using line, so only the namespace exists.
namespace UnityEngine.Purchasing {
    internal static class UnityEnginePurchasingNamespace { }
}
