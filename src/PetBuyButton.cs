/*
 * Buy button for a pet paid in diamonds. On start it builds the localized label of the pet name
 * plus the buy text, caches the target goods button and shows the price. If the pet is already
 * owned, it hides itself and shows upgradeButton instead. A tap either spends NeedDiaValue
 * diamonds and hands the purchase to targetGoodsBuyBtn.DoGet, or pops a lack-of-diamond message
 * with an error sound and a shake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PetBuyButton : MonoBehaviour
{
    public GoodsBuyBtn targetGoodsBuyBtn;
    public LocaleTextChanger petNameText;
    public Text payText;
    Vector2 originPosi;
    bool isOriginSaved;
    RectTransform btnTrf;
    public GameObject upgradeButton;
    /// <summary>
    /// Price in diamonds; an inspector value replaces the 650 default.
    /// </summary>
    public int NeedDiaValue = 650;

    private void Awake()
    {
        if(btnTrf==null)
        {
            btnTrf = GetComponent<RectTransform>();
        }
    }

    // Use this for initialization
    void Start()
    {
        petNameText.myText.text =    Singleton<LocaleManager>.GetInstance.GetValue(Singleton<DataDictionary>.GetInstance.petInformations[targetGoodsBuyBtn.myGoodsInformation.value].petData.PetName) +" "+ Singleton<LocaleManager>.GetInstance.GetValue("UI.UpgradeButton.Buy");
        targetGoodsBuyBtn.Caching();
        payText.text = NeedDiaValue.ToString();
        CheckActive();
    }
	
    public void BtnClick()
    {
        var dia = Singleton<DataManager>.GetInstance.Diamond;
        // Having exactly the price is enough, e.g. 650 diamonds buys at a price of 650.
        if (dia.GetValue() >= NeedDiaValue)
        {
            dia.PlusValueTextChange(-NeedDiaValue);
            targetGoodsBuyBtn.DoGet();
        }
        else
        {
            // The rest position is captured on the first failed tap only, so later shakes always
            // return to the same spot.
            if (!isOriginSaved)
            {
                originPosi = btnTrf.anchoredPosition;
                isOriginSaved = true;
            }
            // Killing the running shake and snapping back keeps repeated taps from drifting the
            // button.
            btnTrf.DOKill();
            btnTrf.anchoredPosition = originPosi;
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            btnTrf.DOShakeAnchorPos(duration: 0.5f, strength: 32, vibrato: 60);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }
    public void CheckActive()
    {

      // Once the pet is owned, this button is hidden and upgradeButton is shown in its place.
      if(Singleton<DataDictionary>.GetInstance.petInformations[targetGoodsBuyBtn.myGoodsInformation.value].GetHave())
        {
            SetDisactive();
        }
    }

    public void SetDisactive()
    {
        gameObject.SetActive(false);
        upgradeButton.SetActive(true);
    }
}
