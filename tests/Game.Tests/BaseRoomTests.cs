using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The base rooms: idle work, boosts and fever, moving heroes, the shelter, hero information, commander talk.</summary>
public class BaseRoomTests : GameTest {
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static AreaManager Rooms => AreaManager.GetInstance;
    static Boss Commander => Singleton<GlobalUIManager>.GetInstance.boss;

    /// <summary>Presses a room hero, drags it to a point (over an object, as the raycast finds it) and lets go.</summary>
    static void Drag(RoomHeroes hero, Vector3 to, GameObject over = null, bool land = true) {
        var press = Pointer(hero.transform.position);
        hero.OnPointerDown(press);
        hero.OnBeginDrag(press);
        var e = Pointer(to, over);
        hero.OnDrag(e);
        hero.OnEndDrag(e);
        if (land) Run(3);
    }
    static void Tap(RoomHeroes hero) { var e = Pointer(hero.transform.position, hero.gameObject); hero.OnPointerDown(e); hero.OnPointerClick(e); }

    /// <summary>Opens a hero's information and presses its send button: the hero goes to the first room with space.</summary>
    static RoomHeroes Send(int slot) {
        Singleton<GlobalUIManager>.GetInstance.UnitInformationOn(slot);
        Singleton<GlobalUIManager>.GetInstance.UnitInformationWindow.SendRoom();
        Run(3);
        return Data.myHaveHeroes[slot].myRoomHero;
    }

    static void RunUntil(System.Func<bool> done) => Engine.RunUntil(done, 60f);
    /// <summary>A mine bubble's gold by the game's formula: mineral value, times 1.5 for silver and 2.25 for gold.</summary>
    static int MineGold(HeroData h, float boost = 1f) {
        int v = (int)(Rooms.mineArea.GetMineralValue(h) * boost);
        return h.lastMalPoongState == mineMalpoongState.Silver ? (int)(v * 1.5f) : h.lastMalPoongState == mineMalpoongState.Gold ? (int)(v * 2.25f) : v;
    }

    static void AssertClean() => Assert.Empty(Engine.Exceptions);

    [Fact]
    public void IdleWorkInTheMineGymAndHospitalPaysAndIsSaved() {
        // a ranger trains with missiles at the sandbag
        StartPastTutorial(24, 3);
        HeroData miner = Data.myHaveHeroes[0], trainee = Data.myHaveHeroes[1];
        DragTo(miner.myRoomHero, Rooms.mineArea);
        DragTo(Send(1), Rooms.GYMArea);
        DragTo(Send(2), Rooms.hospitalArea);
        Run(120);
        // the mine paid gold until the miner's HP ran out, the gym raised the trainee's level
        Assert.True(Data.Money.GetValue() > 0);
        Assert.Equal(0f, miner.nowHP);
        Assert.True(miner.myRoomHero.myDrainedIcon.myObj.activeSelf);
        Assert.True(trainee.Level > 1);
        Assert.Equal(trainee.Level, ObscuredPrefs.GetInt("1Level"));
        Assert.Equal(trainee.nowTrainingPercent, ObscuredPrefs.GetFloat("1nowTrainingPercent"));
        Assert.Equal(miner.nowMinePercent, ObscuredPrefs.GetFloat("0nowMinePercent"));
        // the drained miner heals in the hospital, resilience (5 HP) a bubble
        DragTo(miner.myRoomHero, Rooms.hospitalArea);
        Run(30);
        Assert.True(miner.nowHP > 0 && miner.nowHP % 5 == 0);
        Assert.Equal(miner.nowHP, ObscuredPrefs.GetFloat("0nowHP"));
        Assert.Equal(miner.nowHealingPercent, ObscuredPrefs.GetFloat("0nowHealingPercent"));
        AssertClean();
    }

