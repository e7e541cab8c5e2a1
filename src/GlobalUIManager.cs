/*
 * Scene-wide UI hub. It holds panel and button references and offers several helpers: one fills
 * the shared pop-up's buttons and title, another counts touch locks, and others manage a saved
 * "new" icon flag, an achievement badge driven by a counter, and a loading panel that closes
 * itself after seven seconds. On Start it restores the new icon from saved prefs, renews the
 * achievement slots and refreshes the badge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JacobGames.SuperInvoke;
using TMPro;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GlobalUIManager : Singleton<GlobalUIManager> {


    public RectTransform myTrf;
    public InformationUI UnitInformationWindow;
    public RevivalPanel revivalPanel;
    public UpgradePanel myUpgradePanel;

    public WorldMap2 stageSelectMap;
    public PhaseClearPanel phaseClearPanel;
    public WinPanel winPanel;
    public LosePanel losePanel;
    public BattleGage battleGage;
    public SwipePanels swipePanels;


    public RuneInformationUI runeInformationUI;
    public PopUpPanel popUpPanel;
    public BirdPanel birdPanel;
    public Boss boss;

    public ShopItemGetPanel shopItemGetPanel;
    public CapsulePanel capsulePanel;
    public TutorialButton tutorialButton;
    public TutorialCursor tutorialCursor;

    public GoodsBuyBtn Bird1Btn;
    public GoodsBuyBtn Bird2Btn;
    public GoodsBuyBtn Bird3Btn;

    public GoodsBuyBtn Star5Btn;

    public GoodsBuyBtn RoomBird1Btn;
    public GoodsBuyBtn RoomBird2Btn;

    public PopUpTextPoolManager myPopUpTextPoolManager;
    public PopUpTextPoolManager myLevelUpPopUpManager;

    public GameObject CapcityTextPanel;
    public RectTransform UpPanel;
    public RectTransform DownPanel;
    public Transform mainCamTrf;

    public GameObject TouchLocker;
    int LockCount;

    public GameObject NewIcon;
    public GameObject newAchieveIcon;
    public int EnableButtonCount;


    public bool isLoadingPanelOn;
    public GameObject LoadingPanel;

    Coroutine LoadingPanelC;
    bool TimerCoroutineOn;
    /// <summary>
    /// "Default" is a marker that gets replaced by the localized Yes or No label, so the literal
    /// text "Default" can never be shown. rightDel may stay null and is passed on as is.
    /// </summary>
    public void SetPopUpPanel(string TitleName, System.Action leftDel, System.Action rightDel = null, string leftName = "Default", string rightName = "Default")
    {
        if (leftName.Equals("Default"))
            leftName = LocaleManager.GetInstance.GetValue("UI.PopUpButton.Yes");
        if (rightName.Equals("Default"))
            rightName = LocaleManager.GetInstance.GetValue("UI.PopUpButton.No");
        

        // Goes through the singleton accessor, so it configures whichever GlobalUIManager instance
        // GetInstance resolves.
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.leftBtn.SetFunction(leftName, leftDel);
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.rightBtn.SetFunction(rightName, rightDel);
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.SetPopUpMenuTitle(TitleName);
                                           
    }

    /// <summary>
    /// Variant that shows an image on the left button instead of a label, so only the right label
    /// gets the "Default" replacement.
    /// </summary>
    public void SetPopUpPanel(string TitleName, System.Action leftDel, Sprite leftImage, System.Action rightDel = null, string rightName = "Default")
    {
        if (rightName.Equals("Default"))
            rightName = LocaleManager.GetInstance.GetValue("UI.PopUpButton.No");


        Singleton<GlobalUIManager>.GetInstance.popUpPanel.leftBtn.SetFunction(leftImage, leftDel);
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.rightBtn.SetFunction(rightName, rightDel);
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.SetPopUpMenuTitle(TitleName);

    }

    /// <summary>
    /// Does nothing while tutorial mode is on.
    /// </summary>
    public void UnitInformationOn(int slotNumber, bool inTheRoom = true)
    {
        if (GameManager.GetInstance.TutorialManager.isTutorialModeOn)
            return;
        UnitInformationWindow.SetInformationUIwithDir(slotNumber, inTheRoom);
    }

    public void UpPanelUp() {
    }

    public void UpPanelDown() {
    }

    /// <summary>
    /// Adds one lock now and schedules exactly one matching unlock after timer seconds, so it nests
    /// correctly with other locks.
    /// </summary>
    public void TouchLockerOn(float timer) {
        TouchLockerOn();
        Invoke("TouchLockerOff", timer);
    }

    /// <summary>
    /// LockCount tracks overlapping locks, and each TouchLockerOn needs one TouchLockerOff to be
    /// undone.
    /// </summary>
    public void TouchLockerOn() {
        LockCount += 1;

        TouchLocker.gameObject.SetActive(true);
    }

    public void TouchLockerOff() {
        LockCount -= 1;
        // The blocker hides only when the last lock is released. For example, two ons followed by
        // one off leave it visible.
        if (LockCount == 0)
            TouchLocker.gameObject.SetActive(false);

    }

    private void Start() {
        
        // Stored under "newIconOn" in ObscuredPrefs, so the icon state survives restarts.
        if (ObscuredPrefs.GetBool("newIconOn"))
            NewIconOn();
        AchieveSlotAllRenewal();
        CheckAchieveIcon();
    }

    public void NewIconOn() {
        NewIcon.SetActive(true);
        ObscuredPrefs.SetBool("newIconOn", true);
    }

    public void NewIconOff() {
        NewIcon.SetActive(false);
        ObscuredPrefs.SetBool("newIconOn", false);
    }


    void AchieveSlotAllRenewal() {
        // Regular slots are renewed from index 0, but hero slots from index 1, so
        // heroAchievementSlots[0] is skipped.
        for (int i = 0; i <GameManager.GetInstance.achievementsPanel.achievementsSlots.Length; i++)
            GameManager.GetInstance.achievementsPanel.achievementsSlots[i].Renewal();
        for (int i = 1; i < GameManager.GetInstance.achievementsPanel.heroAchievementSlots.Length; i++)
            GameManager.GetInstance.achievementsPanel.heroAchievementSlots[i].Renewal();
    }

    /// <summary>
    /// plusValue may be negative. For example, +1 then −1 brings the count back to 0 and hides the
    /// badge.
    /// </summary>
    public void plusEnable(int plusValue) {
        EnableButtonCount += plusValue;
        CheckAchieveIcon();

    }

    /// <summary>
    /// The badge shows for any positive count and hides at zero or below.
    /// </summary>
    void CheckAchieveIcon() {
        if (EnableButtonCount > 0)
            newAchieveIcon.SetActive(true);
        else
            newAchieveIcon.SetActive(false);

    }

    /// <summary>
    /// Stopping the running coroutine before starting a new one restarts the seven-second timeout
    /// on every reopen.
    /// </summary>
    public void LoadingPanelOn() {
        isLoadingPanelOn = true;
        TimerCoroutineOn = true;
        LoadingPanel.gameObject.SetActive(true);

        if (LoadingPanelC != null)
            StopCoroutine(LoadingPanelC);
        LoadingPanelC = StartCoroutine(LoadingPanelOnC());

    }

    public void LoadingPanelOff() {
        // A call while the panel is already off does nothing, so the timeout and a manual close
        // can't both act.
        if (TimerCoroutineOn) {

            isLoadingPanelOn = false;
            TimerCoroutineOn = false;
            LoadingPanel.gameObject.SetActive(false);

            if (LoadingPanelC != null)
                StopCoroutine(LoadingPanelC);

        }
    }

    /// <summary>
    /// After seven seconds the panel closes even if no caller turned it off.
    /// </summary>
    IEnumerator LoadingPanelOnC() {
        yield return new WaitForSeconds(7f);
        LoadingPanelOff();

    }
}
