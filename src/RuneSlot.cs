/*
 * One pooled entry in the rune list owned by RuneSlotsPanel. It shows the rune at mySlotIndex in
 * DataManager.myHaveRunes and, when that rune is equipped, the wearing hero's face. A click equips
 * the rune in rune-setting mode or opens the rune information popup otherwise. FadeImageOn and
 * FadeImageOff dim the entry and block or allow clicks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RuneSlot : MonoBehaviour
{
    public RuneSlotsPanel myPoolManager;
    public RectTransform myTrf;
    public GameObject myObj;

    public int mySlotIndex = 0;
    
    public RectTransform myRuneImageTrf;
    
    public Image myRuneImage;
    public Image faceImage;
    
    public Text myRuneNameText;

    public Image fadeImage;

    private bool cantTouch = false;

    public void DisableObject()
    {
        // Returns itself to the owning panel's pool before deactivating.
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
    
    /// <summary>
    /// Binds the entry to a myHaveRunes index and returns itself, so a call can follow a pool pop.
    /// </summary>
    public RuneSlot SetRuneSlot(int slotNumber)
    {
        mySlotIndex = slotNumber;

        RuneHaveData targetRuneHaveData = Singleton<DataManager>.GetInstance.myHaveRunes[slotNumber];
        RuneData targetRuneData = Singleton<DataDictionary>.GetInstance.RuneDataDictionary[targetRuneHaveData.runeNumber];

        myRuneNameText.text = LocaleManager.GetInstance.GetValue(targetRuneData.RuneNameKey);
        myRuneImage.sprite = targetRuneData.icon;
        myRuneImage.SetNativeSize();
        myObj.SetActive(true);
        
        myTrf.localScale = Vector3.one;

        // A heroSlotNumber of -1 means the rune is unequipped. Otherwise it indexes myHaveHeroes,
        // and that hero's unique number selects the face icon.
        if (targetRuneHaveData.heroSlotNumber == -1)
        {
            faceImage.gameObject.SetActive(false);
        }
        else
        {
            faceImage.gameObject.SetActive(true);
            faceImage.sprite = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[Singleton<DataManager>.GetInstance.myHaveHeroes[targetRuneHaveData.heroSlotNumber].myUniqueHeroNumber].faceIcon;   
            faceImage.SetNativeSize();
        }

        return this;
    }

    public void SetAlpha0()
    {
        // Hides the entry until DoFadeAlpha1. There the icon appears at once and the name fades in
        // over 0.3 seconds.
        myRuneImage.SetAlpha(0);
        myRuneNameText.SetAlpha(0);
    }

    public void DoFadeAlpha1()
    {
        myRuneImage.SetAlpha(1f);
        myRuneNameText.DOFade(1, 0.3f);
    }

    public void Btn_Click()
    {
        // cantTouch is set while the fade overlay is up.
        if(!cantTouch)
        {
            if (myPoolManager.isRuneSettingMode)
            {
                myPoolManager.EquipRune(mySlotIndex);
            }
            else
            {
                RuneInformationUiOn();
            }
        }
    }

    public void RuneInformationUiOn()
    {
        GlobalUIManager.GetInstance.runeInformationUI.OnRuneInformationUI(myTrf.position, this);
    }

    public void RuneInformationUiOff()
    {
    }

    public void SellTheRune()
    {
        // Removes the rune from the owned list, then rebuilds the slots from the shortened list.
        Singleton<DataManager>.GetInstance.RemoveRune(Singleton<DataManager>.GetInstance.myHaveRunes[mySlotIndex]);
        myPoolManager.RenewalSlots();
    }

    public void FadeImageOn()
    {
        cantTouch = true;
        fadeImage.gameObject.SetActive(true);
        fadeImage.SetAlpha(0);
        fadeImage.DOFade(0.8f, 0.3f).SetEase(Ease.Linear);
    }

    public void FadeImageOff()
    {
        // Runs only when the overlay is on, so repeated calls do not restart the fade.
        if (cantTouch)
        {
            cantTouch = false;
            fadeImage.DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(()=>
            {
                fadeImage.gameObject.SetActive(false);
            });    
        }
    }
}
