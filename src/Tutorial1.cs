/*
 * Drives the first-run tutorial as a chain of numbered phases, plus a separate rune tutorial, each
 * built from coroutines that wait for boss dialogue, button clicks, hero state changes or game
 * events. Awake reads the saved cleared phase before a prefs wipe and writes it back. Init then
 * either runs tutorialProcess or, once the TutoClear flag is set, goes straight to DoRestore for
 * purchase restores. tutorialProcess locks the UI and hero dragging, then for phases 1 to 7 either
 * rebuilds a finished phase's outcome through its LoadFsm method or runs its coroutine and records
 * the phase as cleared, so a session that stops midway resumes at the first unfinished phase. The
 * pointing cursor, the boss dialogue panel and the hero lock helpers are shared by all phases;
 * phases that ask for a drag unlock hero movement around it and lock it again afterwards or at the
 * start of the next phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial1 : MonoBehaviour
{
    public BigOurBossPanel bigOurBossPanel;

    public OnceOpening onceOpening;

    public WorldMap2 worldMap2;

    /// <summary>
    /// True only while tutorialProcess runs, from its first step until after UnLockAll; the rune
    /// tutorial never sets it. NonSerialized keeps it out of scene data, so it starts false.
    /// </summary>
    [NonSerialized] public bool isTutorialModeOn;

    /// <summary>
    /// These arrays are disabled, locked or hidden by LockAll and restored by UnLockAll; every
    /// element is dereferenced without a null check.
    /// </summary>
    public Button[] uiButtons;

    public BoxColliderButton[] boxColliderButtons;

    public GameObject[] tutoHideObjects;

    public GameObject worldMapFinger;

    public GameObject ExitButton;

    public RectTransform UPUI;

    public RectTransform CapacityTextRtrf;

    public GameObject RoomExplainAnimObj;

    public TutorialCursor myCursor;

    public GameObject[] RoomExplainRoomMasks;

    /// <summary>
    /// Handle to the DoBlank loop started in tutorialFsm1; DoBlank never ends on its own, so
    /// StopCoroutine through this handle is the only way it stops.
    /// </summary>
    private Coroutine tmpCor;

    public BoxColliderButton worldMapCollider;

    public Button BattleRoomGoBtn;

    private bool btnChecker;

    public Button dictionaryButton;

    public Button gotchaButton;

    public Button addButton;

    public Button goHomeButton;

    public MonsterGetPanel monsterGetPanel;

    public BoxColliderButton shelterButtonCol;

    public BoxColliderButton shelterCloseButtonCol;

    public BoxColliderButton upgradeUIOnButton;

    public Button upgradeButton;
    public Button upgradeUIOffButton;

    public GameObject tutorialCutton;
    public Image tutorialCuttonImg;
    public Button DictionaryBtn;
    public Button RuneBtn;
    public Button RuneAddPanelBtn;
    public Button RuneAddBtn;
    public Button RuneEquipBtn;

    /// <summary>
    /// When false, Awake leaves prefs alone, Init goes straight to DoRestore and RuneTutoChecker
    /// does nothing.
    /// </summary>
    public bool isDoTutorial = true;

    /// <summary>
    /// Highest cleared phase as loaded in Awake; -1 means none. Saving a later phase does not
    /// update it, so CheckPhaseClear always compares against the startup value, which holds because
    /// each phase is checked once per run.
    /// </summary>
    public int lastPhase = -1;

    private void Awake()
    {
        if (isDoTutorial)
        {
            // The phase is read before DeleteAll and written back after it, so wiping every other
            // key keeps tutorial progress. Example: a save at phase 3 without TutoClear is wiped
            // and gets 3 written back; with no saved phase, -1 is written back.
            lastPhase = GetClearTutorialPhase();
            if (!ObscuredPrefs.GetBool("TutoClear")) ObscuredPrefs.DeleteAll();

            SetClearTutorialPhase(lastPhase);
        }
    }

    public void Init()
    {
        if (isDoTutorial)
        {
            // TutoClear is set only at the end of tutorialProcess; until then every launch
            // re-enters the phase chain.
            if (!ObscuredPrefs.GetBool("TutoClear"))
                StartCoroutine(tutorialProcess());
            else
                DoRestore();
        }
        else
        {
            DoRestore();
        }
    }

    public void RuneTutoChecker()
    {
        if (!isDoTutorial) return;
        // Needs at least five owned heroes; with fewer, the call returns and a later call can
        // start it.
        if (Singleton<DataManager>.GetInstance.myHaveHeroes.Count < 5) return;
        // RuneTutoClear is set partway through RuneTutorial, right after the add button, so a run
        // stopped after that point is not offered again.
        if (ObscuredPrefs.GetBool("RuneTutoClear")) return;
        StartCoroutine(RuneTutorial());
    }

    public void DoRestore()
    {
        // Returns when no IapController instance is available. Each flag below independently
        // triggers its own restore, so several restores can run in one call.
        if (!Singleton<IapController>.GetInstance) return;
        if (Singleton<IapController>.GetInstance.isRestoreBird1On) Singleton<IapController>.GetInstance.DooRestoreBird1();

        if (Singleton<IapController>.GetInstance.isRestoreBird2On) Singleton<IapController>.GetInstance.DooRestoreBird2();

        if (Singleton<IapController>.GetInstance.isRestoreBird3On) Singleton<IapController>.GetInstance.DooRestoreBird3();

        if (Singleton<IapController>.GetInstance.is5StarOn) Singleton<IapController>.GetInstance.DooRestore5Star();

        if (Singleton<IapController>.GetInstance.isRestoreRoomBird1On) Singleton<IapController>.GetInstance.DooRestoreRoomBird1();

        if (Singleton<IapController>.GetInstance.isRestoreRoomBird2On) Singleton<IapController>.GetInstance.DooRestoreRoomBird2();
    }

    #region 즉시 꺼버리기; 끈 상태로 시작

    /// <summary>
    /// Heroes whose myRoomHero is null are skipped, both here and in UnLockHeroMove.
    /// </summary>
    private void LockHeroMove()
    {
        var count = Singleton<DataManager>.GetInstance.myHaveHeroes.Count;
        for (var i = 0; i < count; i++)
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero != null)
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.MoveLock();
    }

    /// <summary>
    /// Besides unlocking, clears the single-room restriction set by OneRoomModeOn in the phases, so
    /// every hero with a room object leaves that mode here.
    /// </summary>
    private void UnLockHeroMove()
    {
        var count = Singleton<DataManager>.GetInstance.myHaveHeroes.Count;
        for (var i = 0; i < count; i++)
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero != null)
            {
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.MoveUnLock();
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.OneRoomModeOff();
            }
    }

    /// <summary>
    /// Mirror of UnLockAll; the two must cover the same lists and objects, or something stays
    /// locked or hidden once the tutorial ends.
    /// </summary>
    private void LockAll()
    {
        for (var i = 0; i < uiButtons.Length; i++) uiButtons[i].enabled = false;

        for (var i = 0; i < boxColliderButtons.Length; i++) boxColliderButtons[i].DoLock();

        for (var i = 0; i < tutoHideObjects.Length; i++) tutoHideObjects[i].SetActive(false);

        LockHeroMove();
        ExitButton.SetActive(false);
        worldMapFinger.SetActive(false);
    }

    private void UnLockAll()
    {
        for (var i = 0; i < uiButtons.Length; i++) uiButtons[i].enabled = true;

        for (var i = 0; i < boxColliderButtons.Length; i++) boxColliderButtons[i].DoUnLock();

        for (var i = 0; i < tutoHideObjects.Length; i++) tutoHideObjects[i].SetActive(true);

        UnLockHeroMove();
        ExitButton.SetActive(true);
        worldMapFinger.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Example: with lastPhase 3, values 0 to 3 return true and 4 to 7 return false, so
    /// tutorialProcess skips the opening, rebuilds phases 1 to 3 from their LoadFsm methods and
    /// plays phases 4 onward.
    /// </summary>
    private bool CheckPhaseClear(int value)
    {
        if (lastPhase >= value)
            return true;

        return false;
    }

    /// <summary>
    /// Defaults to -1 when the key is absent, which CheckPhaseClear reads as no phase cleared.
    /// </summary>
    private int GetClearTutorialPhase()
    {
        return ObscuredPrefs.GetInt("TutorialClearPhase", -1);
    }

    private void SetClearTutorialPhase(int value)
    {
        ObscuredPrefs.SetInt("TutorialClearPhase", value);
    }

    #region 큰단위 흐름
    private IEnumerator tutorialProcess()
    {
        isTutorialModeOn = true;

        // Phase 0 is the opening and has no LoadFsm counterpart; once cleared it is skipped
        // outright.
        if (!CheckPhaseClear(0))
        {
            yield return StartCoroutine(onceOpening.OpeningStart());
            SetClearTutorialPhase(0);
        }

        // Runs after phase 0 whether it was played or skipped, so a resumed run starts locked too.
        LockAll();
        bigOurBossPanel.miniBoss.GetComponent<Boss>().TalkOn = true;
        bigOurBossPanel.miniBoss.gameObject.SetActive(false);
        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.RoomBGMClip);
        //여기부터 각각 fsm
        if (CheckPhaseClear(1))
            LoadFsm1Info();
        else
        {
            // Each phase is saved only after its coroutine finishes, so quitting mid-phase replays
            // that phase from its start on the next launch. Earlier phases are rebuilt in order
            // because later phases index myHaveHeroes[0] and [1] and expect the state their
            // LoadFsm methods set.
            yield return StartCoroutine(tutorialFsm1());
            SetClearTutorialPhase(1);
        }

        if (CheckPhaseClear(2))
            LoadFsm2Info();
        else
        {
            yield return StartCoroutine(tutorialFsm2());
            SetClearTutorialPhase(2);
        }

        if (CheckPhaseClear(3))
            LoadFsm3Info();
        else
        {
            yield return StartCoroutine(tutorialFsm3());
            SetClearTutorialPhase(3);
        }

        if (CheckPhaseClear(4))
            LoadFsm4Info();
        else
        {
            yield return StartCoroutine(tutorialFsm4());
            SetClearTutorialPhase(4);
        }

        if (CheckPhaseClear(5))
            LoadFsm5Info();
        else
        {
            yield return StartCoroutine(tutorialFsm5());
            SetClearTutorialPhase(5);
        }

        if (CheckPhaseClear(6))
            LoadFsm6Info();
        else
        {
            yield return StartCoroutine(tutorialFsm6());
            SetClearTutorialPhase(6);
        }

        if (CheckPhaseClear(7))
            LoadFsm7Info();
        else
        {
            yield return StartCoroutine(tutorialFsm7());
            SetClearTutorialPhase(7);
        }

    #endregion

        // If the game stops before TutoClear is written, the next launch runs tutorialProcess
        // again. Every phase then reports cleared, only the LoadFsm steps run, and the flow
        // reaches this point and sets the flag.
        UnLockAll(); //풀기
        bigOurBossPanel.miniBoss.GetComponent<Boss>().TalkOn = false;
        isTutorialModeOn = false;
        ObscuredPrefs.SetBool("TutoClear", true);
    }

    //1: 보스 튜토리얼 대답
    private IEnumerator tutorialFsm1()
    {
        // Each DoDialogue is yielded, so the four boss lines play strictly one after another.
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.1")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.2")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.3")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.4")));


        // The camera moves to y -1.59 over 0.3 s while the top UI and the capacity text move up,
        // all linear. The later block with 0 targets puts all three back.
        bigOurBossPanel.MoveBossImg(Vector3.zero);
        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.DOMoveY(-1.59f, 0.3f).SetEase(Ease.Linear);
        CapacityTextRtrf.DOMoveY(1.59f, 0.3f).SetEase(Ease.Linear);

        UPUI.DOAnchorPosY(163, 0.3f).SetEase(Ease.Linear);
        CapacityTextRtrf.DOAnchorPosY(150, 0.3f).SetEase(Ease.Linear);

        // Hides the dialogue button image during the room explanation; its alpha is set back to
        // 0.5 after message 5.
        bigOurBossPanel.DialogueButtonImg.SetAlpha(0f);
        RoomExplainAnimObj.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        // Blinks each room mask once: hidden 0.5 s, then shown 0.5 s, so n masks take n seconds.
        // The inner loop runs once per mask.
        for (var i = 0; i < RoomExplainRoomMasks.Length; i++)
            for (var j = 0; j < 1; j++)
            {
                RoomExplainRoomMasks[i].SetActive(false);
                yield return new WaitForSeconds(0.5f);
                RoomExplainRoomMasks[i].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }


        RoomExplainAnimObj.SetActive(true);
        RoomExplainAnimObj.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear);
        bigOurBossPanel.returnBossImg();

        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.DOMoveY(0f, 0.3f).SetEase(Ease.Linear);
        CapacityTextRtrf.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear);
        UPUI.DOAnchorPosY(0f, 0.3f).SetEase(Ease.Linear);
        // Keeps mask 0 blinking while message 5 is on screen; it is stopped as soon as that
        // dialogue returns.
        tmpCor = StartCoroutine(DoBlank());

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.5")));
        StopCoroutine(tmpCor);

        bigOurBossPanel.DialogueButtonImg.SetAlpha(0.5f);
        RoomExplainAnimObj.SetActive(false);


        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.6"), true));
    }

    /// <summary>
    /// Nothing to rebuild: phase 1 only plays dialogue, and its camera and UI moves are put back
    /// before it ends.
    /// </summary>
    private void LoadFsm1Info()
    {
    }


    //2: 대기실, 얼스 1, 맵1만 남기고 
    private IEnumerator tutorialFsm2()
    {
        // Points at the world map button 7.3 units up; after the map opens the cursor slides down
        // to the battle button at y -8.
        myCursor.TouchCursorOn(Vector3.up * 7.3f);


        yield return new WaitforColButtonClicked(worldMapCollider, true);
        // closeLock is held true only between opening the map and pressing the battle button, and
        // is released before the battle starts.
        worldMap2.closeLock = true;
        myCursor.myTrf.DOMoveY(-8f, 0.3f);
        yield return new WaitforButtonClicked(BattleRoomGoBtn, true);
        worldMap2.closeLock = false;
        // Continues once GameManager's BackRoomAction fires, which is the step that brings play
        // back to the room.
        yield return new WaitForActionCall(Singleton<GameManager>.GetInstance.BackRoomAction);
        // The first battle is lost in its second wave, and a dead hero heals in no room, so it is
        // revived here as phase 6 does after the second battle.
        Singleton<GlobalUIManager>.GetInstance.revivalPanel.DoHeallAll();
        myCursor.CursorOff();
    }

    /// <summary>
    /// These are relative grants, unlike the absolute totals set by LoadFsm5Info and LoadFsm6Info.
    /// A resume past phase 6 ends with Money 880 and Diamond 46 whatever these lines added.
    /// </summary>
    private void LoadFsm2Info()
    {
        Singleton<DataManager>.GetInstance.Money.PlusValue(180);
        Singleton<DataManager>.GetInstance.Diamond.PlusValue(8);
        Singleton<GlobalUIManager>.GetInstance.stageSelectMap
            .stageEarths[0]
            .battleFieldInformation[0]
            .StageInformations[0].SetIsClearAlready();
    }


    //루비 병원으로
    private IEnumerator tutorialFsm3()
    {
        // Zero HP gives hero 0 something to heal in this phase; SetHPGage makes the room gauge
        // show it at once.
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP = 0;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.SetHPGage();

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.7")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.8"), true));

        UnLockHeroMove();
        // Restricts hero 0 to the hospital area while the drag cursor runs from the hero to it.
        // The wait ends on the Healing state, not on the drop itself.
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.OneRoomModeOn(AreaManager.GetInstance.hospitalArea);
        myCursor.DragCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.HeroTrf, AreaManager.GetInstance.hospitalArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState ==HeroRoomState.Healing);
        LockHeroMove();
        myCursor.CursorOff();


        // Full HP is tested before and after each bubble, so the loop exits without waiting again
        // if healing finishes in between. Each pass waits for the healing bubble to appear, points
        // at the hero until it goes away, then checks again. The test is exact equality with
        // GetFullHp.
        while (true)
        {
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP ==
                Singleton<DataManager>.GetInstance.myHaveHeroes[0].GetFullHp())
                break;
            yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.healingMalpoong.isMalpoongOn);
            myCursor.TouchCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.HeroTrf.position);
            yield return new WaitBoolTrue(() => !Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.healingMalpoong.isMalpoongOn);
            myCursor.CursorOff();
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP ==
                Singleton<DataManager>.GetInstance.myHaveHeroes[0].GetFullHp())
                break;
        }
    }

    /// <summary>
    /// Puts hero 0 in the state tutorialFsm3 ends with: full HP and Healing, saved, then placed in
    /// the room through LoadRoomPosi and AreaFall.
    /// </summary>
    private void LoadFsm3Info()
    {
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP =
            Singleton<DataManager>.GetInstance.myHaveHeroes[0].GetFullHp();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.SetHPGage();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState = HeroRoomState.Healing;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].SaveMyState();

        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.LoadRoomPosi();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.AreaFall();
    }


    //봄으로 옮겨서 경험치 주기
    private IEnumerator tutorialFsm4()
    {
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.9"), true));
        UnLockHeroMove();
        // Same drag pattern as the hospital step, aimed at the GYM area; the wait ends when the
        // state becomes Training.
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.OneRoomModeOn(AreaManager.GetInstance.GYMArea);
        myCursor.DragCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.HeroTrf, AreaManager.GetInstance.GYMArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState ==
                                              HeroRoomState.Training);
        myCursor.CursorOff();
        LockHeroMove();
        // Level must reach exactly 2 for this wait to end.
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].Level == 2);

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.10")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.11"), true));

        // Second hospital trip; the phase ends only when HP equals GetFullHp again after training.
        UnLockHeroMove();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.OneRoomModeOn(AreaManager.GetInstance.hospitalArea);
        myCursor.DragCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.HeroTrf, AreaManager.GetInstance.hospitalArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState ==
                                              HeroRoomState.Healing);
        myCursor.CursorOff();
        LockHeroMove();
        yield return new WaitBoolTrue(() =>
            Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP ==
            Singleton<DataManager>.GetInstance.myHaveHeroes[0].GetFullHp());
    }

    /// <summary>
    /// Rebuilds the end of phase 4: level 2, full HP and Healing. SaveAllData is used instead of
    /// SaveMyState because the level changes too, and LevelTextSet refreshes the shown level.
    /// </summary>
    private void LoadFsm4Info()
    {
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].Level = 2;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].nowHP =
            Singleton<DataManager>.GetInstance.myHaveHeroes[0].GetFullHp();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState = HeroRoomState.Healing;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].SaveAllData();

        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.LevelTextSet();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.SetHPGage();

        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.LoadRoomPosi();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.AreaFall();

    }


    //새로운 몬스터 배우기, 집으로 보내기
    private IEnumerator tutorialFsm5()
    {
        // Grants 200 diamonds up front; LoadFsm5Info later sets the total to 8 instead of
        // repeating this grant.
        Singleton<DataManager>.GetInstance.Diamond.PlusValue(200);

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.12"), true));
        // The cursor follows the three clicks in order, dictionary, gotcha, add, tweening between
        // fixed world positions over 0.3 s.
        myCursor.TouchCursorOn(new Vector3(-4.3f, -10f));
        yield return new WaitforButtonClicked(dictionaryButton, true);
        myCursor.myTrf.DOMove(new Vector2(-15f, 5f), 0.3f);
        yield return new WaitforButtonClicked(gotchaButton, true);
        myCursor.myTrf.DOMove(new Vector2(-11f, -8f), 0.3f);
        yield return new WaitforButtonClicked(addButton, true);
        myCursor.CursorOff();
        // Continues once monsterGetPanel raises HeroGetEvent; from here on the new hero is
        // addressed as myHaveHeroes[1].
        yield return new WaitForActionCall(monsterGetPanel.HeroGetEvent);

        myCursor.TouchCursorOn(new Vector3(-12.42f, -10f, 0));
        yield return new WaitforButtonClicked(goHomeButton, true);
        myCursor.myTrf.DOMove(shelterButtonCol.transform.position, 0.3f);
        yield return new WaitforColButtonClicked(shelterButtonCol, true);
        myCursor.CursorOff();
        yield return new WaitForSeconds(0.3f);
        // Drags from the first shelter preview into the flight area; success is read from hero 1
        // reaching Waiting.
        myCursor.DragCursorOn(AreaManager.GetInstance.myShelter.shelterPreviews[0].heroTrf, AreaManager.GetInstance.flightArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[1].myState ==
                                              HeroRoomState.Waiting);
        myCursor.CursorOff();
        LockHeroMove();
        myCursor.TouchCursorOn(shelterCloseButtonCol.transform.position);
        yield return new WaitforColButtonClicked(shelterCloseButtonCol, true);
        myCursor.CursorOff();

        // Hero 1's collider stays off until tutorialFsm6 turns it back on, so only hero 0 can be
        // picked up in the next drag. Hero movement stays unlocked when this phase ends.
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].myRoomHero.GetComponent<Collider2D>().enabled = false;
        UnLockHeroMove();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.OneRoomModeOn(AreaManager.GetInstance.flightArea);
        myCursor.DragCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.HeroTrf, AreaManager.GetInstance.flightArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState ==
                                              HeroRoomState.Waiting);
        myCursor.CursorOff();
    }

    private void LoadFsm5Info()
    {
        // The absolute value 8 replaces the 200 diamonds granted in tutorialFsm5.
        Singleton<DataManager>.GetInstance.Diamond.SetValue(8);
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myState = HeroRoomState.Waiting;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].Xposi = -1;
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].SaveAllData();

        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.LevelTextSet();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.SetHPGage();

        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.LoadRoomPosi();
        Singleton<DataManager>.GetInstance.myHaveHeroes[0].myRoomHero.AreaFall();

        // The lines below address myHaveHeroes[1] right after AddHero, so they expect the added
        // hero at that index.
        Singleton<DataManager>.GetInstance.AddHero(24);
        Singleton<GlobalUIManager>.GetInstance.NewIconOff();

        Singleton<DataManager>.GetInstance.myHaveHeroes[1].myState = HeroRoomState.Waiting;
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].SetHpFull();
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].Xposi = 1;
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].SaveAllData();

        // Takes hero 1's room object from the pool indexed by its myUniqueHeroNumber, then
        // initializes it and refreshes its gauge.
        var hero = AreaManager.GetInstance.myRoomHeroes[Singleton<DataManager>.GetInstance.myHaveHeroes[1].myUniqueHeroNumber].PopObject();
        hero.Init(1);
        hero.SetHPGage();
    }


    //2번째 몬스터로 맵 깨기
    private IEnumerator tutorialFsm6()
    {
        // Locks again after phase 5 left movement open, and switches hero 1's collider back on
        // after phase 5 turned it off.
        LockHeroMove();
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].myRoomHero.GetComponent<Collider2D>().enabled = true;

        // Same battle round trip as phase 2, except the cursor starts on the world map collider's
        // own position.
        myCursor.TouchCursorOn(worldMapCollider.transform.position);
        yield return new WaitforColButtonClicked(worldMapCollider, true);
        worldMap2.closeLock = true;
        myCursor.myTrf.DOMoveY(-8f, 0.3f);
        yield return new WaitforButtonClicked(BattleRoomGoBtn, true);
        worldMap2.closeLock = false;
        yield return new WaitForActionCall(Singleton<GameManager>.GetInstance.BackRoomAction);

        Singleton<GlobalUIManager>.GetInstance.revivalPanel.DoHeallAll();
        myCursor.CursorOff();
    }

    private void LoadFsm6Info()
    {
        // Absolute totals 880 and 46 override any earlier grants when resuming. SetClear marks the
        // whole first earth, not only the first stage that LoadFsm2Info marks.
        Singleton<DataManager>.GetInstance.Money.SetValue(880);
        Singleton<DataManager>.GetInstance.Diamond.SetValue(46);
        Singleton<GlobalUIManager>.GetInstance.stageSelectMap
            .stageEarths[0].SetClear();
    }


    /// <summary>
    /// Empty like LoadFsm1Info; after a cleared phase 7, tutorialProcess goes straight to its final
    /// unlock.
    /// </summary>
    private void LoadFsm7Info()
    {
    }


    //벽돌광산
    private IEnumerator tutorialFsm7()
    {
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.13"), true));

        myCursor.TouchCursorOn(upgradeUIOnButton.transform.position);
        yield return new WaitforColButtonClicked(upgradeUIOnButton, true);
        myCursor.CursorOff();
        // A 0.4 s pause before pointing at the upgrade button. That button's position goes through
        // GetV3Z0, while collider button positions are used as they are.
        yield return new WaitForSeconds(0.4f);
        myCursor.TouchCursorOn(upgradeButton.transform.position.GetV3Z0());
        yield return new WaitforButtonClicked(upgradeButton, true);
        myCursor.CursorOff();
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.14")));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.15"), true));
        myCursor.TouchCursorOn(upgradeUIOffButton.transform.position);
        yield return new WaitforButtonClicked(upgradeUIOffButton, true);
        myCursor.CursorOff();
        UnLockHeroMove();
        Singleton<DataManager>.GetInstance.myHaveHeroes[1].myRoomHero.OneRoomModeOn(AreaManager.GetInstance.mineArea);
        myCursor.DragCursorOn(Singleton<DataManager>.GetInstance.myHaveHeroes[1].myRoomHero.HeroTrf, AreaManager.GetInstance.mineArea.myTrf.position);
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.myHaveHeroes[1].myState == HeroRoomState.Mining);
        myCursor.CursorOff();

        LockHeroMove();
        // Snapshot taken before the wait, so the phase ends on the first money gain after hero 1
        // starts mining and not on any earlier balance.
        var beforeMoney = Singleton<DataManager>.GetInstance.Money.GetValue();
        yield return new WaitBoolTrue(() => Singleton<DataManager>.GetInstance.Money.GetValue() > beforeMoney);

        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.16")));
        yield return StartCoroutine(bigOurBossPanel.BossMoveAnimation());

        // Ends the last phase with the same purchase restores that Init runs once the tutorial is
        // cleared.
        DoRestore();
    }

    #region 돋보기 유틸리티

    /// <summary>
    /// Endless loop with a one-second cycle on mask 0; only StopCoroutine through tmpCor ends it.
    /// </summary>
    private IEnumerator DoBlank()
    {
        while (true)
        {
            RoomExplainRoomMasks[0].SetActive(false);
            yield return new WaitForSeconds(0.5f);
            RoomExplainRoomMasks[0].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion

    #region 룬 튜토리얼

    private IEnumerator RuneTutorial()
    {
        // Free mode of the capsule panel covers the whole rune tutorial; SetPayMode at the end
        // switches it back.
        Singleton<GameManager>.GetInstance.runeDictionaryPanel.capsulePanel.SetFreeMode();

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("TutorialRune.Message.1"), false));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("TutorialRune.Message.2"), true));

        // The cutton object is shown with its image at half alpha for the first click, then made
        // transparent while it stays active through the add step.
        tutorialCutton.SetActive(true);
        tutorialCuttonImg.SetAlpha(0.5f);
        yield return new WaitforButtonClicked2(DictionaryBtn, true);
        tutorialCuttonImg.SetAlpha(0f);
        yield return new WaitForSeconds(0.4f);
        yield return new WaitforButtonClicked2(RuneBtn, true);
        // The 0.31 s waits space each click from the previous one before the next button is
        // awaited.
        yield return new WaitForSeconds(0.31f);
        yield return new WaitforButtonClicked2(RuneAddPanelBtn, true);
        yield return new WaitForSeconds(0.31f);
        yield return new WaitforButtonClicked2(RuneAddBtn, true);
        // The cleared flag is stored before the equip steps, so RuneTutoChecker will not restart
        // the tutorial even if those steps are never finished.
        ObscuredPrefs.SetBool("RuneTutoClear", true);
        tutorialCutton.SetActive(false);

        // The equip steps start only after runeGetPanel's tmpEvent fires.
        yield return new WaitForActionCall(Singleton<GameManager>.GetInstance.runeDictionaryPanel.capsulePanel.runeGetPanel.tmpEvent);

        tutorialCutton.SetActive(true);
        // Targets the last entry of activeRuneSlotList; the list must be non-empty here, or the
        // index becomes -1.
        yield return new WaitforButtonClicked2(Singleton<GameManager>.GetInstance.runeSlotsPanel.activeRuneSlotList[Singleton<GameManager>.GetInstance.runeSlotsPanel.activeRuneSlotList.Count - 1].GetComponent<Button>(), true);
        yield return new WaitForSeconds(0.21f);
        yield return new WaitforButtonClicked2(RuneEquipBtn, true);
        tutorialCutton.SetActive(false);

        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("TutorialRune.Message.3"), false));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("TutorialRune.Message.4"), false));
        yield return StartCoroutine(bigOurBossPanel.DoDialogue(Singleton<LocaleManager>.GetInstance.GetValue("TutorialRune.Message.5"), true));

        Singleton<GameManager>.GetInstance.runeDictionaryPanel.capsulePanel.SetPayMode();
    }
    #endregion
}
