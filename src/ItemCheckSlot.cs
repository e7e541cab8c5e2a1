/*
 * One purchasable item slot in a shop list. Clicking a locked slot opens a confirmation when the
 * player has enough money; otherwise the button shakes and a shortage message appears. Confirming
 * runs DoBuy, which charges the price, adds the slot's index to the field or room list chosen by
 * the owning panel, saves the list and unlocks the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemCheckSlot : MonoBehaviour {
    public ItemPassivePanel myItemPassivePanel;
    public int index;
    public RectTransform myTrf;
    public Image skillIcon;
    public LocaleTextChanger skillText;
    public LocaleTextChanger skillExplainText;
    public Text moneyText;
    public GameObject MoneyPanel;
    public GameObject LockObj;
    public GameObject CheckObj;

    public SpriteX2Iamge1 mySlotImage;
    public SpriteX2Iamge1 buttonImage;
    public RectTransform btnTrf;
    /// <summary>
    /// Starts locked; once unlocked, clicks on the slot are ignored.
    /// </summary>
    private bool isLock = true;
    public Vector3 originPosi;
    public ItemData itemData;
    public VerticalLayoutGroup verticalLayoutGroup;

    public void SetLock () {
        isLock = true;
        MoneyPanel.SetActive (true);
        LockObj.SetActive (true);
        mySlotImage.SetOff ();
        buttonImage.SetOff ();
    }
    public void SetUnLock () {
        isLock = false;
        MoneyPanel.SetActive (false);
        LockObj.SetActive (false);
        CheckObj.SetActive (true);
        mySlotImage.SetOn ();
        buttonImage.SetOn ();
    }
    void Awake () {
        // Resting position of the button, restored before each shake.
        originPosi = btnTrf.anchoredPosition;
    }

    public void Btn_Click () {
        // An unlocked slot is already bought, so the click does nothing.
        if (isLock == false) return;

        if (Singleton<DataManager>.GetInstance.Money.GetValue () >= itemData.price) {
            if (Singleton<LocaleManager>.GetInstance.lang == "Korean") {
                // In Korean, getComleteWordByJongsung picks the object particle that fits the item
                // name; other languages get an English question.
                Singleton<GlobalUIManager>.GetInstance.SetPopUpPanel (LocaleManager.getComleteWordByJongsung (skillText.GetMyValue (), "을", "를") + " 구매하시겠습니까?", DoBuy);
            } else {
                Singleton<GlobalUIManager>.GetInstance.SetPopUpPanel ("Buy " + skillText.GetMyValue () + "?", DoBuy);
            }
        } else {
            // Killing the running shake and resetting the position first keeps rapid clicks from
            // leaving the button offset.
            btnTrf.DOKill ();
            btnTrf.anchoredPosition = originPosi;
            Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject ().UpText (Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue ("System.PopUpMessage.LackGold"));
            btnTrf.DOShakeAnchorPos (0.5f, 32, 60, 90);
            Singleton<SoundManager>.GetInstance.btnClickError.Play ();
        }
    }

    private void DoBuy () {

        // The price is passed as a negative amount to deduct it.
        Singleton<DataManager>.GetInstance.Money.PlusValueTextChange (-itemData.price);
        if (myItemPassivePanel.isField) {
            Singleton<DataManager>.GetInstance.AddFieldItem (index);
            Singleton<DataManager>.GetInstance.SaveFieldItemList ();
        } else {
            Singleton<DataManager>.GetInstance.AddRoomItem (index);
            Singleton<DataManager>.GetInstance.SaveRoomItemList ();
        }
        Singleton<SoundManager>.GetInstance.GetSound.Play ();
        SetUnLock ();
    }
    public void SetSlotInformation (ItemData si) {
        itemData = si;
        skillIcon.sprite = si.icon;
        skillIcon.SetNativeSize ();
        // The name and description are set as locale keys, not as text.
        skillText.myKey = si.ItemNameLocaleKey;
        skillExplainText.myKey = si.ItemExplainLocaleKey;
        moneyText.text = si.price.ToUnitString ();
    }
    public void DoRefreshTextLayout () {
        verticalLayoutGroup.layoutRefresh ();
    }
}
