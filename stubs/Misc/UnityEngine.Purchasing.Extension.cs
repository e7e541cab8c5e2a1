// Stand-in for Unity IAP store extensions (UnityEngine.Purchasing.Extension): the game names it only in a using line, so only the namespace exists.
namespace UnityEngine.Purchasing.Extension {
    internal static class UnityEnginePurchasingExtensionNamespace { }
}