    [Fact]
    public void ATappedBubblePaysItsRoomsFormula() {
        StartPastTutorial(17);
        // the gym's pet is bought and its EXP bonus upgraded to 12% (the hospital pet's stays 10%)
        var panel = Singleton<GlobalUIManager>.GetInstance.myUpgradePanel;
        Data.Diamond.SetValue(300);
        Data.Money.SetValue(1000);
        panel.UpgradeUIOn(2);
        Run(0.5f);
        var gymPet = panel.transform.Find("GYMUpgradePanel/GYMPetButton").GetComponent<RoomUpgradeButton>();
        gymPet.BuyPet();
        gymPet.ClickUpgradeButton();
        panel.UpgradeUIOff();
        Run(2);
        Assert.True(Rooms.GYMArea.myPet.myObj.activeSelf);
        Assert.Equal(0.12f, Rooms.GYMArea.GetExpBonusByPet(), 3);
        HeroData miner = Data.myHaveHeroes[0], trainee = Data.myHaveHeroes[1];
        DragTo(miner.myRoomHero, Rooms.mineArea);
        DragTo(Send(1), Rooms.GYMArea);
        RunUntil(() => miner.myRoomHero.mineMalpoong.isMalpoongOn);
        int money = Data.Money.GetValue(), gold = MineGold(miner);
        Tap(miner.myRoomHero);
        Assert.Equal(money + gold, Data.Money.GetValue());
        Assert.False(miner.myRoomHero.mineMalpoong.isMalpoongOn);
        Assert.Equal(0f, miner.nowMinePercent);
        // training efficiency 20 plus the 12% pet bonus: 22 EXP, short of level 2 (26 for two stars);
        // the pet's dot then adds 12% of it
        RunUntil(() => trainee.myRoomHero.trainingMalpoong.isMalpoongOn);
        Tap(trainee.myRoomHero);
        Assert.Equal(22f, trainee.nowExp);
        Assert.Equal(1, trainee.Level);
        Run(2);
        Assert.Equal(22f * 1.12f, trainee.nowExp, 3);
        AssertClean();
    }

    [Fact]
    public void RoomBoostTriplesTheRoomsOutputAndResumesAfterARestart() {
        StartPastTutorial(33);
        var miner = Data.myHaveHeroes[1];
        DragTo(Send(1), Rooms.mineArea);
        Rooms.mineArea.RoomBurningOn(20);
        Assert.True(Rooms.mineArea.burningTimer.myObj.activeSelf);
        RunUntil(() => miner.myRoomHero.mineMalpoong.isMalpoongOn);
        int money = Data.Money.GetValue(), gold = MineGold(miner, 3f);
        Tap(miner.myRoomHero);
        Assert.Equal(money + gold, Data.Money.GetValue());
        Assert.InRange(gold, MineGold(miner) * 3 - 2, MineGold(miner) * 3 + 2);
        Run(2);
        float left = ObscuredPrefs.GetFloat("Area.Mine.BurningTime");
        Assert.InRange(left, 1f, 18f);
        // the countdown goes on after a restart, from the saved time
        Restart();
        Run(1);
        Assert.True(Rooms.mineArea.isBurningOn);
        Assert.Equal(RealTimeChecker.GetTimerStringSeconds(left - 1), Rooms.mineArea.burningTimer.myText.text);
        Run(left);
        Assert.False(Rooms.mineArea.isBurningOn);
        Assert.False(Rooms.mineArea.burningTimer.myObj.activeSelf);
        // after the boost a bubble pays the plain value again
        miner = Data.myHaveHeroes[1];
        Assert.Equal(HeroRoomState.Mining, miner.myState);
        RunUntil(() => miner.myRoomHero.mineMalpoong.isMalpoongOn);
        money = Data.Money.GetValue();
        Tap(miner.myRoomHero);
        Assert.Equal(money + MineGold(miner), Data.Money.GetValue());
        AssertClean();
    }

