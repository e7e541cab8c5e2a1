/*
 * Drives the game's world map and battles end to end through the test engine. Each test starts a
 * saved game with chosen heroes in the flight room, opens the map, fights, and then checks the
 * game's state, money, saved prefs and UI. StartWithFlight sets up and restarts the game,
 * GoToBattle presses Go and waits for the fight, and FightToTheEnd presses Next between waves
 * until the battle is over, so tests call them in that order. Time moves only through Run and
 * Engine.RunUntil, and every test ends by asserting that nothing was thrown since its setup.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The world map and the battle: start, waves and combat, bosses, skills, stage buffs, the end of a battle.</summary>
public class BattleTests : GameTest {
    /// <summary>
    /// Shortcuts to the game's singletons; as expression-bodied properties they read the current
    /// instance on every access, so they also follow the instances in use after Restart.
    /// </summary>
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static BattleManager Battle => BattleManager.GetInstance;
    static WorldMap2 Map => Singleton<GlobalUIManager>.GetInstance.stageSelectMap;

    /// <summary>A player past the tutorial with these hero kinds in the flight room.</summary>
    void StartWithFlight(params int[] kinds) {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        ObscuredPrefs.SetBool("StageTutorial.IsClear", true);
        foreach (var k in kinds) Data.AddHero(k);
        // Every owned hero is placed, including those the game started with: a listed kind goes to
        // the flight room as Waiting, any other goes back to the dictionary, and each state is
        // saved before the restart.
        foreach (var h in Data.myHaveHeroes) { h.myState = kinds.Contains(h.myUniqueHeroNumber) ? HeroRoomState.Waiting : HeroRoomState.InDictionary; h.SaveMyState(); }
        Data.SaveAllHeroData();
        Restart();
        // Whatever was thrown during setup and restart is dropped here, so a test's closing
        // Assert.Empty(Engine.Exceptions) covers only its own steps.
        Engine.Exceptions.Clear();
    }

    /// <summary>Opens the world map and presses Go, then runs until the fight has begun.</summary>
    void GoToBattle() {
        Map.OpenWorldMap();
        // Go is pressed one second after opening, the same wait after which the first test finds
        // Map.isOn true.
        Run(1);
        Map.GoBattleRoom();
        // The fight counts as begun once the state is Gaming and every hero is Walking or
        // Attacking. The limit given to RunUntil is 10 s.
        Engine.RunUntil(() => Battle.nowBattleState == BattleState.Gaming && Battle.HeroBattleUnits.BattleUnitList.All(u => u.myBattleState == HeroBattleState.Walking || u.myBattleState == HeroBattleState.Attacking), 10);
    }

    /// <summary>Fights on, pressing Next after each cleared wave, until the battle is over.</summary>
    void FightToTheEnd(float maxSeconds = 120) {
        var phaseClear = Singleton<GlobalUIManager>.GetInstance.phaseClearPanel;
        // Steps in half seconds, so the default 120 s allows up to 240 steps. It stops early on
        // GameOver and never fails by itself, which leaves callers to assert how the battle ended.
        for (float t = 0; t < maxSeconds && Battle.nowBattleState != BattleState.GameOver; t += 0.5f) {
            Run(0.5f);
            // A cleared wave leaves the battle in Wait with the phase clear panel waiting, and
            // pressing Next there starts the following wave; in any other Wait the loop just runs
            // on.
            if (Battle.nowBattleState == BattleState.Wait && phaseClear.isPhaseWait) phaseClear.ClickNextButton();
        }
    }

    [Fact]
    public void WorldMapShowsTheFirstUnclearedStageAndGoStartsTheBattle() {
        StartWithFlight(1, 2);
        Map.OpenWorldMap();
        Run(1);
        Assert.True(Map.isOn);
        Assert.Equal("WORLD 1", Map.worldText.text);
        Assert.Equal("Stage 1", Map.stageText.text);
        Assert.Equal(2, Map.EnemySetter.battleUnitList.Count);   // the first wave's first monster and the boss
        Assert.Equal(2, Map.HeroSetter.battleUnitList.Count);
        Assert.Single(Map.skillIconPoolManager.popList);   // both heroes share skill 1: one icon
        // The first stage's buffs are +20% good and -10% bad, the warrior and ranger values that
        // the damage test and the buff table test also use.
        Assert.Equal("+20%", Map.statPmPanel.goodStatPmUnit.statValueText.text);
        Assert.Equal("-10%", Map.statPmPanel.badStatPmUnit.statValueText.text);
        // each hero's arrow: up in UpColor for the warrior's good buff, down in DownColor for the ranger's bad one
        var arrows = Map.HeroSetter.battleUnitList.Zip(Map.HeroSetter.levelTextList, (u, t) => (u.myHeroData.myUniqueHeroNumber, t.myPmIcon)).OrderBy(a => a.Item1).Select(a => a.myPmIcon).ToList();
        // Zip pairs each hero unit with the level text at the same index, and ordering by hero
        // number puts hero 1 first, so arrows[0] is the warrior's and arrows[1] the ranger's. A z
        // angle of 0 points up and 180 points down.
        Assert.Equal(new[] { 0f, 180f }, arrows.Select(i => i.myTrf.localEulerAngles.z));
        Assert.Equal(new[] { arrows[0].UpColor, arrows[1].DownColor }, arrows.Select(i => i.myImg.color));
        // Guards the colour check above: if the two colours were equal, that check would pass
        // whichever way the arrows pointed.
        Assert.NotEqual(arrows[0].UpColor, arrows[0].DownColor);
        // and its level text stands at its gauge
        foreach (var (u, t) in Map.HeroSetter.battleUnitList.Zip(Map.HeroSetter.levelTextList))
            Assert.Equal(0f, Vector3.Distance(u.hpGage.transform.position, t.transform.position), 3);
        Map.GoBattleRoom();
        Run(3);
        Assert.Equal(RoomState.BattleRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.False(Map.isOn);
        Assert.Equal(BattleState.Gaming, Battle.nowBattleState);
        // The numbers are sorted before comparing, so only which heroes fought is checked, not
        // their order in the list.
        Assert.Equal(new[] { 1, 2 }, Battle.HeroBattleUnits.BattleUnitList.Select(u => u.myHeroData.myUniqueHeroNumber).OrderBy(n => n));
        Assert.Equal(2, Battle.MonsterBattleUnits.BattleUnitList.Count);
        Assert.True(Singleton<GlobalUIManager>.GetInstance.battleGage.gameObject.activeSelf);
        Assert.True(Battle.skillController.gameObject.activeSelf);
        // stageEarths[1] belongs to the first story stage. AStrongStageEndsInALoss expects
        // stageEarths[2] once Stage01 is cleared, and the endless mode shows the background of
        // stageEarths[0].
        Assert.Same(Map.stageEarths[1], Battle.TargetEarth);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoWithNoLivingHeroIsRefusedAndCloseClosesTheMap() {
        StartWithFlight(1);
        // Only the in-memory hero is marked dead, after the restart, so the flight room has no
        // living hero when Go is pressed.
        Data.myHaveHeroes[0].isDead = true;
        Map.OpenWorldMap();
        Run(1);
        Map.GoBattleRoom();
        Run(0.5f);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<PopUpText>(), p => p.myText.text == "A hero must be in the flight room");
        Map.CloseWorldMap();
        Run(1);
        Assert.False(Map.isOn);
        // Closing turns off both the map's isOn and its GameObject.
        Assert.False(Map.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoBattleRoomInfiStartsTheEndlessMode() {
        StartWithFlight(1, 2);
        Map.OpenWorldMap();
        Run(1);
        Map.GoBattleRoomInfi();
        Run(3);
        Assert.True(Battle.isInfiMode);
        Assert.Equal(BattleState.Gaming, Battle.nowBattleState);
        Assert.Single(Battle.MonsterBattleUnits.BattleUnitList);   // one random monster a phase
        Assert.True(Map.stageEarths[0].stageBackGround.activeSelf);
        // as the first battle of the run, the first phase won pays the endless reward and Next goes on
        Engine.RunUntil(() => Battle.nowBattleState == BattleState.Wait, 60);
        Run(3);
        Assert.Equal(50, Data.Money.GetValue());
        UI.phaseClearPanel.ClickNextButton();
        Run(1);
        // nowPhase counts from 0, so 1 after Next means the second phase.
        Assert.Equal(1, Battle.nowPhase);
        Assert.Equal(BattleState.Gaming, Battle.nowBattleState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWeakStageIsWonWaveByWaveAndPaysItsRewards() {
        StartWithFlight(1, 2);
        GoToBattle();
        var phaseClear = Singleton<GlobalUIManager>.GetInstance.phaseClearPanel;
        // This waits for the first state other than Gaming; the asserts below then prove it is
        // Wait and not GameOver.
        Engine.RunUntil(() => Battle.nowBattleState != BattleState.Gaming, 60);
        // the first wave is cleared: its reward is paid once and the phase clear panel waits for Next
        Assert.Equal(BattleState.Wait, Battle.nowBattleState);
        Assert.True(phaseClear.isPhaseWait);
        Run(3);
        // Clearing the first wave pays 100 money and 8 diamonds. The win later brings the totals
        // to 300 and 38, so the rest of the stage adds 200 money and 30 diamonds.
        Assert.Equal(100, Data.Money.GetValue());
        Assert.Equal(8, Data.Diamond.GetValue());
        Assert.True(ObscuredPrefs.GetBool("StoryPhaseReward.1-1-1"));
        phaseClear.ClickNextButton();
        Run(1);
        Assert.Equal(1, Battle.nowPhase);
        Assert.True(Battle.BossExplainFrame.gameObject.activeSelf || Battle.warningImage.gameObject.activeSelf);   // the boss's intro
        FightToTheEnd();
        Run(3);
        Assert.True(Singleton<GlobalUIManager>.GetInstance.winPanel.gameObject.activeSelf);
        Assert.Equal(300, Data.Money.GetValue());
        Assert.Equal(38, Data.Diamond.GetValue());
        // The win advances the saved phase target of Stage01 to 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("Stage01.PhaseTargetIndex"));
        // a hero's HP is saved as it changes
        var hero = Data.myHaveHeroes[0];
        // The key is the slot number followed by nowHP, for example 0nowHP for slot 0, and it must
        // hold the hero's current HP.
        Assert.Equal(hero.nowHP, ObscuredPrefs.GetFloat(hero.mySlotNumber + "nowHP"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AHitFollowsTheDamageFormulaAndAShieldTakesFourFifthsOff() {
        StartWithFlight(1);
        GoToBattle();
        var hero = Battle.HeroBattleUnits.BattleUnitList.Single();
        // Monsters carry hero numbers too; this picks the stage's unit numbered 1.
        var monster = Battle.MonsterBattleUnits.BattleUnitList.First(m => m.myHeroData.myUniqueHeroNumber == 1);
        // the monster's attack at level 1, against the hero's HP buff of the stage (+20% for warriors)
        float plain = hero.GetDamage(monster);
        // Worked: 3 / (1 + 0.2) = 2.5, the warrior's +20% HP buff dividing the incoming 3.
        Assert.Equal(3f / 1.2f, plain, 3);
        hero.SuperShieldOn(5);
        // With the shield a fifth is left: 2.5 × 0.2 = 0.5.
        Assert.Equal(plain * 0.2f, hero.GetDamage(monster), 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AStrongStageEndsInALoss() {
        StartWithFlight(1);
        // With Stage01 cleared, the next Go leads to the stronger stage of stageEarths[2].
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        GoToBattle();
        Assert.Same(Map.stageEarths[2], Battle.TargetEarth);
        FightToTheEnd();
        Assert.Equal(BattleState.GameOver, Battle.nowBattleState);
        Assert.True(Singleton<GlobalUIManager>.GetInstance.losePanel.gameObject.activeSelf);
        Assert.False(Singleton<GlobalUIManager>.GetInstance.winPanel.gameObject.activeSelf);
        Assert.True(Data.myHaveHeroes[0].isDead);
        // Nothing is paid for a loss, so money is still 0.
        Assert.Equal(0, Data.Money.GetValue());
        Assert.Empty(Engine.Exceptions);
    }

    // ---- the end of a battle ----

    static GlobalUIManager UI => Singleton<GlobalUIManager>.GetInstance;

    /// <summary>Wins the first stage's first phase and waits on the win panel.</summary>
    void WinFirstPhase(params int[] kinds) {
        StartWithFlight(kinds.Length == 0 ? new[] { 1, 2 } : kinds);
        GoToBattle();
        FightToTheEnd();
        Run(3);
        // The helper fails here if the battle was lost or has not ended after FightToTheEnd and 3
        // s more.
        Assert.True(UI.winPanel.gameObject.activeSelf);
    }

    [Fact]
    public void VictoryShowsTheRewardPaysTheVideoRewardAndGoesHomeAsAWin() {
        WinFirstPhase();
        Assert.Equal("+200", UI.winPanel.rewardMoneyText.text);
        long money = Data.Money.GetValue(), dia = Data.Diamond.GetValue();
        UI.winPanel.ClickRewardButton();
        Run(3);
        // The video reward pays eight times the shown +200, that is 1,600 money, plus 10 diamonds.
        Assert.Equal(money + 200 * 8, Data.Money.GetValue());
        Assert.Equal(dia + 10, Data.Diamond.GetValue());
        UI.winPanel.ClickRewardButton();   // once only
        Run(3);
        Assert.Equal(money + 200 * 8, Data.Money.GetValue());
        UI.winPanel.GoBaseRoom();
        Run(0.2f);
        Assert.Equal(RoomState.BattleRoom, Singleton<GameManager>.GetInstance.nowRoomState);   // the heroes warp out first
        // 3.2 s after GoBaseRoom the game is back in the base room.
        Run(3);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.False(UI.winPanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoNextStageWarpsIntoTheNextPhasesBattle() {
        WinFirstPhase();
        UI.winPanel.GoNextStage();
        Engine.RunUntil(() => Battle.nowBattleState == BattleState.Gaming, 10);
        Run(1);
        Assert.Equal(RoomState.BattleRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        // nowPhase is 0 again: the new battle starts at its first wave.
        Assert.Equal(0, Battle.nowPhase);
        Assert.Equal(new[] { 2, 2 }, Battle.MonsterBattleUnits.BattleUnitList.Select(u => u.myHeroData.Level));   // Stage01_2's first wave
        // The value is -0.2 rather than 0. Had the first stage's +0.2 stayed, the two would add up
        // to 0.
        Assert.Equal(-0.2f, Battle.heroBuffInformations.GetBuffListInformation(FightType.Warrior, StatType.HP).GetBuffValue(), 3);   // Stage01_2's buff alone
        Assert.False(UI.winPanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DefeatOffersOneReviveByVideoThenLeavingGoesHomeAsALoss() {
        StartWithFlight(1);
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        GoToBattle();
        FightToTheEnd();
        Run(1.5f);
        Assert.True(UI.losePanel.isContinueOn);
        UI.losePanel.DoContiunue();
        Assert.Equal(0f, Time.timeScale);   // the game pauses while the video plays
        Engine.RunFrames(3);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(BattleState.Gaming, Battle.nowBattleState);
        var hero = Battle.HeroBattleUnits.BattleUnitList.Single();
        Assert.Equal(hero.myHeroData.GetFullHp() * 0.2f, hero.myHeroData.nowHP, 3);
        Assert.False(hero.myHeroData.isDead);
        // beaten again, no second revive is offered: the panel goes home as a loss
        FightToTheEnd();
        // The revive is marked as used, so no second one is offered, and within 5 s the lose panel
        // takes the game home.
        Assert.True(Battle.isReviveUse);
        Run(5);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.False(UI.losePanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EscapeAsksAndYesGoesBackToTheBase() {
        StartWithFlight(1, 2);
        GoToBattle();
        Battle.DoEscapeAsk();
        // DoEscapeAsk pauses time while the question is open.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Go back to the base?", UI.popUpPanel.TitleText.text);
        // LCB is the Yes of the question. It restores the time scale at once, before any run.
        UI.popUpPanel.LCB();
        Assert.Equal(1f, Time.timeScale);
        Run(3);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAtTheBaseTheStageBuffIsRemovedAndTheRoomsComeBack() {
        StartWithFlight(3, 24);   // kinds whose room heroes have pools of their own
        var flight = AreaManager.GetInstance.flightArea;
        GoToBattle();
        // The buff entry is fetched once and read again after each return, so this same entry must
        // drop back to 0 every time.
        var hp = Battle.heroBuffInformations.GetBuffListInformation(FightType.Warrior, StatType.HP);
        Assert.Equal(0.2f, hp.GetBuffValue(), 3);   // the stage's good buff during the battle
        Battle.DoEscape();
        Run(4);
        Assert.Equal(0f, hp.GetBuffValue(), 3);
        Assert.Same(Singleton<SoundManager>.GetInstance.RoomBGMClip, Singleton<SoundManager>.GetInstance.BGMAudioSource.clip);
        Assert.True(UI.DownPanel.gameObject.activeSelf);
        Assert.False(Battle.skillController.gameObject.activeSelf);
        Assert.False(Battle.BattleRoom.activeSelf);
        // HaveHeroes holds slot numbers. The hero the game started with stays in the dictionary at
        // slot 0, so kinds 3 and 24 sit in slots 1 and 2, each once.
        Assert.Equal(new[] { 1, 2 }, flight.HaveHeroes.OrderBy(i => i));   // each hero once in its room
        // after a win too: the won phase's buff goes, not the next phase's
        GoToBattle();
        FightToTheEnd();
        Run(3);
        UI.winPanel.GoBaseRoom();
        Run(4);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.Equal(0f, hp.GetBuffValue(), 3);
        Assert.Equal(new[] { 1, 2 }, flight.HaveHeroes.OrderBy(i => i));
        // and after a loss, the team that went was the same two heroes
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        GoToBattle();
        // Both heroes go into the battle that is then lost, so a missing or doubled room hero
        // after the loss would show in the last assert.
        Assert.Equal(2, Battle.HeroBattleUnits.BattleUnitList.Count);
        FightToTheEnd();
        UI.losePanel.OutOfGame();
        Run(4);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.Equal(new[] { 1, 2 }, flight.HaveHeroes.OrderBy(i => i));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAtTheBaseTheBirdPanelShowsWhatTheRoomsEarnedDuringTheBattle() {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        ObscuredPrefs.SetBool("StageTutorial.IsClear", true);
        Data.AddHero(2); Data.AddHero(3);
        // This is the same setup as StartWithFlight, except that the third hero is put in
        // Training, so a room earns exp while the battle runs.
        var rooms = new[] { HeroRoomState.Waiting, HeroRoomState.Waiting, HeroRoomState.Training };
        for (int i = 0; i < 3; i++) { Data.myHaveHeroes[i].myState = rooms[i]; Data.myHaveHeroes[i].SaveMyState(); }
        Data.SaveAllHeroData();
        Restart();
        Engine.Exceptions.Clear();
        GoToBattle();
        // The battle runs for 20 s before the escape, so the rooms have time to earn.
        Run(20);
        Battle.DoEscape();
        Run(4);
        var bird = UI.birdPanel;
        Assert.True(bird.ExpTexts.Value > 0);
        Assert.True(bird.gameObject.activeSelf);
        // no room pet owned: no row shows a pet, and the pet panel stays hidden
        Assert.All(new[] { bird.HealignTexts, bird.ExpTexts, bird.GoldTexts }, t => Assert.False(t.PetObj.activeSelf));
        Assert.False(bird.PetPanelObj.activeSelf);
        Assert.Equal(191f, bird.HeroFightTextTrf.anchoredPosition.y);
        // with the gym's pet, the exp row shows it beside the pet panel
        bird.OffBirdPanel();
        Singleton<DataDictionary>.GetInstance.GetPet(2);
        GoToBattle();
        Run(20);
        Battle.DoEscape();
        Run(4);
        Assert.True(bird.gameObject.activeSelf);
        Assert.True(bird.ExpTexts.PetObj.activeSelf);
        Assert.False(bird.HealignTexts.PetObj.activeSelf);
        Assert.False(bird.GoldTexts.PetObj.activeSelf);
        Assert.True(bird.PetPanelObj.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFirstWonPhaseAsksForARatingOnce() {
        WinFirstPhase();
        UI.winPanel.GoBaseRoom();
        Run(4);
        Assert.Equal("Do you like the game?", UI.popUpPanel.TitleText.text);
        UI.popUpPanel.LCB();
        // LCB accepts: the rate link is recorded among the opened URLs and CheckRateUs is set.
        Assert.Contains(Startup.Instance.rateLinkAOS, Application.OpenedURLs);
        Assert.True(Singleton<GameManager>.GetInstance.CheckRateUs.GetValue());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LosingTwoFlightHeroesMayOfferToHealAllBackAtTheBase() {
        StartWithFlight(1, 2);
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        GoToBattle();
        FightToTheEnd();
        UI.losePanel.OutOfGame();
        Run(3);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        // Both flight heroes died in the lost fight, so CheckTwoHeroDie holds at the base.
        Assert.True(AreaManager.GetInstance.flightArea.CheckTwoHeroDie());
        Assert.Equal("Heal all heroes?", UI.popUpPanel.TitleText.text);   // a half chance, taken with this seed
        Assert.True(UI.revivalPanel.FireParticle.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HealAllOffersHealTheTeamThroughTheAdStandIn() {
        StartWithFlight(1, 2);
        Data.AddHero(3);   // a hero still in the dictionary, with no room hero
        // Every owned hero gets 0 HP and is marked dead, so the heal must also reach the
        // dictionary hero.
        foreach (var h in Data.myHaveHeroes) { h.nowHP = 0; h.SetDead(); }
        Assert.True(AreaManager.GetInstance.flightArea.CheckTwoHeroDie());
        // HealAllByAd asks first; LCB confirms, and one second later every hero is at full HP.
        UI.revivalPanel.HealAllByAd();
        UI.popUpPanel.LCB();
        Run(1);
        Assert.All(Data.myHaveHeroes, h => Assert.Equal(h.GetFullHp(), h.nowHP));
        foreach (var h in Data.myHaveHeroes) { h.nowHP = 0; h.SetDead(); }
        // HealAllByYoutube shows the fire particle while its question is open. Confirming heals
        // the team, clears isDead, hides the particle and leaves time at normal speed.
        UI.revivalPanel.HealAllByYoutube();
        Assert.True(UI.revivalPanel.FireParticle.activeSelf);
        UI.popUpPanel.LCB();
        Run(1);
        Assert.All(Data.myHaveHeroes, h => { Assert.Equal(h.GetFullHp(), h.nowHP); Assert.False(h.isDead); });
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.revivalPanel.FireParticle.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAtTheBaseTheHospitalsFullHpRollMayRefillTheFlightTeam() {
        StartWithFlight(2, 3);   // slot 0 stays in the dictionary: the flight room holds slots 1 and 2
        ObscuredPrefs.SetBool("Stage01.IsClear", true);   // the strong stage: the team gets hurt
        UnityEngine.Random.InitState(146);   // a seed whose roll falls under the hospital's full-HP chance (1% at level 1)
        GoToBattle();
        // Three seconds of the strong stage must have hurt someone before the escape.
        Run(3);
        Assert.Contains(Data.myHaveHeroes, h => h.nowHP < h.GetFullHp());
        Battle.DoEscape();
        Run(4);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Assert.Equal(new[] { 1, 2 }, AreaManager.GetInstance.flightArea.HaveHeroes.OrderBy(i => i));
        // Slot 0 never fought, so this checks that the two hurt flight heroes were refilled.
        Assert.All(Data.myHaveHeroes, h => Assert.Equal(h.GetFullHp(), h.nowHP));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StageBuffsAreRerolledFromTheWeightedTableAfterTheVideo() {
        StartWithFlight(1);
        Map.OpenWorldMap();
        Run(1);
        // The information is fetched before the reroll and read after it, so the reroll must
        // change this same object.
        var bi = Map.stageEarths[1].GetBattleFieldInformation();
        Map.StatChangeByAd();
        UI.popUpPanel.LCB();
        Run(0.5f);
        // The good and the bad buff never fall on the same fight type.
        Assert.NotEqual(bi.GoodBuff.fightType, bi.BadBuff.fightType);
        // good buffs come from the table's first half (rows 1-3), bad ones from its second (rows 4-6)
        var good = new[] { (FightType.Warrior, 0.2f), (FightType.Ranger, 0.1f), (FightType.Tank, 0.25f) };
        var bad = new[] { (FightType.Warrior, 0.1f), (FightType.Ranger, 0.1f), (FightType.Tank, 0.2f) };
        Assert.Contains((bi.GoodBuff.fightType, bi.GoodBuff.buffValue), good);
        // Bad buff values are negative, so they are negated to match the table, for example -0.1
        // against (Ranger, 0.1).
        Assert.Contains((bi.BadBuff.fightType, -bi.BadBuff.buffValue), bad);
        Assert.Equal("+" + bi.GoodBuff.buffValue * 100 + "%", Map.statPmPanel.goodStatPmUnit.statValueText.text);
        // No plus sign is added for the bad buff: its negative value brings the minus, for example
        // -0.1 × 100 gives -10%.
        Assert.Equal(bi.BadBuff.buffValue * 100 + "%", Map.statPmPanel.badStatPmUnit.statValueText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AShieldShotAtAHeroWhoseHpRanOutShieldsNoneAndGoesBackToItsPoolOnce() {
        StartWithFlight(1);
        GoToBattle();
        var hero = Battle.HeroBattleUnits.BattleUnitList.Single();
        var pool = Singleton<PoolingManager>.GetInstance.sheildBrightPoolManager;
        var shield = pool.PopObject();
        hero.myHeroData.nowHP = 0;
        shield.MissileShoot(hero.HeroTrf, hero);   // shot from beside the hero: it arrives at once
        Run(0.1f);
        // With HP at 0, the arriving shield adds nothing to superShieldCount.
        Assert.Equal(0, hero.superShieldCount);
        // Assert.Single with an item requires the shield exactly once in poolList, so returning it
        // twice would fail.
        Assert.Single(pool.poolList, shield);
        Assert.False(shield.myObj.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- skills ----

    static readonly UnityEngine.EventSystems.PointerEventData Tap = new UnityEngine.EventSystems.PointerEventData(null);

    /// <summary>A battle against the strong stage with hero 1 holding the given skill; returns its button.</summary>
    skillIcon BattleWithSkill(int skillNumber) {
        StartWithFlight(1);
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        // Set on the dictionary entry of kind 1 before Go, so the unit built for the battle
        // carries this skill.
        Singleton<DataDictionary>.GetInstance.HeroDataDictionary[1].mySkillNumber = skillNumber;
        GoToBattle();
        // the two lines are held apart, so that only the skill touches the units
        foreach (var u in Battle.HeroBattleUnits.BattleUnitList.Concat(Battle.MonsterBattleUnits.BattleUnitList)) u.myAIPath.canMove = false;
        // Hero 1 is the only hero in this battle, so index 0 is its unit.
        return Battle.HeroBattleUnits.BattleUnitList[0].mySkillBtn;
    }

    /// <summary>
    /// Reads the number before the slash of the SP text, for example 7 from 7/10.
    /// </summary>
    static int Sp => int.Parse(Battle.skillController.SpText.text.Split('/')[0]);

    [Fact]
    public void ASkillIsUsedWhenTheBattleRunsOffCooldownWithEnoughSp() {
        var icon = BattleWithSkill(1);   // Healing: 30% of full HP for 3 SP
        var hero = Battle.HeroBattleUnits.BattleUnitList[0].myHeroData;
        // HP is set to 10 first, so the heal can be checked as 10 plus 30% of full HP.
        hero.nowHP = 10;
        int sp = Sp;
        icon.OnPointerClick(Tap);
        Run(0.1f);
        Assert.Equal(10 + hero.GetFullHp() * 0.3f, hero.nowHP, 2);
        Assert.Equal(sp - 3, Sp);
        Assert.True(icon.isCool);
        icon.OnPointerClick(Tap);   // cooling down: nothing happens
        Assert.Equal(sp - 3, Sp);
        Battle.nowBattleState = BattleState.Wait;   // the cooldown waits while the battle does
        Run(6);
        Assert.True(icon.isCool);
        Battle.nowBattleState = BattleState.Gaming;
        // 0.1 s of Gaming before the pause and 5.5 s after it end the cooldown, while the 6 s
        // spent in Wait did not.
        Run(5.5f);
        Assert.False(icon.isCool);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReviveWithNoneDeadRefundsItsSpAndTooLittleSpChangesNothing() {
        var icon = BattleWithSkill(9);
        int sp = Sp;
        // With no dead hero, Revive gives its SP back and does not start cooling.
        icon.OnPointerClick(Tap);
        Run(0.1f);
        Assert.Equal(sp, Sp);
        Assert.False(icon.isCool);
        Battle.skillController.UseStat(sp - 2);   // 2 SP left, Revive costs 6
        icon.OnPointerClick(Tap);
        // Too little SP spends nothing, and a pop-up text says so.
        Assert.Equal(2, Sp);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<PopUpText>(), p => p.myText.text == "Not enough SP");
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Skills 1 (Healing) and 9 (Revive) are left out here because each has a test of its own
    /// above.
    /// </summary>
    [Theory]
    [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)] [InlineData(8)] [InlineData(10)]
    public void EachSkillDoesWhatItsCodeSays(int skill) {
        var icon = BattleWithSkill(skill);
        var hero = Battle.HeroBattleUnits.BattleUnitList[0];
        hero.myHeroData.nowHP = 10;
        var monsters = Battle.MonsterBattleUnits.BattleUnitList.ToList();
        var before = monsters.Select(m => m.myHeroData.nowHP).ToList();
        icon.OnPointerClick(Tap);
        Run(skill == 3 || skill == 6 ? 0.2f : 2.5f);
        switch (skill) {
            case 2: Assert.Equal(0.5f, Battle.heroBuffInformations.GetBuffListInformation(FightType.All, StatType.Atk).GetBuffValue(), 3); break;   // AttackBuff
            case 3: Assert.True(hero.superShieldCount > 0); break;                                                                             // Shield
            case 6: Assert.All(monsters, m => Assert.True(m.stunCount > 0)); break;                                                             // EarthQuake
            case 8: Assert.Equal(10 + hero.myHeroData.GetFullHp() * 0.6f, hero.myHeroData.nowHP, 2); break;                                    // SuperHealing
            default: Assert.True(monsters.Select(m => m.myHeroData.nowHP).Sum() < before.Sum()); break;                                        // SuperHit, Meteo, BloodRain, SharkMake
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BloodRainsItemRaisesItsShareOfFullHpATick() {
        var icon = BattleWithSkill(7);
        var dict = Singleton<DataDictionary>.GetInstance;
        var item = ScriptableObject.CreateInstance<ItemData>();
        item.myItemEnum = ItemEnum.SkillBuff;
        item.buffValue = 0.5f;
        dict.FieldItemDataDictionary = dict.FieldItemDataDictionary.Append(item).ToArray();
        var rain = dict.skillInformations[7].mySkillPoolManager;
        // The 0.5 SkillBuff item is given to every pooled rain object, the spare one included, and
        // then owned by the player through AddFieldItem.
        foreach (var p in rain.poolList.Append(rain.poolObject)) p.mySKillItem = item;
        Data.AddFieldItem(dict.FieldItemDataDictionary.Length - 1);
        var monsters = Battle.MonsterBattleUnits.BattleUnitList.ToList();
        var before = monsters.Select(m => m.myHeroData.nowHP).ToList();
        icon.OnPointerClick(Tap);
        Run(1.1f);
        // one tick: 2% of full HP, half as much again with the item
        for (int i = 0; i < monsters.Count; i++) Assert.Equal(before[i] - monsters[i].myHeroData.GetFullHp() * 0.03f, monsters[i].myHeroData.nowHP, 2);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- bosses: the boss world (Stage03) holds a phase a boss ----

    BattleUnit BossFight(int phase, int warrior = 1) {
        // Both earlier stages are cleared, and the saved phase target of Stage03 picks the boss: 1
        // the zombie, 2 the ghost, 3 the alien. The golem test leaves the target unset.
        StartWithFlight(warrior, 2);
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        ObscuredPrefs.SetBool("Stage02.IsClear", true);
        ObscuredPrefs.SetInt("Stage03.PhaseTargetIndex", phase);
        GoToBattle();
        // Single fails if the boss phase fields anything besides the boss.
        return Battle.MonsterBattleUnits.BattleUnitList.Single();
    }

    [Fact]
    public void TheGolemBossFreezesEveryHeroButTheRangers() {
        StartWithFlight(1, 2);
        ObscuredPrefs.SetBool("Stage01.IsClear", true);
        ObscuredPrefs.SetBool("Stage02.IsClear", true);
        Map.OpenWorldMap();
        Run(1);
        Map.GoBattleRoom();
        Engine.RunUntil(() => Battle.HeroBattleUnits.BattleUnitList.Any(h => h.myBattleState == HeroBattleState.CC), 12);   // 5 s after it came
        var heroes = Battle.HeroBattleUnits.BattleUnitList;
        Assert.IsType<BattleUnitGolemBoss>(Battle.MonsterBattleUnits.BattleUnitList.Single());
        Assert.Equal(HeroBattleState.CC, heroes.Single(h => h.tmpData.myFightType == FightType.Warrior).myBattleState);
        Assert.NotEqual(HeroBattleState.CC, heroes.Single(h => h.tmpData.myFightType == FightType.Ranger).myBattleState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheZombieBossSplitsInTwo() {
        var boss = BossFight(1);
        Assert.IsType<BattleUnitZombieBoss>(boss);
        Engine.RunUntil(() => Battle.MonsterBattleUnits.BattleUnitList.Count == 2, 12);
        var halves = Battle.MonsterBattleUnits.BattleUnitList;
        Assert.Equal(2, halves.Count);
        Assert.All(halves, z => Assert.IsType<BattleUnitZombieBoss>(z));
        Assert.Equal(halves[0].myHeroData.nowHP, halves[1].myHeroData.nowHP, 1);
        Assert.True(halves[0].myHeroData.nowHP < halves[0].myHeroData.GetFullHp() * 0.67f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheGhostBossFlingsHeroesNearItAndItsVictimsFightOnAsGhosts() {
        // Kind 33 goes in as the warrior, so the ghost it turns into can be told by its number.
        var boss = BossFight(2, 33);
        Assert.IsType<BattleUnitGhostBoss>(boss);
        var warrior = Battle.HeroBattleUnits.BattleUnitList.Single(h => h.tmpData.myFightType == FightType.Warrior);
        Engine.RunUntil(() => warrior.myBattleState == HeroBattleState.CC, 10);
        Assert.Equal(HeroBattleState.CC, warrior.myBattleState);   // flung away
        warrior.TimeBuff(StatType.AtkSpeed, 0.5f, 60);   // a timed buff runs as it falls
        var effects = Singleton<PoolingManager>.GetInstance.AttackBuffEffectPM;
        // The free effects are counted while the timed buff's effect is out, so one more must be
        // back once the victim is gone.
        int free = effects.poolList.Count;
        // HP 1 leaves the victim one hit from death.
        warrior.myHeroData.nowHP = 1;
        Engine.RunUntil(() => Battle.MonsterBattleUnits.BattleUnitList.Count == 2, 20);
        // the victim went back to its pool: its buff and the buff's effect went with it
        Assert.Equal(0f, warrior.myHeroData.GetBuffValue(StatType.AtkSpeed));
        Assert.Equal(free + 1, effects.poolList.Count);
        // The one monster besides the boss is the victim's ghost.
        var ghost = Battle.MonsterBattleUnits.BattleUnitList.Single(u => u != boss);
        Assert.False(ghost.isPlayer);
        Assert.Equal(33, ghost.myHeroData.myUniqueHeroNumber);
        Assert.Equal(33, warrior.tmpData.myUniqueNumber);   // hero 33's entry and its monster twin's know their number
        Assert.Equal(33, ghost.tmpData.myUniqueNumber);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheAlienBossAddsLasersAsItsHpFallsAndHitsTheWholeTeamEverySevenSeconds() {
        var boss = (BattleUnitBossAlien)BossFight(3);
        int Lasers() => UnityEngine.Object.FindObjectsOfType<LaserController>().Count(l => l.myBU == boss);
        Assert.Equal(1, Lasers());
        boss.myHeroData.nowHP = boss.myHeroData.GetFullHp() * 0.5f;
        // The laser count is read after SetHPGage has taken in the halved HP.
        boss.SetHPGage();
        Assert.Equal(2, Lasers());
        var heroes = Battle.HeroBattleUnits.BattleUnitList.ToList();
        // Heroes are set to full HP first, so any loss after the flash comes from the blast.
        foreach (var h in heroes) h.myHeroData.nowHP = h.myHeroData.GetFullHp();
        Engine.RunUntil(() => boss.FadeCutton.gameObject.activeSelf, 12);   // the blast: a white flash
        Assert.True(boss.FadeCutton.gameObject.activeSelf);
        Assert.All(heroes, h => Assert.True(h.myHeroData.nowHP < h.myHeroData.GetFullHp()));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Hero28TurnsItsFirstKillIntoAnAlly() {
        StartWithFlight(28);
        GoToBattle();
        var hero = Battle.HeroBattleUnits.BattleUnitList.Single(u => u.myHeroData.myUniqueHeroNumber == 28);
        Assert.IsType<BattleUnit28>(hero);
        // Before any kill, hero 28 fights alone.
        Assert.Single(Battle.HeroBattleUnits.BattleUnitList);
        // This waits up to 30 s for a second hero, or for the battle to leave Gaming; if no ally
        // came, the Single below fails.
        Engine.RunUntil(() => Battle.HeroBattleUnits.BattleUnitList.Count == 2 || Battle.nowBattleState != BattleState.Gaming, 30);
        var ally = Battle.HeroBattleUnits.BattleUnitList.Single(u => u != hero);
        Assert.True(ally.isPlayer);
        Assert.True(ally.myHeroData.isMonster);
        // The ally is one of the stage's monsters, numbered 1 or 2.
        Assert.Contains(ally.myHeroData.myUniqueHeroNumber, new[] { 1, 2 });
        Assert.Empty(Engine.Exceptions);
    }
}
