// Stand-in for the maker's in-app billing manager (over Unity IAP): nothing is charged. buy()
// answers "not paid" on the next frame and a restore finds nothing, unless a test has called
// SucceedNextPurchase(), which makes the next buy() of a known product answer "paid".
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BoolEvent : UnityEvent<bool> { }

public class IapManager : MySingleton<IapManager> {
    /// <summary>One store product. A struct, so that the game can fill a fresh array by index.</summary>
    [Serializable]
    public struct IapItem {
        public string id;
    }

    public IapItem[] android = new IapItem[0];
    public IapItem[] ios = new IapItem[0];

    /// <summary>The product ids that buy() was asked for, in order (null for an unknown index).</summary>
    public static readonly List<string> PurchaseRequests = new List<string>();
    public static int RestoreRequests;
    static bool succeedNext;

    static IapManager() { Engine.Resetting += () => { PurchaseRequests.Clear(); RestoreRequests = 0; succeedNext = false; }; }

    /// <summary>Test hook: the next buy() (of a product in the table) answers "paid".</summary>
    public static void SucceedNextPurchase() => succeedNext = true;

    /// <summary>Copies the Android product table to the iOS one.</summary>
    public void copyAndroid() => ios = android == null ? new IapItem[0] : (IapItem[])android.Clone();

    /// <summary>The index of the product in the Android table, or -1.</summary>
    public int GetIapIndex(string id) => android == null ? -1 : Array.FindIndex(android, item => item.id == id);

    public void buy(int index, BoolEvent callback, bool consumable) {
        string id = android != null && index >= 0 && index < android.Length ? android[index].id : null;
        PurchaseRequests.Add(id);
        bool paid = succeedNext && id != null;
        succeedNext = false;
        Debug.Log("IapManager.buy(" + id + "): " + (paid ? "paid (test)" : "not paid"));
        NextFrame.Add(() => callback?.Invoke(paid));
    }

    public void RestorePurchases() {
        RestoreRequests++;
        Debug.Log("IapManager.RestorePurchases: nothing to restore");
    }
}
