/*
 * One row of a room's upgrade panel, which can also serve as a pet purchase row.
 * RenewalButtonState reads the upgrade data under upgradeCategory and shows the level, price and
 * current and next stats. ClickUpgradeButton pays gold, raises the level and refreshes this row
 * and the room. It also records a room upgrade state when the overall level changes. When isActive
 * starts false, the row is a pet buy button. BuyPet pays diamonds and switches the row to upgrade
 * mode, and that choice is saved in ObscuredPrefs and read back in Awake.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class RoomUpgradeButton : MonoBehaviour
{
    public RoomUpgradePanelMaker myRoomUpgradePanel;
    public Text ButtonNameText;
    public Text LevelText;
    public Text PriceText;
    public UpgradeButtonStatText upgradeButtonStatText;
    /// <summary>
    /// Key passed to the upgrade data for level, stat, price and max level; Gold rows also use it
    /// with "_Gold" and "_Diamond" appended.
    /// </summary>
    public string upgradeCategory;

    public ExplainEnum myExplainEnum;
    public RectTransform iconTrf;
    public RectTransform BtnTrf;

    /// <summary>
    /// The HideIf attribute hides these pet fields in the inspector while isActive is true, the
    /// plain upgrade row.
    /// </summary>
    [HideIf("isActive", true)]
    public GameObject PetBuyButton;
    [HideIf("isActive", true)]
    public GameObject PetUpgradeButton;
    [HideIf("isActive", true)]
    public GameObject PetBonusButton;
    [HideIf("isActive", true)]
    public Text PetPriceText;
    [HideIf("isActive", true)]
    public RectTransform BtnTrf2;
    [HideIf("isActive", true)]
    public GameObject PetExplainTextObj;
    [HideIf("isActive", true)]
    public GameObject BeforeAfterTextObj;

    [HideIf("isActive", true)]
    public int BuyPetIndex;


    /// <summary>
    /// Rest position for shakes, taken from BtnTrf in Awake.
    /// </summary>
    public Vector3 originPosi;



    /// <summary>
    /// True for a plain upgrade row or a pet already bought; setting it false in the inspector
    /// marks a pet row whose bought state comes from saved prefs.
    /// </summary>
    public bool isActive = true;
    public void BuyPet()
    {
        // The diamond price comes from the upgrade panel, and PlusValue's result chooses between
        // buying and the shake.
        if (Singleton<DataManager>.GetInstance.Diamond.PlusValue(-Singleton<GlobalUIManager>.GetInstance.myUpgradePanel.GetPetPrice(), true))
        {
            Singleton<GlobalUIManager>.GetInstance.myUpgradePanel.AddPetBuyCount();
            Singleton<PoolingManager>.GetInstance.petBuyAnimationPoolManager.PopObject().Dofly(iconTrf, Singleton<DataDictionary>.GetInstance.GetPet(BuyPetIndex).myRoomPet);
            // Persists the bought state and switches to upgrade mode, then fills the upgrade
            // texts.
            SetPetUpgradeButtonActive();
            RenewalButtonState();
            Singleton<SoundManager>.GetInstance.BattlePetSound.Play();
        }
        else
        {
            BtnTrf2.DOKill();
            BtnTrf2.anchoredPosition = originPosi;
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            BtnTrf2.DOShakeAnchorPos(duration: 0.5f, strength: 32, vibrato: 60);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }
    /// <summary>
    /// PetBonusButton is left as it is here.
    /// </summary>
    public void SetBuyMode()
    {
        PetBuyButton.SetActive(true);
        PetUpgradeButton.SetActive(false);
    }
    public void SetUpgradeMode()
    {
        PetBuyButton.SetActive(false);
        PetUpgradeButton.SetActive(true);
        PetBonusButton.SetActive(true);
        ButtonNameText.text = Singleton<LocaleManager>.GetInstance.GetValue("UI.UpgradeButton.All.PetSpeed");
        PetExplainTextObj.SetActive(false);
        BeforeAfterTextObj.SetActive(true);
    }
    public void SetPetUpgradeButtonActive()
    {
        // The key is the GameObject's name, so two rows with the same name share one saved flag.
        ObscuredPrefs.SetBool(gameObject.name, true);
        isActive = true;
        SetUpgradeMode();
    }
    public void SetPetUpgradeButtonDisactive()
    {
        ObscuredPrefs.SetBool(gameObject.name, false);
        isActive = false;
        SetBuyMode();
        PetExplainTextObj.SetActive(true);
        BeforeAfterTextObj.SetActive(false);
    }

    private void Awake()
    {
        // Taken here, before any shake can move the button.
        originPosi = BtnTrf.anchoredPosition;
        if (isActive == false)
        {
            // Only rows that start inactive read the saved flag. The buy label is set first, and
            // SetUpgradeMode replaces it when the pet was already bought.
            isActive = ObscuredPrefs.GetBool(gameObject.name);
            ButtonNameText.text = Singleton<LocaleManager>.GetInstance.GetValue(Singleton<DataDictionary>.GetInstance.petInformations[BuyPetIndex].petData.PetName) + " " + Singleton<LocaleManager>.GetInstance.GetValue("UI.UpgradeButton.Buy");
            if (isActive == true)
            {
                SetUpgradeMode();
            }
        }
    }
    private void OnEnable()
    {
        if (isActive == false)
        {
            // Refreshes the pet price each time the row is shown while the pet is not yet bought.
            PetPriceText.text = Singleton<GlobalUIManager>.GetInstance.myUpgradePanel.GetPetPrice().ToString();
        }
    }

    void Start()
    {
        // Rows still in buy mode skip the stat texts until BuyPet fills them.
        if (isActive == true)
        {
            RenewalButtonState();
        }
    }
    /// <summary>
    /// Normal prints the raw value and Percent multiplies by 100; e.g. 0.125 with 1 decimal gives
    /// "12.5 %", with 0 gives "12 %".
    /// </summary>
    public string GetStatToString(float value)
    {
        // Any other view system returns this empty string. Casting to int truncates, so Normal
        // with 0 decimals shows 7.9 as "7".
        string stringValue = string.Empty;
        if (myViewSystem == ViewSystem.Normal)
        {
            if(DecimalPointLength<=0)
            {
                stringValue = ((int)value).ToString();
            }
            else
            {
                stringValue = System.Math.Round(value, DecimalPointLength).ToString();
            }
        }
        else if (myViewSystem == ViewSystem.Percent)
        {
            if (DecimalPointLength <= 0)
            {
                stringValue = (int)(value * 100) + " %";
            }
            else
            {
                stringValue = System.Math.Round(value * 100, DecimalPointLength) + " %";
            }
        }
        return stringValue;
    }
    public int DecimalPointLength;
    public ViewSystem myViewSystem;
    public UpgradeButtonStatText GoldStatText;
    public UpgradeButtonStatText DiaStatText;
    public void RenewalButtonState()
    {
        // nowLevel feeds both the current and next-level stats; at level 4 the row shows the stats
        // of levels 4 and 5.
        int nowLevel = myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory);
        var nowString = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(upgradeCategory, nowLevel));
        var upString = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(upgradeCategory, nowLevel + 1));
        LevelText.text = "Lv." + myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory);
        // At max level only current values are shown and the right-hand texts are disabled.
        if (myRoomUpgradePanel.myArea.myUpgradeData.GetMaxLevel(upgradeCategory) == myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory))
        {
            PriceText.text = "MAX LEVEL";
            // Only the Hello and Gold explain types fill stat texts; any other type updates just
            // the level and price texts.
            switch (myExplainEnum)
            {
                case ExplainEnum.Hello:
                    upgradeButtonStatText.DisableRights();
                    upgradeButtonStatText.SetLeftText(nowString);
                    break;
                case ExplainEnum.Gold:
                    // Gold rows also show the gold and diamond stats for the main category's level
                    // number.
                    var nowGold = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Gold, nowLevel));
                    var upGold = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Gold, nowLevel + 1));
                    var nowDia = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Diamond, nowLevel));
                    var upDia = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Diamond, nowLevel + 1));
                    upgradeButtonStatText.DisableRights();
                    upgradeButtonStatText.SetLeftText(nowString);
                    GoldStatText.SetLeftText(nowGold);
                    GoldStatText.DisableRights();
                    DiaStatText.SetLeftText(nowDia);
                    DiaStatText.DisableRights();
                    break;
            }
        }
        else
        {
            // The price shown is the current level's price, the same value ClickUpgradeButton
            // charges.
            PriceText.text = myRoomUpgradePanel.myArea.myUpgradeData.GetUpgrdadePrice(upgradeCategory, myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory)).ToString();
            switch (myExplainEnum)
            {
                case ExplainEnum.Hello:
                    upgradeButtonStatText.SetLeftText(nowString);
                    upgradeButtonStatText.SetRightText(upString);
                    break;
                case ExplainEnum.Gold:
                    var nowGold = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Gold, nowLevel));
                    var upGold = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Gold, nowLevel + 1));
                    var nowDia = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Diamond, nowLevel));
                    var upDia = GetStatToString(myRoomUpgradePanel.myArea.myUpgradeData.GetStat(UpgradeTypeEnum.Diamond, nowLevel + 1));
                    upgradeButtonStatText.SetLeftText(nowString);
                    upgradeButtonStatText.SetRightText(upString);
                    GoldStatText.SetLeftText(nowGold);
                    GoldStatText.SetRightText(upGold);
                    DiaStatText.SetLeftText(nowDia);
                    DiaStatText.SetRightText(upDia);
                    break;
            }
        }
    }
    public UnityEngine.Events.UnityEvent upgradeEvent;


    public void ClickUpgradeButton()
    {
        // A tap at max level does nothing: no charge, no sound and no shake.
        if (myRoomUpgradePanel.myArea.myUpgradeData.GetMaxLevel(upgradeCategory) == myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory))
        {
            return;
        }
        int nowPrice = myRoomUpgradePanel.myArea.myUpgradeData.GetUpgrdadePrice(upgradeCategory, myRoomUpgradePanel.myArea.myUpgradeData.GetUpgradeLevel(upgradeCategory));
        // The price is negated, and the branch follows whether PlusValue reports success.
        if (Singleton<DataManager>.GetInstance.Money.PlusValue(-nowPrice, true))
        {
            // The overall level is read before the upgrade so a change can be spotted afterwards.
            int beforeLevel;
            if (myRoomUpgradePanel.isUseUpgradeData)
            {
                beforeLevel = myRoomUpgradePanel.GetLevel();
            }
            else
            {
                // The average is cast to int, so it only changes when it crosses a whole number;
                // 2.67 and 2.9 both give 2.
                beforeLevel = (int)myRoomUpgradePanel.myArea.myUpgradeData.GetAverageLevel();
            }

            var tmpObj = Singleton<PoolingManager>.GetInstance.UpgradeParticlePoolManager.PopObject();
            tmpObj.ActiveObject(BtnTrf);
            myRoomUpgradePanel.myArea.myUpgradeData.AddUpgradeLevel(upgradeCategory);
            if(myExplainEnum == ExplainEnum.Gold)
            {
                // Gold rows raise the matching gold and diamond sub-levels along with the main
                // level.
                myRoomUpgradePanel.myArea.myUpgradeData.AddUpgradeLevel(upgradeCategory + "_Gold");
                myRoomUpgradePanel.myArea.myUpgradeData.AddUpgradeLevel(upgradeCategory + "_Diamond");
            }
            // Refreshed after the level rise so the row shows the new level, price and stats.
            RenewalButtonState();
            myRoomUpgradePanel.LevelGageSettingDir(nowPrice);
            AreaManager.GetInstance.RenewalRoomCapacityView();
            upgradeEvent.Invoke();

            // A room upgrade state is added only when the overall level has moved, e.g. average
            // 2.9 (2) to 3.0 (3), not on every purchase.
            if (myRoomUpgradePanel.isUseUpgradeData)
            {
                int nowLevel = myRoomUpgradePanel.GetLevel();
                if (beforeLevel != nowLevel)
                {
                    myRoomUpgradePanel.myArea.AddRoomUpgradeState(nowLevel);
                }
            }
            else
            {
                int AverageLevel = (int)myRoomUpgradePanel.myArea.myUpgradeData.GetAverageLevel();
                if (beforeLevel != AverageLevel)
                {
                    myRoomUpgradePanel.myArea.AddRoomUpgradeState(AverageLevel);
                }
            }

            Singleton<SoundManager>.GetInstance.uiUpgrade.Play();
        }
        else
        {

            // Stopping the running shake and restoring originPosi keeps repeated failed taps from
            // drifting the button.
            BtnTrf.DOKill();
            BtnTrf.anchoredPosition = originPosi;
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackGold"));
            BtnTrf.DOShakeAnchorPos(duration: 0.5f, strength: 32, vibrato: 60);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
            

        }
    }
}
