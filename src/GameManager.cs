/*
 * Switches the game between the base room and the battle room and runs the animated transitions
 * between them. Each transition coroutine closes the door panel, waits its WaitTime, and swaps
 * music, mute state and panels. It then calls GoBattleRoom or GoBaseRoom, which check nowRoomState
 * so each switch happens only from the other room. The same muteId goes to muteAll on entry and to
 * unmuteAll on return. Start loads runes and enters the base room before the shelter and tutorial
 * are set up.
 */
using UnityEngine.Events;
using UnityEngine;
using System.Collections;
using Sirenix.OdinInspector;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : Singleton<GameManager> {
    /// <summary>
    /// 현재 룸 상태를 나타냄
    /// </summary>
    public RoomState nowRoomState;
    /// <summary>
    /// Saved flag that becomes true the first time the rate prompt is shown.
    /// </summary>
    public BoolSaver CheckRateUs = new BoolSaver("CheckRateUs", false, false, false);
    public AreaManager areaManager;
    public BattleManager battleManager;
    public UnityEvent BackRoomAction;
    public GameObject RateUsParticle;
    public DoorPanel doorPanel;
    /// <summary>
    /// 패널 이동 보간 양
    /// </summary>
    public float baseRoomPunchingSpeed = 1.5f;
    [FoldoutGroup("InforToRuneChangePanelAni")] public InformationUI informationUI;
    [FoldoutGroup("InforToRuneChangePanelAni")] public CharRunePanel charRunePanel;
    [FoldoutGroup("InforToRuneChangePanelAni")] public RuneDictionaryPanel runeDictionaryPanel;
    [FoldoutGroup("InforToRuneChangePanelAni")] public RuneSlotsPanel runeSlotsPanel;
    /// <summary>
    /// 광고 시냥
    /// </summary>
    public Sprite adSprite;
    public Tutorial1 TutorialManager;
    public AchievementsPanel achievementsPanel;
    private string tmp = "abc";
    private string muteId = "GoBattleRoom";

    private void Start() {
        Singleton<DataManager>.GetInstance.LoadAllRuneData();
        SetBaseRoomState();
        Singleton<DataManager>.GetInstance.myRuneSlotsPanel.RenewalSlots();
        areaManager.myShelter.LoadHaveHeroes();
        TutorialManager.Init();
        TutorialManager.RuneTutoChecker();
    }

    /// <summary>
    /// Runs the action one frame later by yielding null once in a coroutine on this object.
    /// layoutRefreshNF uses it to refresh layout groups a frame later.
    /// </summary>
    public void DoNextFrame(System.Action action) {
        StartCoroutine(DoNextFrameC(action));
    }
    IEnumerator DoNextFrameC(System.Action action) {
        yield return null;
        action();
    }

    /// <summary>
    /// A loss outside infinite mode removes the target battlefield's buff before the animation
    /// starts.
    /// </summary>
    public void GoBaseRoomAnimation(bool isWin) {
        if (!battleManager.isInfiMode && !isWin) {
            battleManager.TargetEarth.GetBattleFieldInformation().RemoveBuff();
        }
        StartCoroutine(GoBaseRoomAnimationCor(isWin));
    }

    IEnumerator GoBaseRoomAnimationCor(bool isWin) {

        // On a win the heroes warp out and get 0.5 seconds before the door closes.
        if (isWin) {
            Singleton<BattleManager>.GetInstance.AllGoWarp();
            yield return new WaitForSeconds(0.5f);
        }


        doorPanel.DoorCloseAnimation();
        yield return new WaitForSeconds(doorPanel.WaitTime());
        // The BGM changes only when a clip other than the room clip is loaded.
        if (Singleton<SoundManager>.GetInstance.BGMAudioSource.clip != Singleton<SoundManager>.GetInstance.RoomBGMClip) {
            Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.RoomBGMClip);
        }
        areaManager.unmuteAll(muteId);
        if (isWin) {
            Singleton<GlobalUIManager>.GetInstance.winPanel.gameObject.SetActive(false);
        }
        else {
            Singleton<GlobalUIManager>.GetInstance.losePanel.gameObject.SetActive(false);
        }

        Singleton<GlobalUIManager>.GetInstance.UpPanelDown();
        Singleton<GlobalUIManager>.GetInstance.DownPanel.gameObject.SetActive(true);
        Singleton<GlobalUIManager>.GetInstance.battleGage.BattleGageOff();
        battleManager.skillController.SkillControllerOff();
        GoBaseRoom();
        doorPanel.DoorOpenAnimation();
        if (BackRoomAction != null) {
            BackRoomAction.Invoke();
        }
        Singleton<GlobalUIManager>.GetInstance.birdPanel.OnBirdPanel();
        // When CheckTwoHeroDie holds, GetPercentBool(0.5f) gives roughly an even chance of the
        // video heal.
        if (areaManager.flightArea.CheckTwoHeroDie() && MyExtensions.GetPercentBool(0.5f)) {
            Singleton<GlobalUIManager>.GetInstance.revivalPanel.HealAllByYoutube();
        }
        // The rate prompt appears only while the flag is false and the saved phase index is 1.
        // Setting the flag keeps it from appearing again.
        if (!CheckRateUs.GetValue() && ObscuredPrefs.GetInt("Stage01.PhaseTargetIndex") == 1) {
            CheckRateUs.SetValue(true);
            RateUsParticle.SetActive(true);
            Singleton<GlobalUIManager>.GetInstance.SetPopUpPanel(Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUp.RateUs"),
                 () => ClickRate()
                , null, "Default", "Default");
        }
        // A full heal happens when the dice falls below the hospital's percentage, so a value of
        // 0.2 heals on about one return in five.
        float healDice = Random.Range(0f, 1f);
        if (healDice < areaManager.hospitalArea.GetFullHPPecentage(1)) {
            Singleton<GlobalUIManager>.GetInstance.revivalPanel.HealAllflightHero();
        }
        yield break;
    }
    public void ClickRate() {
        Application.OpenURL(Startup.Instance.rateLinkAOS);
    }
    public void GoNextRoomAnimation() {
        StartCoroutine(GoNextRoomAnimationCor());
    }
    /// <summary>
    /// Warps the heroes and waits 0.5 seconds, then starts the next battle through the stage map.
    /// The win panel is hidden after the door wait.
    /// </summary>
    IEnumerator GoNextRoomAnimationCor() {
        Singleton<BattleManager>.GetInstance.AllGoWarp();
        yield return new WaitForSeconds(0.5f);
        Singleton<GlobalUIManager>.GetInstance.stageSelectMap.SetWorldMap();
        Singleton<GlobalUIManager>.GetInstance.stageSelectMap.GoBattleRoom();
        yield return new WaitForSeconds(doorPanel.WaitTime());
        Singleton<GlobalUIManager>.GetInstance.winPanel.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 배틀룸에서 기지로 갈 때 부르는 함수
    /// </summary>
    public void GoBaseRoom() {
        // The room state guard makes a second call do nothing. The camera returns to (0, 0, -10)
        // before the battle is cleared and the base room state is restored.
        if (nowRoomState == RoomState.BattleRoom) {
            areaManager.PushAll();
            Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position = Vector3.forward * -10;
            battleManager.BattleRoomOff();
            battleManager.ClearAll();
            SetBaseRoomState();
        }
    }

    public void GoBattleRoomCor() {
        StartCoroutine(goBattleRoom());
    }

    /// <summary>
    /// The state switch happens behind the closed door. After the second wait, the pet sound plays
    /// when a battle pet is owned, then the battle start animation runs.
    /// </summary>
    public IEnumerator goBattleRoom() {
        doorPanel.DoorCloseAnimation();
        yield return new WaitForSeconds(doorPanel.WaitTime());
        areaManager.muteAll(muteId);
        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.BattleBGMClip);
        Singleton<GlobalUIManager>.GetInstance.stageSelectMap.CloseWorldMapInstant();
        doorPanel.DoorOpenAnimation();
        GoBattleRoom();
        Singleton<GlobalUIManager>.GetInstance.UpPanelUp();
        Singleton<GlobalUIManager>.GetInstance.DownPanel.gameObject.SetActive(false);
        Singleton<GlobalUIManager>.GetInstance.battleGage.BattleGageOn();
        battleManager.skillController.SkillControllerOn();
        yield return new WaitForSeconds(doorPanel.WaitTime2());
        if (Singleton<DataDictionary>.GetInstance.CheckBattlePetHave()) {
            Singleton<SoundManager>.GetInstance.BattlePetSound.Play();
        }
        battleManager.BattleStartAnim();
        yield break;
    }

    /// <summary>
    /// 배틀룸으로 갈 때 부르는 함수
    /// </summary>
    public void GoBattleRoom() {
        if (nowRoomState == RoomState.BaseRoom) {
            // Flight area heroes are copied into the battle manager before the battle state is set
            // up.
            battleManager.CopyHeroData(areaManager.flightArea.HaveHeroes);
            Singleton<GlobalUIManager>.GetInstance.CapcityTextPanel.SetActive(false);
            SetBattleRoomState();
        }
    }

    /// <summary>
    /// Shows the capacity panel, passes gold its own value with the flag set, and makes the boss
    /// element opaque. SetBattleRoomState makes it transparent again.
    /// </summary>
    public void SetBaseRoomState() {
        Singleton<GlobalUIManager>.GetInstance.CapcityTextPanel.SetActive(true);
        Singleton<DataManager>.GetInstance.Money.SetValue(Singleton<DataManager>.GetInstance.Money.GetValue(),true);
        nowRoomState = RoomState.BaseRoom;
        areaManager.BaseRoomOn();
        areaManager.Init();
        Singleton<GlobalUIManager>.GetInstance.boss.myCg.alpha = 1;
    }
    public void SetBattleRoomState() {
        nowRoomState = RoomState.BattleRoom;
        battleManager.BattleRoomOn();
        battleManager.BattleInitSetting();
        Singleton<GlobalUIManager>.GetInstance.boss.myCg.alpha = 0;
    }

    /// <summary>
    /// Gives the vector's angle in degrees, clockwise from +y, in [0, 360). For example, (1, 0)
    /// gives 90, (0, -1) gives 180, and (-1, 0) gives 360 - 90 = 270.
    /// </summary>
    public static float Angle(Vector2 p_vector2) {
        if (p_vector2.x < 0) {
            return 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
        }
        else {
            return Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
        }
    }

    public void DoInforToRuneChangePanelAni(int sNum) {
        StartCoroutine(InforToRuneChangePanelAniCor(sNum));
    }
    /// <summary>
    /// The rune panel opens and the information panel closes before a 0.3 second wait. After the
    /// wait, the swipe panels move to the hero dictionary panel.
    /// </summary>
    IEnumerator InforToRuneChangePanelAniCor(int sNum) {
        charRunePanel.SetRunePanel(true);
        runeDictionaryPanel.SetStatViewPanel(false);
        informationUI.CloseInformationWithDir();
        runeSlotsPanel.SetHeroPanel(sNum);
        yield return new WaitForSeconds(0.3f);
        Singleton<GlobalUIManager>.GetInstance.swipePanels.SetTargetDir(Singleton<GlobalUIManager>.GetInstance.swipePanels.HeroDicPanel);
    }

    /// <summary>
    /// Pops a localized preparing message at the camera position from the popup text pool.
    /// </summary>
    public void PreparingMessage() {
        Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.Preparing"));
    }
}
