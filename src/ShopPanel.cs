/*
 * Runs the shop screen: a cash/diamond tab switch that slides the two panels sideways, and a
 * special-offer box that moves through saved stages. The stage, stored in specialPackageState,
 * begins with the first package. It moves to the over-five-heroes package once more than five
 * heroes are owned, and then to a series of random packs in a shuffled order kept in
 * ObscuredPrefs. SpecialPanelRenewal shows or covers the offer for the current stage. Update
 * checks the stage conditions and a countdown that realTimeChecker measures from when each timed
 * pack first appears.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Sirenix.Serialization;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class GoodsEnumGoodsBoxImageDataDictionary
{
    Dictionary<GoodsEnum, GoodsBoxImageData> goodsEnumShopItemAnimDictionary;
    public GoodsBoxImageData GetValue(GoodsEnum goodsEnum)
    {
        if (goodsEnumShopItemAnimDictionary == null)
        {
            goodsEnumShopItemAnimDictionary = new Dictionary<GoodsEnum, GoodsBoxImageData>();
            for (int i = 0; i < goodsEnumShopItemAnimPairs.Length; i++)
            {
                goodsEnumShopItemAnimDictionary.Add(goodsEnumShopItemAnimPairs[i].goodsEnum, goodsEnumShopItemAnimPairs[i].goodsBoxImageData);
            }
        }
        return goodsEnumShopItemAnimDictionary[goodsEnum];
    }
    public GoodsEnumGoodsBoxImageDataPair[] goodsEnumShopItemAnimPairs;
}
public class ShopPanel : SerializedMonoBehaviour
{
    bool isCashPanel;
    public Sprite ActiveSprite;
    public Sprite DisactiveSprite;

    public Image CashButtonRen;
    public Image DiamondButtonRen;

    public RectTransform CashPanelTrf;
    public RectTransform DiamondPanelTrf;
    public GoodsEnumGoodsBoxImageDataDictionary goodsBoxImageDataDic2;


    public GoodsBoxImageData heroRandomBoxData_M;
    public GoodsBoxImageData heroRandomBoxData_R;
    public GoodsBoxImageData heroRandomBoxData_T;

    public GameObject PackagePanel;
    public PackageInformation firstPackage;
    public PackageInformation over5heroPack;
    public SpecialDealBox SpecialDealBox;
    /// <summary>
    /// Holds a SpecialPackageState stored as an int, read and written through
    /// GetSpecialPackageState and SetSpecialPackageState.
    /// </summary>
    public IntSaver specialPackageState = new IntSaver("ShopPanel.SpecialPackState", 0, false, 0);
    public IntSaver randomPackTragetIndex = new IntSaver("ShopPanel.RandomPackIndex", -1, false, 0);

    public float packageTime = 60f;
    PackageInformation nowPackage;
    public GameObject cover;
    public bool isActive;

    public string arraySaveName = "ShopPanel.ArraySaveName";
    public PackageInformation[] randomPack;

    /// <summary>
    /// Countdown length in minutes. Update and SetTimer subtract realTimeChecker's passed minutes
    /// from it, so a timed pack lasts 1200 minutes (20 hours).
    /// </summary>
    float time24Minute = 1200f;
    public RealTimeChecker realTimeChecker;
    public BoolSaver isTimerUse;
    public GameObject timerObj;
    public Text timeText;
    public RectTransform ClockHandTrf;
    bool isTimerOn;
    /// <summary>
    /// Slides the cash panel to x 0 and the diamond panel out to x 1242 over 0.3 seconds. The
    /// diamond panel is deactivated at the end only if the cash tab is still selected, so fast tab
    /// switching doesn't hide the panel on screen. SetDiamondPanel mirrors this, sending the cash
    /// panel to -1242.
    /// </summary>
    public void SetCashPanel()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        isCashPanel = true;
        CashButtonRen.sprite = ActiveSprite;
        DiamondButtonRen.sprite = DisactiveSprite;
        CashPanelTrf.gameObject.SetActive(true);
        CashPanelTrf.DOAnchorPosX(0, 0.3f);
        DiamondPanelTrf.DOAnchorPosX(1242, 0.3f).OnComplete(() => { if (isCashPanel) DiamondPanelTrf.gameObject.SetActive(false); });
    }
    public void SetDiamondPanel()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        isCashPanel = false;
        CashButtonRen.sprite = DisactiveSprite;
        DiamondButtonRen.sprite = ActiveSprite;
        DiamondPanelTrf.gameObject.SetActive(true);
        DiamondPanelTrf.DOAnchorPosX(0, 0.3f);
        CashPanelTrf.DOAnchorPosX(-1242, 0.3f).OnComplete(() => { if (isCashPanel == false) CashPanelTrf.gameObject.SetActive(false); });
    }

    private void Start()
    {                             
        // Parks the diamond panel 1242 units to the right before the first renewal.
        DiamondPanelTrf.anchoredPosition = Vector2.right * 1242;
        SpecialPanelRenewal();
    }

    
   
    public SpecialPackageState GetSpecialPackageState()
    {
        return (SpecialPackageState)specialPackageState.GetValue();
    }
    public void SetSpecialPackageState(SpecialPackageState state)
    {
        specialPackageState.SetValue((int)state);
    }
    /// <summary>
    /// Shows or covers the special offer for the saved state. Order: lowerHero5, then higherHero6,
    /// then random. In random mode, an index of -1 (never started) or one past the last pack
    /// reshuffles and restarts the series at 0.
    /// </summary>
    public void SpecialPanelRenewal()
    {               
        if (GetSpecialPackageState() == SpecialPackageState.random)
        {
            var temp = randomPackTragetIndex.GetValue();
            if (temp == -1 || temp == randomPack.Length)
            {
                randomPackTragetIndex.SetValue(0);
                MakeRandomIndexOrder();
                SetTargetRandomPack();
                OnTimer();
                SpecialPanelActive();
            }else if (randomPack[GetRandomIndex(temp)].GetBuy())
            {              
                SetTargetRandomPack();
                SpecialPanelDisactive();               
            }            
            else
            {
                SetTargetRandomPack();
                OnTimer();
                SpecialPanelActive();
            }

        }
        else
        {
            if(GetSpecialPackageState() == SpecialPackageState.lowerHero5)
            {
                SetTargetFirst();
                // The first package has no countdown: SetTargetFirst turns the timer off, and
                // Update leaves this stage only when more than five heroes are owned.
                if (firstPackage.GetPass() || firstPackage.GetBuy())
                {
                    SpecialPanelDisactive();
                    
                }
                else
                {                    
                    SpecialPanelActive();
                }
            }            
            else if(GetSpecialPackageState() == SpecialPackageState.higherHero6)
            {                  
                SetTarget5heroPack();
                if (over5heroPack.GetPass() || over5heroPack.GetBuy())
                {
                    SpecialPanelDisactive();                    
                }
                else
                {                    
                    OnTimer();
                    SpecialPanelActive();
                }
            }                               
        }
    }
    void SpecialPanelActive()
    {
        isActive = true;
        cover.SetActive(false);
    }
    void SpecialPanelDisactive()
    {
        isActive = false;
        cover.SetActive(true);
    }
    
    void SetTargetFirst()
    {
        SpecialDealBox.targetPackageInformation = firstPackage;
        nowPackage = firstPackage;
        OffTimer();
        SpecialDealBox.SetGoodsBoxes();        
    }
    void SetTarget5heroPack()
    {
        SpecialDealBox.targetPackageInformation = over5heroPack;
        nowPackage = over5heroPack;
        SpecialDealBox.SetGoodsBoxes();

        // The start time is saved only the first time this pack's timer is switched on, so
        // renewing again does not restart the countdown. GetPassedTime measures from that saved
        // time.
        if (!over5heroPack.GetTimerOn())
        {
            over5heroPack.SetTimerOn(true);
            realTimeChecker.NowTimeSave();
        }
        OnTimer();
        SpecialDealBox.SetGoodsBoxes();
    }
    void SetTargetRandomPack()
    {
        SpecialDealBox.targetPackageInformation = randomPack[GetRandomIndex(randomPackTragetIndex.GetValue())];
        nowPackage = SpecialDealBox.targetPackageInformation;
        SpecialDealBox.SetGoodsBoxes();


        if (!SpecialDealBox.targetPackageInformation.GetTimerOn())
        {
            SpecialDealBox.targetPackageInformation.SetTimerOn(true);
            realTimeChecker.NowTimeSave();
        }
        OnTimer();
        SpecialDealBox.SetGoodsBoxes();
    }

    /// <summary>
    /// Forces the transition Update makes when the countdown ends, without waiting. It does nothing
    /// in the lowerHero5 stage.
    /// </summary>
    public void DebugMakePanel()
    {
        if(GetSpecialPackageState() == SpecialPackageState.higherHero6)
        {
            isTimerOn = false;
            SetSpecialPackageState(SpecialPackageState.random);
            SpecialPanelRenewal();
        }else if(GetSpecialPackageState() == SpecialPackageState.random)
        {
            isTimerOn = false;
            OffTimer();
            nowPackage.SetPass(true);           
            randomPackTragetIndex.PlusValue(1);
            SpecialPanelRenewal();
        }
    }

    /// <summary>
    /// Builds a random permutation of 0..lenght-1 by drawing a remaining value at random and
    /// removing it. Example with 3: drawing position 1 from [0,1,2] takes 1 and leaves [0,2], and a
    /// possible result is [1,2,0]. The int overload of Range excludes its upper bound, so every
    /// draw is a valid position.
    /// </summary>
    public List<int> MakeRandomIndexList(int lenght)
    {
        List<int> tempSplitList = new List<int>();
        List<int> tempList = new List<int>();
        for (int i = 0; i < lenght; i++)
        {
            tempSplitList.Add(i);
        }

        for (int i = 0; i < lenght; i++)
        {
           
            var rand = UnityEngine.Random.Range(0, tempSplitList.Count) ;
            tempList.Add(tempSplitList[rand]);
            tempSplitList.RemoveAt(rand);
        }


        return tempList;
    }
    /// <summary>
    /// Reads position index of the stored shuffle, so MakeRandomIndexOrder must have written it
    /// first.
    /// </summary>
    int GetRandomIndex(int index)
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt((arraySaveName + index));
    }
    /// <summary>
    /// Stores a new shuffle with one key per position. It also clears every random pack's bought,
    /// passed and timer flags, so the new series starts fresh.
    /// </summary>
    void MakeRandomIndexOrder()
    {
        List<int> tempIndexList = MakeRandomIndexList(randomPack.Length);
        for (int i = 0; i < randomPack.Length; i++)
        {
            randomPack[i].SetBuy(false);
            randomPack[i].SetPass(false);
            randomPack[i].SetTimerOn(false);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt((arraySaveName + i), tempIndexList[i]);
        }
    }

    public void OnTimer()
    {
        isTimerOn = true;
        timerObj.SetActive(true);        
    }
    public void OffTimer()
    {
        isTimerOn = false;
        timerObj.SetActive(false);        
    }
    /// <summary>
    /// RemainTime is in minutes. Below one minute it is shown as seconds, so 0.5 becomes 30
    /// seconds.
    /// </summary>
    void SetTimer(float RemainTime)
    {
        if (RemainTime < 1) timeText.text = RealTimeChecker.GetTimerStringSeconds(RemainTime * 60f);
        else timeText.text = RealTimeChecker.GetTimerStringMinutes(RemainTime);
    }

    public bool TimeLock;
    /// <summary>
    /// With TimeLock set, nothing runs while the loading panel is up. Every frame the stage is
    /// checked. More than five heroes moves the first offer on to the over-five-heroes pack. An
    /// expired countdown moves that pack on to the random series. In the random series, an expired
    /// countdown marks the current pack passed and advances the index, and SpecialPanelRenewal
    /// reshuffles once the index reaches randomPack.Length.
    /// </summary>
    void Update()
    {
        if(TimeLock && GlobalUIManager.GetInstance.isLoadingPanelOn)
        {
            return;
        }
        if(GetSpecialPackageState() == SpecialPackageState.lowerHero5)
        {
            if(DataManager.GetInstance.myHaveHeroes.Count > 5)
            {
                SetSpecialPackageState(SpecialPackageState.higherHero6);

                SpecialPanelRenewal();
            }
        }else if(GetSpecialPackageState() == SpecialPackageState.higherHero6)
        {          
            if((time24Minute - (float)realTimeChecker.GetPassedTime().TotalMinutes) < 0)
            {
                isTimerOn = false;
                OffTimer();
                
                SetSpecialPackageState(SpecialPackageState.random);
                SpecialPanelRenewal();
            }
        }else if(GetSpecialPackageState() == SpecialPackageState.random)
        {            
            if ((time24Minute - (float)realTimeChecker.GetPassedTime().TotalMinutes) < 0)
            {
                isTimerOn = false;
                OffTimer();
                nowPackage.SetPass(true);               
                randomPackTragetIndex.PlusValue(1);
                SpecialPanelRenewal();
            }
        }


        if (isTimerOn)
        {
            SetTimer(time24Minute - (float)realTimeChecker.GetPassedTime().TotalMinutes);
        }
    }

}
