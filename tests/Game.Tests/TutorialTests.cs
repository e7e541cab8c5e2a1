/*
 * Drives the first-run tutorial, the rune tutorial and the commander's dialogue panel through the
 * taps and drags a player would make, advancing simulated time with Run and Engine.RunUntil
 * between them. The saved TutorialClearPhase, read through Phase, is what the tests follow: each
 * step must raise it, and a restart must rebuild the end state of the phases it skips. Helpers
 * wait for a line to be fully typed before tapping, fight a battle to its end, and tap heroes or
 * buttons with built pointer events. Every test ends by checking that the engine logged no
 * exceptions.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The first-run tutorial, the rune tutorial and the commander's dialogue, driven by the taps they ask for.</summary>
public class TutorialTests : GameTest {
    [Fact]
    public void DialogueTypesWithAVoiceTapsAdvanceAndTheCommanderMovesAway() {
        StartGame();
        var tutorial = Tutorial;
        var panel = tutorial.bigOurBossPanel;
        var voice = Singleton<SoundManager>.GetInstance.comaTalkSound.clip;
        var tap = panel.DialogueButtonImg.GetComponent<UnityEngine.UI.Button>();
        var line = Singleton<LocaleManager>.GetInstance.GetValue("Tutorial.Message.1");
        tutorial.StartCoroutine(panel.DoDialogue(line, true));
        // After 0.6 s of typing, the line must be only partly shown (at least one character and
        // fewer than all of them), with the boss still in Speak.
        Run(0.6f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.InRange(panel.dialogueText.text.Length, 1, line.Length - 1);
        Assert.Equal("Speak", panel.bossAnim.CurrentState);
        // A tap during typing shows the full line at once and returns the boss to Idle; the next
        // tap closes the panel.
        tap.onClick.Invoke();
        Run(0.1f);
        Assert.Equal(line, panel.dialogueText.text);
        Assert.Equal("Idle", panel.bossAnim.CurrentState);
        // The voice clip is counted among the effect source's one-shots: at least 3 for the 0.6 s
        // of typing, and never more than the line's non-space characters.
        Assert.InRange(Singleton<SoundManager>.GetInstance.EffectAudioSource.oneShots.Count(c => c == voice), 3, line.Count(ch => ch != ' '));
        tap.onClick.Invoke();
        Run(0.5f);
        Assert.False(panel.gameObject.activeSelf);

        tutorial.StartCoroutine(panel.DoDialogue(line));
        Run(3);
        tap.onClick.Invoke();
        // After about 2 s of BossMoveAnimation, the commander sits at anchored position (-506,
        // 970) with size 230 × 268, the mini commander is shown and the big panel is hidden.
        tutorial.StartCoroutine(panel.BossMoveAnimation());
        Run(2);
        Assert.Equal(new Vector2(-506, 970), panel.BossTrf.anchoredPosition);
        Assert.Equal(new Vector2(230, 268), panel.BossTrf.sizeDelta);
        Assert.True(panel.miniBoss.activeSelf);
        Assert.False(panel.gameObject.activeSelf);

        var cursor = tutorial.myCursor;
        // Touch mode puts the cursor at the given point with its animator running.
        cursor.TouchCursorOn(new Vector3(1, 2, 0));
        Assert.True(cursor.gameObject.activeSelf && cursor.myAnim.enabled);
        Assert.Equal(new Vector3(1, 2, 0), cursor.transform.position);
        // Drag mode stops the animator, shows the pressed sprite and slides from the first point
        // to the second; 2 s later the cursor is at (0, -5, 0).
        cursor.DragCursorOn(Vector3.zero, new Vector3(0, -5, 0));
        Run(0.5f);
        Assert.False(cursor.myAnim.enabled);
        Assert.Equal(cursor.downSprite, cursor.myRen.sprite);
        Run(1.5f);
        Assert.Equal(new Vector3(0, -5, 0), cursor.transform.position);
        // a new drag replaces the running one, and the touch mode stops it
        cursor.DragCursorOn(new Vector3(3, 0, 0), new Vector3(3, 5, 0));
        Run(0.5f);
        // Half a second into the new drag, the cursor is back at its new start point at full
        // alpha, so the earlier slide no longer moves it.
        Assert.Equal((new Vector3(3, 0, 0), 1f), (cursor.transform.position, cursor.myRen.color.a));
        Run(1.5f);
        Assert.Equal(new Vector3(3, 5, 0), cursor.transform.position);
        // Three seconds after switching to touch mode, the cursor still sits at the touch point at
        // full alpha, so the drag has stopped.
        cursor.TouchCursorOn(new Vector3(1, 2, 0));
        Run(3);
        Assert.Equal(new Vector3(1, 2, 0), cursor.transform.position);
        Assert.Equal(1f, cursor.myRen.color.a);
        cursor.CursorOff();
        Assert.False(cursor.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    Tutorial1 Tutorial => Singleton<GameManager>.GetInstance.TutorialManager;
    /// <summary>
    /// -1 is the default, which is what a start shows before phase 0 has been saved.
    /// </summary>
    static int Phase => ObscuredPrefs.GetInt("TutorialClearPhase", -1);

    /// <summary>Reads the commander's lines (Tutorial.Message.n) to their end, a tap each to go on.</summary>
    void Talk(params int[] lines) => Say("Tutorial.Message.", lines);
    /// <summary>
    /// Waits up to 20 s for each line to be shown in full with the boss idle, so that no tap lands
    /// mid-typing, where it would only finish the text. The two frames after each tap let the panel
    /// take up the next line.
    /// </summary>
    void Say(string prefix, params int[] lines) {
        var panel = Tutorial.bigOurBossPanel;
        var tap = panel.DialogueButtonImg.GetComponent<UnityEngine.UI.Button>();
        foreach (var n in lines) {
            var line = Singleton<LocaleManager>.GetInstance.GetValue(prefix + n);
            Assert.True(Engine.RunUntil(() => panel.gameObject.activeInHierarchy && panel.bossAnim.CurrentState == "Idle" && panel.dialogueText.text == line, 20), "no line " + n);
            tap.onClick.Invoke();
            Engine.RunFrames(2);
        }
        // The last half second lets the panel close or hand over to the step that follows.
        Run(0.5f);
    }

    /// <summary>
    /// Sends the same pointer event, at the hero's own position, to the down handler and then the
    /// click handler, as one tap would, then runs half a second for the result.
    /// </summary>
    static void Tap(RoomHeroes hero) {
        var e = Pointer(hero.transform.position);
        hero.OnPointerDown(e);
        hero.OnPointerClick(e);
        Run(0.5f);
    }

    /// <summary>Fights the battle, tapping Next after each wave and Home on the win panel (a lost one goes home by
    /// itself), until the tutorial goes on.</summary>
    void FightAndGoHome() {
        var ui = Singleton<GlobalUIManager>.GetInstance;
        int phase = Phase;
        // Gives the battle at most 180 s of simulated time in 0.5 s steps and stops as soon as the
        // saved phase changes; if it never changes, the caller's phase assertion fails.
        for (float t = 0; t < 180 && Phase == phase; t += 0.5f) {
            Run(0.5f);
            // isPhaseWait marks the pause between waves, where Next must be pressed before the
            // fight goes on.
            if (ui.phaseClearPanel.isPhaseWait) ui.phaseClearPanel.ClickNextButton();
            if (ui.winPanel.gameObject.activeSelf) ui.winPanel.GoBaseRoom();
        }
    }

    /// <summary>A finger on a button, as a player taps it.</summary>
    static void Press(UnityEngine.UI.Button button) => button.OnPointerClick(new PointerEventData(null));
    static void Press(BoxColliderButton button) => button.OnPointerClick(new PointerEventData(null));

    [Fact]
    public void FirstRunPlaysTheOpeningAndTheStepsSavingEachPhase() {
        StartGame();
        var data = Singleton<DataManager>.GetInstance;
        var ui = Singleton<GlobalUIManager>.GetInstance;
        Assert.True(Tutorial.isTutorialModeOn);
        // Twenty-one seconds into the opening, the phase is still unsaved and the opening's camera
        // holds at (1000, 54, -10); phase 0 must then follow within 20 s.
        Run(21);
        Assert.Equal(-1, Phase);
        Assert.Equal(new Vector3(1000, 54, -10), Tutorial.onceOpening.CamTrf.position);
        Assert.True(Engine.RunUntil(() => Phase == 0, 20));
        // from here on only each step's own button answers; the others are locked or hidden
        Press(Tutorial.worldMapCollider);
        Press(Tutorial.dictionaryButton);
        Run(1);
        // The locked taps left the world map closed and the swipe panel on Home, and the ad and
        // rune buttons stay hidden while the tutorial runs.
        Assert.False(Tutorial.worldMap2.isOn);
        Assert.Equal(ui.swipePanels.HomePanel, ui.swipePanels.TargetPanel);
        Assert.False(Tutorial.worldMap2.AdButtonObj.activeSelf || Tutorial.RuneBtn.gameObject.activeSelf);
        Talk(1, 2, 3, 4, 5, 6);
        Assert.True(Engine.RunUntil(() => Phase == 1, 5));
        Assert.True(Tutorial.myCursor.gameObject.activeSelf);
        // phase 2: the first battle, from the world map
        Press(Tutorial.worldMapCollider);
        Run(1);
        Assert.True(Tutorial.worldMap2.isOn);
        Press(Tutorial.BattleRoomGoBtn);
        FightAndGoHome();
        Assert.Equal(2, Phase);
        // the lone hero wins the first wave and loses the second: what LoadFsm2Info rebuilds, 180 gold, 8
        // diamonds, the first wave's reward taken and the stage not cleared
        var earth = ui.stageSelectMap.stageEarths[0];
        Assert.Equal((180, 8), (data.Money.GetValue(), data.Diamond.GetValue()));
        Assert.True(earth.battleFieldInformation[0].StageInformations[0].GetIsClearAlready());
        Assert.False(earth.battleFieldInformation[0].StageInformations[1].GetIsClearAlready() || earth.GetClear());
        // phase 3: the first hero is hurt; it is dragged to the hospital and its bubbles tapped
        var hero = data.myHaveHeroes[0];
        Talk(7, 8);
        Assert.True(Tutorial.myCursor.gameObject.activeSelf);
        // Dropping the hurt hero on the hospital sets it to Healing.
        DragTo(hero.myRoomHero, AreaManager.GetInstance.hospitalArea);
        Assert.Equal(HeroRoomState.Healing, hero.myState);
        // At most 30 rounds, each waiting up to 60 s; once phase 3 is saved, the wait returns at
        // once and the loop stops.
        for (int i = 0; i < 30 && Phase < 3; i++) {
            // the cursor points at the bubble to tap
            Engine.RunUntil(() => Tutorial.myCursor.gameObject.activeSelf || Phase == 3, 60);
            Tap(hero.myRoomHero);
        }
        Assert.Equal(3, Phase);
        // phase 4: trained to level 2 in the gym, then healed again
        Talk(9);
        DragTo(hero.myRoomHero, AreaManager.GetInstance.GYMArea);
        Assert.Equal(HeroRoomState.Training, hero.myState);
        // Up to 240 half-second steps, 120 s in all, tapping only while the training bubble is up,
        // until the hero reaches level 2.
        for (int i = 0; i < 240 && hero.Level < 2; i++) {
            Run(0.5f);
            if (hero.myRoomHero.trainingMalpoong.isMalpoongOn) Tap(hero.myRoomHero);
        }
        Assert.Equal(2, hero.Level);
        Talk(10, 11);
        DragTo(hero.myRoomHero, AreaManager.GetInstance.hospitalArea);
        Assert.Equal(HeroRoomState.Healing, hero.myState);
        for (int i = 0; i < 240 && Phase < 4; i++) {
            Run(0.5f);
            if (hero.myRoomHero.healingMalpoong.isMalpoongOn) Tap(hero.myRoomHero);
        }
        Assert.Equal(4, Phase);
        // phase 5: a hero drawn with diamonds, taken out of the shelter to the flight room
        Talk(12);
        Press(Tutorial.dictionaryButton);
        Run(0.5f);
        Press(Tutorial.gotchaButton);
        Run(0.5f);
        // The draw adds the second hero at the press, before the 8 s of its presentation are run.
        Press(Tutorial.addButton);
        Assert.Equal(2, data.myHaveHeroes.Count);
        Run(8);
        // AfterGetTouch dismisses the panel that shows the drawn hero.
        Tutorial.monsterGetPanel.AfterGetTouch();
        Run(2);
        Press(Tutorial.goHomeButton);
        Run(0.5f);
        Press(Tutorial.shelterButtonCol);
        Run(1);
        var preview = AreaManager.GetInstance.myShelter.shelterPreviews[0];
        var press = Pointer(preview.transform.position);
        preview.OnPointerDown(press);
        preview.OnBeginDrag(press);
        // The drop point lifts the preview by 6 minus its local height, so a preview at local y 1
        // is dragged 5 units up; the drawn hero then ends in Waiting.
        var drop = Pointer(preview.transform.position + Vector3.up * (6 - preview.transform.localPosition.y));
        preview.OnDrag(drop);
        preview.OnEndDrag(drop);
        Run(3);
        Assert.Equal(HeroRoomState.Waiting, data.myHaveHeroes[1].myState);
        Press(Tutorial.shelterCloseButtonCol);
        Run(1);
        DragTo(hero.myRoomHero, AreaManager.GetInstance.flightArea);
        Assert.True(Engine.RunUntil(() => Phase == 5, 5));
        // phase 6: the second battle, with both heroes
        Press(Tutorial.worldMapCollider);
        Run(1);
        Press(Tutorial.BattleRoomGoBtn);
        FightAndGoHome();
        Assert.Equal(6, Phase);
        // the two win all three waves (the first pays nothing twice): the totals that LoadFsm6Info sets
        Assert.Equal((880, 46), (data.Money.GetValue(), data.Diamond.GetValue()));
        Assert.True(earth.GetClear());
        // phase 7: the mine's upgrade, then a hero sent to dig
        Talk(13);
        Assert.True(Tutorial.myCursor.gameObject.activeSelf);
        Press(Tutorial.upgradeUIOnButton);
        Run(1);
        Assert.True(ui.myUpgradePanel.isUpgradePanelOn);
        // The mine's upgrade in this step costs 200 gold, taken at the press.
        var gold = data.Money.GetValue() - 200;
        Press(Tutorial.upgradeButton);
        Assert.Equal(gold, data.Money.GetValue());
        Talk(14, 15);
        Press(Tutorial.upgradeUIOffButton);
        Run(1);
        DragTo(data.myHaveHeroes[1].myRoomHero, AreaManager.GetInstance.mineArea);
        Assert.Equal(HeroRoomState.Mining, data.myHaveHeroes[1].myState);
        // in the tutorial a bubble waits for its tap
        var miner = data.myHaveHeroes[1].myRoomHero;
        Assert.True(Engine.RunUntil(() => miner.mineMalpoong.isMalpoongOn, 60));
        Tap(miner);
        // The bubble's tap pays out, lifting the money above what was left after the upgrade.
        Assert.True(data.Money.GetValue() > gold);
        Talk(16);
        Run(3);
        // Three seconds after the last line, the tutorial is marked cleared, phase 7 is saved and
        // the small commander stays on screen.
        Assert.True(ObscuredPrefs.GetBool("TutoClear"));
        Assert.Equal(7, Phase);
        Assert.False(Tutorial.isTutorialModeOn);
        Assert.True(Tutorial.bigOurBossPanel.miniBoss.activeSelf);
        // in the same session every button that the tutorial locked answers a tap again (past the
        // world map, what each does is left out here) and what it hid is back
        Press(Tutorial.worldMapCollider);
        Run(1);
        Assert.True(Tutorial.worldMap2.isOn);
        int heard = 0;
        foreach (var b in new[] { Tutorial.BattleRoomGoBtn, Tutorial.dictionaryButton, Tutorial.gotchaButton, Tutorial.addButton,
                     Tutorial.goHomeButton, Tutorial.upgradeButton, Tutorial.upgradeUIOffButton }) {
            // Clearing the persistent calls leaves only the counting listener, so each of the 7
            // buttons and the 3 colliders adds 1; a total of 10 shows that none is still locked.
            b.onClick.persistentCalls.Clear();
            b.onClick.AddListener(() => heard++);
            Press(b);
        }
        foreach (var b in new[] { Tutorial.shelterButtonCol, Tutorial.shelterCloseButtonCol, Tutorial.upgradeUIOnButton }) {
            b.m_MyEvent.persistentCalls.Clear();
            b.m_MyEvent.AddListener(() => heard++);
            Press(b);
        }
        Assert.Equal(10, heard);
        Assert.True(Tutorial.worldMap2.AdButtonObj.activeSelf && Tutorial.RuneBtn.gameObject.activeSelf);
        var money = data.Money.GetValue();
        // With the tutorial cleared, a restart loads the full save: the same money and both
        // heroes, and no tutorial mode.
        Restart();
        Assert.Equal(money, Singleton<DataManager>.GetInstance.Money.GetValue());
        Assert.Equal(2, Singleton<DataManager>.GetInstance.myHaveHeroes.Count);
        Assert.False(Tutorial.isTutorialModeOn);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AStartInTheMiddleResumesWithTheSkippedPhasesEndState() {
        StartGame();
        // Saving phase 6 and restarting skips the first six phases, so the start must set what
        // they would have left.
        ObscuredPrefs.SetInt("TutorialClearPhase", 6);
        Restart();
        var data = Singleton<DataManager>.GetInstance;
        Run(0.5f);
        Assert.Equal(880, data.Money.GetValue());
        Assert.Equal(46, data.Diamond.GetValue());
        // Hero 1 is the starting hero and hero 24 the drawn one; the first has been trained to
        // level 2.
        Assert.Equal(new[] { 1, 24 }, data.myHaveHeroes.Select(h => h.myUniqueHeroNumber));
        Assert.Equal(2, data.myHaveHeroes[0].Level);
        Assert.True(Singleton<GlobalUIManager>.GetInstance.stageSelectMap.stageEarths[0].GetClear());
        // phase 7 goes on from its first line
        Talk(13);
        Assert.True(Tutorial.myCursor.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RuneTutorialGivesAFreeRuneOnceFiveHeroesAreOwned() {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        var data = Singleton<DataManager>.GetInstance;
        // Heroes 2 to 5 join the starting hero, making the five that the rune tutorial waits for;
        // saving them keeps them through the restart.
        for (int k = 2; k <= 5; k++) data.AddHero(k);
        data.SaveAllHeroData();
        Restart();
        data = Singleton<DataManager>.GetInstance;
        // tutorialButton is an overlay that a step places over the button it asks for. DoInvoke
        // passes the tap through to targetBtn, so each wait checks that the overlay is up and on
        // the expected button.
        var proxy = Singleton<GlobalUIManager>.GetInstance.tutorialButton;
        var capsule = Singleton<GameManager>.GetInstance.runeDictionaryPanel.capsulePanel;
        Say("TutorialRune.Message.", 1, 2);
        // each tap goes through the overlay over the button that the step shows
        foreach (var button in new[] { Tutorial.DictionaryBtn, Tutorial.RuneBtn, Tutorial.RuneAddPanelBtn, Tutorial.RuneAddBtn }) {
            Assert.True(Engine.RunUntil(() => proxy.myObj.activeSelf && proxy.targetBtn == button, 5), button.name);
            proxy.DoInvoke();
            Run(0.1f);
        }
        Assert.True(ObscuredPrefs.GetBool("RuneTutoClear"));
        // The free rune has been given by the last of these taps, before its get panel shows.
        // After the panel is dismissed, the step points at the last active rune slot and then at
        // the equip button.
        Assert.Single(data.myHaveRunes);
        Assert.True(Engine.RunUntil(() => capsule.runeGetPanel.gameObject.activeSelf, 10));
        Run(3);
        capsule.runeGetPanel.AfterGetTouch();
        var slots = Singleton<GameManager>.GetInstance.runeSlotsPanel.activeRuneSlotList;
        Assert.True(Engine.RunUntil(() => proxy.myObj.activeSelf && proxy.targetBtn == slots[slots.Count - 1].GetComponent<UnityEngine.UI.Button>(), 5));
        proxy.DoInvoke();
        Assert.True(Engine.RunUntil(() => proxy.myObj.activeSelf && proxy.targetBtn == Tutorial.RuneEquipBtn, 5));
        proxy.DoInvoke();
        Say("TutorialRune.Message.", 3, 4, 5);
        // The free rune ends in the first rune slot of the first hero, and the capsule panel is
        // back in paying mode.
        Assert.Equal(data.myHaveRunes[0].runeNumber, data.myHaveHeroes[0].equipRunesData[0].runeNumber);
        Assert.True(capsule.payModeObj.activeSelf);
        Assert.False(Tutorial.bigOurBossPanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RuneTutorialWaitsForFiveHeroesAndComesOnlyOnce() {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        var data = Singleton<DataManager>.GetInstance;
        for (int k = 2; k <= 4; k++) data.AddHero(k);
        data.SaveAllHeroData();
        // With only four heroes, the rune dialogue must not start.
        Restart();
        Run(3);
        Assert.False(Tutorial.bigOurBossPanel.gameObject.activeSelf);
        Singleton<DataManager>.GetInstance.AddHero(5);
        Singleton<DataManager>.GetInstance.SaveAllHeroData();
        // With five heroes but RuneTutoClear already set, the tutorial does not repeat and no free
        // rune is given.
        ObscuredPrefs.SetBool("RuneTutoClear", true);
        Restart();
        Run(3);
        Assert.False(Tutorial.bigOurBossPanel.gameObject.activeSelf);
        Assert.Empty(Singleton<DataManager>.GetInstance.myHaveRunes);
    }
}