    [Fact]
    public void GlobalFeverSparesTheWorkersHpInRoomsOneAndUp() {
        StartPastTutorial(17);
        HeroData waiting = Data.myHaveHeroes[0], trainee = Data.myHaveHeroes[1];
        DragTo(Send(1), Rooms.GYMArea);
        Assert.False(Commander.burningTimeObj.activeSelf);
        Commander.RoomBurningOn(20);
        float missing = trainee.GetFullHp() - trainee.nowHP;   // as a level-up keeps it
        Run(10);
        Assert.Equal(missing, trainee.GetFullHp() - trainee.nowHP);
        Assert.True(trainee.myRoomHero.myFlame.activeSelf);
        Assert.False(waiting.myRoomHero.myFlame.activeSelf);
        Assert.True(Commander.burningTimeObj.activeSelf);
        Run(11);
        Assert.False(Commander.isBurningOn);
        Assert.False(trainee.myRoomHero.myFlame.activeSelf);
        Run(5);
        Assert.True(trainee.GetFullHp() - trainee.nowHP > missing);
        AssertClean();
    }

    [Fact]
    public void DraggingMovesSwapsAndRefusesAFullRoom() {
        StartPastTutorial(17, 3);
        HeroData a = Data.myHaveHeroes[0], b = Data.myHaveHeroes[1];
        DragTo(a.myRoomHero, Rooms.mineArea);
        Assert.Equal(HeroRoomState.Mining, a.myState);
        Assert.Equal((int)HeroRoomState.Mining, ObscuredPrefs.GetInt("0myState"));
        Assert.Equal(a.myRoomHero.transform.position.x, ObscuredPrefs.GetFloat("0myRoomPositionX"));
        Assert.Contains(0, Rooms.mineArea.HaveHeroes);
        // a hero dropped on a hero of another room swaps places with it
        DragTo(Send(1), Rooms.GYMArea);
        Drag(b.myRoomHero, a.myRoomHero.transform.position, a.myRoomHero.gameObject);
        Run(3);
        Assert.Equal(HeroRoomState.Mining, b.myState);
        Assert.Equal(HeroRoomState.Training, a.myState);
        // the mine holds two: a third is refused with the message and sent back
        DragTo(Send(2), Rooms.mineArea);
        DragTo(a.myRoomHero, Rooms.mineArea, false);
        Assert.Contains(Object.FindObjectsOfType<PopUpText>(), p => p.myText.text == "The room is full");
        Run(3);
        Assert.Equal(HeroRoomState.Training, a.myState);
        Assert.Contains(0, Rooms.GYMArea.HaveHeroes);
        Assert.Equal(2, Rooms.mineArea.HaveHeroes.Count);
        AssertClean();
    }

    [Fact]
    public void TheShelterStoresAHeroAndSendsItBackToTheRoomInView() {
        StartPastTutorial(17);
        var shelter = Rooms.myShelter;
        var hero = Data.myHaveHeroes[0];
        shelter.ShelterPanelOn(2);
        Run(1);
        Assert.True(shelter.isOn);
        Assert.Equal(2, shelter.targetIndex);
        shelter.SetNextRoom();
        Assert.Equal(3, shelter.targetIndex);
        shelter.SetNextRoom();
        Assert.Equal(0, shelter.targetIndex);
        shelter.SetBeforeRoom();
        Assert.Equal(3, shelter.targetIndex);
        Run(1);
        // dropped low over the shelter, the hero is stored
        float camY = Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y;
        Drag(hero.myRoomHero, new Vector3(0, camY + 1));
        Assert.Equal(HeroRoomState.InDictionary, hero.myState);
        Assert.Equal(new[] { 1, 0 }, shelter.myHaveHeroes);
        Assert.Equal(2, ObscuredPrefs.GetInt("ShelterHeroCount"));
        Assert.Equal(0, ObscuredPrefs.GetInt("Shelter.1"));
        Restart();
        Assert.Equal(new[] { 1, 0 }, Rooms.myShelter.myHaveHeroes);
        // a hero sent to a room from its information keeps its slot, and the next hero its cell
        shelter = Rooms.myShelter;
        Send(1);
        // a preview dragged up goes to the room in view
        shelter.ShelterPanelOn(3);
        Run(1);
        var preview = Assert.Single(shelter.shelterPreviews);
        Assert.Equal(0, preview.mySlotNumber);
        Assert.Equal(new Vector3(-5.2f + 1.3f, -2.74f), preview.transform.localPosition);
        var start = Pointer(preview.transform.position);
        preview.OnPointerDown(start);
        preview.OnBeginDrag(start);
        var up = Pointer(preview.transform.position + Vector3.up * 9);
        preview.OnDrag(up);
        preview.OnEndDrag(up);
        Run(3);
        hero = Data.myHaveHeroes[0];
        Assert.Equal(HeroRoomState.Mining, hero.myState);
        Assert.Contains(0, Rooms.mineArea.HaveHeroes);
        Assert.Equal(new[] { 1 }, shelter.myHaveHeroes);
        shelter.ShelterPanelOff();
        Run(1);
        Assert.False(shelter.gameObject.activeSelf);
        AssertClean();
    }

