/*
 * A shop buy button that pays with cash, diamonds or gold. Cash purchases go through IapManager
 * with onPurchaseNoAdsEvent as the callback; OnDoGetComplete grants the goods and reports the
 * sale. Currency purchases deduct NeedDiaValue from the matching balance and grant immediately, or
 * shake the button with a popup when funds are short. Both paths end in DoGet, which marks
 * once-only goods sold out and hands the goods to the shop item panel. Awake must run Caching
 * before a cash purchase, because the callback and the tracker are wired there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Percent;
using Percent.Event;
using Sirenix.OdinInspector;

public class GoodsBuyBtn : MonoBehaviour
{
    #region Field
    public BuyMoneyCategory buyMoneyCategory;
    /// <summary>
    /// Supplies the product id, price and category used for the store purchase and the sales
    /// reports.
    /// </summary>
    [ShowIf("buyMoneyCategory", BuyMoneyCategory.Cash)]
    public TrackingInformation trackingInformation;

    [ShowIf("buyMoneyCategory", BuyMoneyCategory.Diamond)]
    public RectTransform btnTrf;
    /// <summary>
    /// Resting anchored position, captured on the first failed purchase so shakes can be reset to
    /// it.
    /// </summary>
    private Vector2 originPosi;
    private bool isOriginSaved;
    private PercentTracker tracker;

    public Text PriceText;
    public HorizontalLayoutGroup horizontalLayoutGroup;


    public GoodsInformation myGoodsInformation;

    public BuyNumberCategory buyNumberCategory;

    public bool GetBuyInvoke;
    public BuyImageCategory buyImageCategory;

    [ShowIf("buyImageCategory", BuyImageCategory.Anim)]
    public Sprite FixedSprite;
    [ShowIf("buyImageCategory", BuyImageCategory.Anim)]
    public Image PetRen;
    [ShowIf("buyImageCategory", BuyImageCategory.Anim)]
    public Animator Animator;

    [ShowIf("buyNumberCategory", BuyNumberCategory.OnceBuy)]
    public Button button;
    [ShowIf("buyNumberCategory", BuyNumberCategory.OnceBuy)]
    public Image soldOutImage;
    [ShowIf("buyNumberCategory", BuyNumberCategory.OnceBuy)]
    public RectTransform soldOutTrf;
    public UnityEvent disableEvent;

    public Text GoodsText;
    public Text ExpText;

    private BoolEvent onPurchaseNoAdsEvent = new BoolEvent();

    [ShowIf("buyMoneyCategory", BuyMoneyCategory.Diamond)]
    public int NeedDiaValue = 10;
    #endregion

    #region Initialize
    private void Awake()
    {
        // Falls back to this object's own RectTransform when none is assigned, since the failure
        // shake needs one.
        if (null == btnTrf)
        {
            btnTrf = GetComponent<RectTransform>();
        }

        if (buyMoneyCategory == BuyMoneyCategory.Cash)
        {
            // Cash buttons show the tracked price followed by "$".
            PriceText.text = trackingInformation.price + "$";
            horizontalLayoutGroup.layoutRefreshNF();
        }

        Caching();
    }
    #endregion
    #region Initial Caching
    public void Caching()
    {
        // The null check makes repeated calls harmless: the listener and the tracker component are
        // added only once.
        if (null == tracker)
        {
            onPurchaseNoAdsEvent.AddListener(OnDoGetComplete);
            tracker = gameObject.AddComponent<PercentTracker>();
        }
    }
    #endregion

    public void DoBuy()
    {
        if (buyMoneyCategory == BuyMoneyCategory.Cash)
        {
            // The store index is looked up from the tracking id. The loading panel opened here is
            // closed in OnDoGetComplete.
            MySingleton<IapManager>.Instance.buy(MySingleton<IapManager>.Instance.GetIapIndex(trackingInformation.id), onPurchaseNoAdsEvent, true);

            Singleton<GlobalUIManager>.GetInstance.LoadingPanelOn();
        }
        else
            DoBuyByDia();
    }

    private void DoBuyByDia()
    {
        intAdjuster intAdjuster;
        // DoBuy reaches this path only for non-cash categories; anything other than Diamond is
        // paid from Money.
        if (buyMoneyCategory == BuyMoneyCategory.Diamond)
        {
            intAdjuster = Singleton<DataManager>.GetInstance.Diamond;
        }
        else
        {
            intAdjuster = Singleton<DataManager>.GetInstance.Money;
        }
        // For example, a price of 10 against 25 held deducts 10, leaves 15 and grants the goods.
        if (intAdjuster.GetValue() >= NeedDiaValue)
        {
            intAdjuster.PlusValueTextChange(-NeedDiaValue);
            DoGet();
        }
        else
        {
            if (!isOriginSaved)
            {
                originPosi = btnTrf.anchoredPosition;
                isOriginSaved = true;
            }
            btnTrf.DOKill(false);
            btnTrf.anchoredPosition = originPosi;
            // The popup key matches the currency that ran short.
            if (buyMoneyCategory == BuyMoneyCategory.Diamond)
            {
                Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            }
            else
            {
                Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackGold"));
            }
            btnTrf.DOShakeAnchorPos(0.5f, 32, 60, 90, false, true);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }

    public void DoGet()
    {
        // Once-only goods play the sold-out animation before the goods are handed to the shop item
        // panel.
        if (buyNumberCategory == BuyNumberCategory.OnceBuy)
        {
            SoldOutAnim();
        }
        Singleton<GlobalUIManager>.GetInstance.shopItemGetPanel.ShopItemListAnimCall(myGoodsInformation);
    }

    /// <summary>
    /// On success, the goods are granted and the id, price and category are reported to Startup and
    /// the tracker. The loading panel is turned off whether or not the purchase succeeded.
    /// </summary>
    public void OnDoGetComplete(bool isSuccess)
    {
        if (isSuccess)
        {
            DoGet();
            Startup.Instance.TrackRichEvent(trackingInformation.id,
                               trackingInformation.price,
                                trackingInformation.category.ToString());

            tracker.triggerInAppPurchase(trackingInformation.id);
        }

        Singleton<GlobalUIManager>.GetInstance.LoadingPanelOff();
    }

    private void Start()
    {
        CheckActive();
    }

    public void CheckActive()
    {
        // Runs at Start for once-only goods, restoring the sold-out state from GetIsBuy.
        if (buyNumberCategory == BuyNumberCategory.OnceBuy)
        {
            if (myGoodsInformation.GetIsBuy())
            {
                SetDisactive();
            }
            else
            {
                SetActive();
            }
        }
    }
    #region Anim
    public void SetDisactive()
    {
        // Animated images stop and are frozen on FixedSprite. The button is disabled, the sold-out
        // image is shown and disableEvent fires.
        if (buyImageCategory == BuyImageCategory.Anim)
        {
            Animator.enabled = false;
            PetRen.sprite = FixedSprite;
        }
        button.enabled = false;
        soldOutImage.gameObject.SetActive(true);
        disableEvent.Invoke();

    }
    public void SetActive()
    {
        // Re-enables the animator and button and hides the sold-out image; FixedSprite stays in
        // place and no event fires.
        if (buyImageCategory == BuyImageCategory.Anim)
        {
            Animator.enabled = true;
        }
        button.enabled = true;
        soldOutImage.gameObject.SetActive(false);
    }

    private void SoldOutAnim()
    {
        soldOutImage.gameObject.SetActive(true);
        // The stamp starts tilted 15 degrees about z and bounces back to zero over 0.3 seconds.
        soldOutTrf.localEulerAngles = Vector3.back * 15;
        soldOutTrf.DORotate(Vector3.zero, 0.3f).SetEase(Ease.OutBounce);
        SetDisactive();
    }
    #endregion
}
