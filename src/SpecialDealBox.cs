/*
 * Shows one discounted package and runs its purchase. SetTarget stores the package and fills the
 * goods boxes and price texts; DoBuy starts the store purchase and shows a loading panel, and the
 * result comes back through a bool event wired to OnDoGetComplete in Awake.
 */
using UnityEngine;
using Percent;
using Percent.Event;
using UnityEngine.UI;

public class SpecialDealBox : MonoBehaviour
{
    public ShopPanel shopPanel;

    public PackageInformation targetPackageInformation;


    public GoodsBox[] goodsBoxes;

    BoolEvent onPurchaseNoAdsEvent = new BoolEvent();
    private PercentTracker tracker;
    public Text originText;
    public HorizontalLayoutGroup originGroup;
    public Text discountText;
    public HorizontalLayoutGroup discountGroup;

    private void Awake()
    {
        tracker = gameObject.AddComponent<PercentTracker>();
        onPurchaseNoAdsEvent.AddListener(OnDoGetComplete);
    }

    public void SetGoodsBoxes()
    {
        for (int i = 0; i < goodsBoxes.Length; i++)
        {
            goodsBoxes[i].myObj.SetActive(false);
        }

        // All boxes were hidden above; they are filled by position, so the package must not hold
        // more goods than goodsBoxes has entries.
        for (int i = 0; i < targetPackageInformation.goodsInformations.Length; i++)
        {
            goodsBoxes[i].SetBtnImage(targetPackageInformation.goodsInformations[i]);
        }
        originText.text = targetPackageInformation.originPrice.ToString()+ "$";
        originGroup.layoutRefreshNF();

        discountText.text = targetPackageInformation.myTrackingInfo.price + "$";
        discountGroup.layoutRefresh();
    }
    #region 인터페이스

    public void DoBuy()
    {
        MySingleton<IapManager>.Instance.buy(MySingleton<IapManager>.Instance.GetIapIndex(targetPackageInformation.myTrackingInfo.id),onPurchaseNoAdsEvent, true);
        GlobalUIManager.GetInstance.LoadingPanelOn();
    }

    void DoGet()
    {
        GlobalUIManager.GetInstance.shopItemGetPanel.ShopItemListAnimCall(targetPackageInformation);
    }
    #endregion

    /// <summary>
    /// The loading panel is closed on success and failure alike; only a success shows the reward
    /// and reports the purchase to both trackers.
    /// </summary>
    public void OnDoGetComplete(bool isSuccess)
    {
        if(isSuccess)
        {
            DoGet();
            Startup.Instance.TrackRichEvent(targetPackageInformation.myTrackingInfo.id, targetPackageInformation.myTrackingInfo.price, targetPackageInformation.myTrackingInfo.category.ToString());
            tracker.triggerInAppPurchase(targetPackageInformation.myTrackingInfo.id);
        }
        GlobalUIManager.GetInstance.LoadingPanelOff();
    }

    public void SetTarget(PackageInformation package)
    {
        targetPackageInformation = package;
        SetGoodsBoxes();
    }
}
