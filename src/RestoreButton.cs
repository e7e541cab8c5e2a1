/*
 * Hides itself as soon as it starts. DoRestore asks the IAP manager singleton to restore
 * purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreButton : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void DoRestore()
    {
        MySingleton<IapManager>.Instance.RestorePurchases();
    }
}