    [Fact]
    public void HeroInformationShowsStatsPagesAndSendsToARoom() {
        StartPastTutorial(24);
        var ui = Singleton<GlobalUIManager>.GetInstance.UnitInformationWindow;
        Assert.False(ui.gameObject.activeSelf);
        Tap(Data.myHaveHeroes[0].myRoomHero);
        Run(1);
        Assert.True(ui.gameObject.activeSelf);
        Assert.Equal("Swordsman", ui.nameText.myText.text);
        Assert.Equal("Lv. 1", ui.lvText.text);
        Assert.Equal("100", ui.HpText.text);
        Assert.Equal(1, ui.StarObjs.Count(s => s.activeSelf));
        Assert.Equal(1, ui.RuneMaskSlotObjs.Count(s => s.activeSelf));
        // the skill bubble shows beside the passive's, which a hero without a special ability hides
        Assert.False(ui.passiveViews.gameObject.activeSelf);
        Assert.True(ui.skillViews.gameObject.activeSelf);
        Assert.Equal("Healing", ui.skillViews.explainText.text);
        Assert.Equal(0f, ui.GageContentsTrf.sizeDelta.x);
        ui.ClickRightButton();
        Run(1);
        Assert.Equal("130", ui.HpText.text);
        Assert.Equal(2, ui.StarObjs.Count(s => s.activeSelf));
        Assert.True(ui.passiveViews.gameObject.activeSelf);
        Assert.Equal("Heals her allies", ui.passiveViews.explainText.text);
        Assert.Equal("Healing", ui.skillViews.explainText.text);
        ui.ClickLeftButton();
        ui.ClickLeftButton();
        Run(1);
        Assert.Equal("130", ui.HpText.text);
        ui.SendRoom();
        Run(3);
        Assert.Equal(HeroRoomState.Waiting, Data.myHaveHeroes[1].myState);
        Assert.Contains(1, Rooms.flightArea.HaveHeroes);
        ui.CloseInformationWithDir();
        Run(1);
        Assert.False(ui.gameObject.activeSelf);
        AssertClean();
    }

    [Fact]
    public void TheCommanderTalksAtLeastThirtySecondsApart() {
        StartPastTutorial(17);
        Assert.False(Commander.DialogueBoxObj.activeSelf);
        Run(31);
        // the idle talk, typed out at 16 letters a second
        Assert.True(Commander.DialogueBoxObj.activeSelf);
        Assert.InRange(Commander.DialogueText.text.Length, 10, 19);
        Run(2);
        Assert.Contains(Commander.DialogueText.text, new[] { "Let's do our best today!", "The base is peaceful" });
        Commander.RoomTalkOn(Rooms.GYMArea);
        Run(1);
        Assert.DoesNotContain("Training", Commander.DialogueText.text);
        Run(30);
        Commander.RoomTalkOn(Rooms.GYMArea);
        Run(3);
        Assert.Equal("Training time!", Commander.DialogueText.text);
        // the timed ad offer comes in the base room
        Assert.False(Commander.ADIconObj.activeSelf);
        Run(243);
        Assert.True(Commander.ADIconObj.activeSelf);
        Assert.Contains(Commander.DialogueText.text, new[] { "The room is burning hot!", "Rest well!" });
        AssertClean();
    }
}
