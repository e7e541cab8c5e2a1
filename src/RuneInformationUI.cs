/*
 * Popup that shows details for one owned rune. It grows from the clicked slot's position to its
 * own scene position, shows name, icon, price and description, and shows the equip button only for
 * runes usable by every fight type or by the current hero. Equip and sell act on the rune at
 * targetSlot.mySlotIndex in DataManager.myHaveRunes, then close the panel. isOn tells a finishing
 * close tween whether the panel was reopened meanwhile.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RuneInformationUI : MonoBehaviour
{
    public Image myImage;
    public HorizontalLayoutGroup layoutGroup;
    public RectTransform myTrf;
    
    public Text RuneNameTxt;
    public Image RuneImg;
    public Text RunePriceTxt;
    public Text RuneExplainTxt;
    public GameObject EquipButtonObj;

    private Vector3 slotPosition;
    private RuneSlot targetSlot;
    private RuneData runeData;

    private bool isOn = false;
    private Vector3 homePosition;

    void Awake()
    {
        // Where the panel sits in the scene, before an opening moves it to a slot.
        homePosition = myTrf.position;
    }
        
    public void SetRuneInformation(RuneData rd)
    {
        RuneNameTxt.text = LocaleManager.GetInstance.GetValue(rd.RuneNameKey);
        RuneImg.sprite = rd.icon;
        RuneImg.SetNativeSize();
        // Price is formatted with ToUnitString.
        RunePriceTxt.text = rd.RunePrice.ToUnitString();
        RuneExplainTxt.text = LocaleManager.GetInstance.GetValue(rd.RuneExplainKey);
        
        layoutGroup.layoutRefresh();
    }

    public void EquipRune()
    {
        // Equips only when CheckEquipRune returns false for this rune index. In every case the
        // panel closes and the equip sound plays.
        if (!Singleton<GameManager>.GetInstance.runeSlotsPanel.heroData.CheckEquipRune(targetSlot.mySlotIndex))
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[Singleton<GameManager>.GetInstance.runeSlotsPanel.heroData.mySlotNumber].EquipRune(Singleton<DataManager>.GetInstance.myHaveRunes[targetSlot.mySlotIndex]);
            Singleton<GameManager>.GetInstance.runeSlotsPanel.RenewalSlots2();
        }
        OffRuneInformationUI(true);
        
        Singleton<SoundManager>.GetInstance.equipSound.Play();
    }

    public void SellPopUpOn()
    {
        // Opens a confirmation popup whose confirm action is DoSell.
        GlobalUIManager.GetInstance.SetPopUpPanel(LocaleManager.GetInstance.GetValue("UI.PopUpButton.SellThis"), DoSell);
    }
    
    public void DoSell()
    {
        // The slot removes the rune from DataManager and rebuilds the list. The coin payout then
        // uses the price cached in runeData when the panel opened.
        targetSlot.SellTheRune();
        Singleton<PoolingManager>.GetInstance.coinParticlePoolManager.CoinsJump(myTrf,runeData.RunePrice,21,false);
        // Closes without flying back, since the slot list has just been rebuilt.
        OffRuneInformationUI(false);
    }

    public void OnRuneInformationUI(Vector3 satrtPosition, RuneSlot rs)
    {
        isOn = true;
        
        targetSlot = rs;
        
        // The slot index is a position in myHaveRunes, not a rune number.
        runeData = Singleton<DataManager>.GetInstance.myHaveRunes[rs.mySlotIndex].GetRuneData();

        if (runeData.CanUseFightType != FightType.All)
        {
            if (runeData.CanUseFightType ==
                Singleton<GameManager>.GetInstance.runeSlotsPanel.heroData.GetMyBasicData().myFightType)
            {
                EquipButtonObj.SetActive(true);
            }
            else
            {
                EquipButtonObj.SetActive(false);
            }
        }
        else
        {
            EquipButtonObj.SetActive(true);
        }

        // The backdrop fades from clear to 0.6 alpha.
        myImage.SetAlpha(0);
        myImage.DOFade(0.6f, 0.2f);
        
        gameObject.SetActive(true);
        
        SetRuneInformation(runeData);
        
        // Kept so OffRuneInformationUI can fly back to the same slot.
        slotPosition = satrtPosition;
        myTrf.position = slotPosition;
        
        myTrf.localScale = Vector3.one * 0.5f;
        myTrf.DOScale(1, 0.15f);
        myTrf.DOMove(homePosition, 0.15f);
        
        Singleton<SoundManager>.GetInstance.uiPopUpOpen.Play();
        
    }

    public void OffRuneInformationUI(bool goToSlot = true)
    {
        isOn = false;
        
        myImage.DOFade(0, 0.15f).SetEase(Ease.InQuad);
        
        if (goToSlot)
        {
            myTrf.DOMove(slotPosition, 0.15f).SetEase(Ease.InQuad);
        }
        myTrf.DOScale(Vector2.one * 0.5f, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            // Hides the panel only if it was not reopened during the 0.15-second close.
            if (!isOn)
            {
                gameObject.SetActive(false);
            }
        });
        
        Singleton<SoundManager>.GetInstance.uiPopUpClose.Play();
    }
}
