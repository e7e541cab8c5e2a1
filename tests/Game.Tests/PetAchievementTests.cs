/*
 * Drives the running game through pet and achievement scenarios and checks the resulting object
 * states, saved prefs, buff values, money and UI flags. Each test boots the game with StartGame or
 * StartPastTutorial from the GameTest base and advances simulated time with Run or the Engine
 * helpers. Each test except the last ends by asserting that Engine recorded no exceptions. The
 * static properties are expression-bodied, so they look up the singletons again on every access
 * and reach the new instances after Restart. Persistence is checked by writing or reading
 * ObscuredPrefs, calling Restart and inspecting the rebuilt objects.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PetAchievementTests : GameTest {
    static DataDictionary Pets => Singleton<DataDictionary>.GetInstance;
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static AchievementsPanel Panel => Singleton<GameManager>.GetInstance.achievementsPanel;
    /// <summary>
    /// The tank defense buff list, which reads 0.2 once pet 4 is owned, both before and after a
    /// restart.
    /// </summary>
    static BuffListInformation TankDef => Singleton<BattleManager>.GetInstance.heroBuffInformations.GetBuffListInformation(FightType.Tank, StatType.Def);

    [Fact]
    public void GetPetSavesItShowsItsObjectsAndBuffAndTheNextStartRestoresIt() {
        StartGame();
        // Set before Restart so the restarted game skips the tutorial. Only pets 3 and 4 are
        // bought, which leaves pet 5 as the unowned control.
        ObscuredPrefs.SetBool("TutoClear", true);
        Pets.GetPet(3);
        var shieldBird = Pets.GetPet(4);
        // Ownership is saved under a per-index key, here PetHave.4.
        Assert.True(ObscuredPrefs.GetBool("PetHave.4"));
        // Pet 3 is checked only for its room object; pet 4 shows both a room object and a battle
        // object.
        Assert.True(Pets.petInformations[3].myRoomPet.myObj.activeSelf);
        Assert.True(shieldBird.myRoomPet.myObj.activeSelf);
        Assert.True(shieldBird.myBattlePet.myObj.activeSelf);
        // The third argument compares to three decimal places, which absorbs float rounding in the
        // buff value.
        Assert.Equal(0.2f, TankDef.GetBuffValue(), 3);
        Assert.False(Pets.petInformations[5].myBattlePet.myObj.activeSelf);
        // The checks after Restart run against rebuilt objects, so the pets and the 0.2 buff must
        // come back from saved ownership.
        Restart();
        Assert.True(Pets.petInformations[3].myRoomPet.myObj.activeSelf);
        Assert.True(Pets.petInformations[4].myBattlePet.myObj.activeSelf);
        Assert.Equal(0.2f, TankDef.GetBuffValue(), 3);
        Assert.False(Pets.petInformations[5].myRoomPet.myObj.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PetPopUpOpensAndCloses() {
        StartGame();
        // GetComponentInChildren(true) also searches inactive children, which is needed because
        // the popup starts hidden; [0] takes the first GlobalUIManager found.
        var popUp = Object.FindObjectsOfType<GlobalUIManager>()[0].GetComponentInChildren<PetPopUpPanel>(true);
        popUp.PanelOn();
        // 0.3 s lets the opening animation reach full scale, which the next two asserts require.
        Run(0.3f);
        Assert.True(popUp.myGameObject.activeSelf);
        Assert.Equal(1f, popUp.myTrf.localScale.x, 3);
        popUp.PanelOff();
        Run(0.3f);
        Assert.False(popUp.myGameObject.activeSelf);
        // opened again while it shrinks, it stays open
        popUp.PanelOn();
        Run(0.3f);
        popUp.PanelOff();
        // PanelOn is called again only 0.1 s into the close, before it finishes; the final check
        // shows the unfinished close does not deactivate the reopened popup.
        Run(0.1f);
        popUp.PanelOn();
        Run(0.3f);
        Assert.True(popUp.myGameObject.activeSelf);
        // while the game is paused it closes all the same
        Time.timeScale = 0;
        popUp.PanelOff();
        Run(0.3f);
        Assert.False(popUp.myGameObject.activeSelf);
        // Restored so the rest of the run is not frozen.
        Time.timeScale = 1;
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RoomPetsWanderSingingBirdsStayAndBattlePetsRoam() {
        StartGame();
        var minePet = Pets.GetPet(3).myRoomPet.myTrf;
        var singBird = Pets.GetPet(7).myRoomPet.myTrf;
        var bird = Pets.GetPet(5).myBattlePet.myTrf;
        // Room pets are compared in world position, while the battle bird uses local position
        // relative to its parent.
        var (pet0, sing0, bird0) = (minePet.position, singBird.position, bird.localPosition);
        Run(3f);
        // After 3 s a room pet must have moved horizontally but stayed within ±5.2.
        Assert.NotEqual(pet0.x, minePet.position.x);
        Assert.InRange(minePet.position.x, -5.2f, 5.2f);
        // Pet 7, the singing bird, must not move at all.
        Assert.Equal(sing0, singBird.position);
        Assert.NotEqual(bird0, bird.localPosition);
        // The battle bird roams but stays within ±1.2 vertically.
        Assert.InRange(bird.localPosition.y, -1.2f, 1.2f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARoomPetSwingsWhenAHeroWithABubbleTouchesIt() {
        StartPastTutorial();
        var hero = Data.myHaveHeroes[0].myRoomHero;
        // Placing the hero in the mine area makes it produce the mineMalpoong bubble that the pet
        // will collect.
        DragTo(hero, AreaManager.GetInstance.mineArea);
        var pet = Pets.GetPet(3).myRoomPet;
        // Waits, up to a limit of 120, until the bubble is on, so the contact below has something
        // to collect.
        Assert.True(Engine.RunUntil(() => hero.mineMalpoong.isMalpoongOn, 120));
        // Money is sampled before contact so the payout from collecting the bubble shows as an
        // increase.
        var money = Data.Money.GetValue();
        // the pet walks into the miner
        pet.myTrf.position = hero.myTrf.position;
        // A single 0.1 s step is enough for the contact to collect the bubble, pay out and start
        // the pet's swing, which appears as a nonzero z rotation of birdBodyTrf.
        Run(0.1f);
        Assert.False(hero.mineMalpoong.isMalpoongOn);
        Assert.True(Data.Money.GetValue() > money);
        Assert.NotEqual(0f, pet.birdBodyTrf.localEulerAngles.z);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASingingBirdHealsAHeroInItsRoomEveryFiveSecondsByTheRoomsHealValue() {
        StartPastTutorial();
        var hero = Data.myHaveHeroes[0];
        DragTo(hero.myRoomHero, AreaManager.GetInstance.mineArea);
        Pets.GetPet(7);
        // The expected heal amount is the mine area's heal value for the pet, truncated to int
        // before being compared with the float gains.
        int heal = (int)AreaManager.GetInstance.mineArea.GetHealValueByPet(1);
        var gains = new System.Collections.Generic.List<float>();
        // 330 frames; at 30 frames a second that is 11 s. A 5-second period then allows exactly
        // two heals, for example at 5 s and 10 s.
        for (int i = 0; i < 30 * 11; i++) {
            float hp = hero.nowHP;
            Engine.RunFrames(1);
            // Each frame's HP rise is recorded on its own, so two heals cannot merge and any other
            // HP gain breaks the exact match below.
            if (hero.nowHP > hp) gains.Add(hero.nowHP - hp);
        }
        Assert.Equal(new float[] { heal, heal }, gains);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheShieldBirdShieldsAHeroDuringABattle() {
        StartPastTutorial();
        Pets.GetPet(4);
        var map = Singleton<GlobalUIManager>.GetInstance.stageSelectMap;
        map.OpenWorldMap();
        Run(1);
        // Starts the battle. The world map was opened first and given 1 s to settle.
        map.GoBattleRoom();
        var heroes = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList;
        // Waits up to 15 for the shield bird to give any hero unit at least one shield.
        Assert.True(Engine.RunUntil(() => heroes.Any(u => u.superShieldCount > 0), 15));
        // the shield lasts half a second
        var shielded = heroes.First(u => u.superShieldCount > 0);
        // 0.6 s outlasts the half-second shield, so the count must be back to 0.
        Run(0.6f);
        Assert.Equal(0, shielded.superShieldCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TrackersCountTowardTheirPhaseWithTheStarFilterAndTheBadgeShowsAReadyReward() {
        StartPastTutorial(27, 2);
        var ui = Singleton<GlobalUIManager>.GetInstance;
        var (first, threeStar) = (Data.myHaveHeroes[0], Data.myHaveHeroes[1]);
        // No reward is ready at the start, so the new-achievement badge is hidden.
        Assert.False(ui.newAchieveIcon.activeSelf);
        // a tap on a miner's bubble
        DragTo(first.myRoomHero, AreaManager.GetInstance.mineArea);
        Assert.True(Engine.RunUntil(() => first.myRoomHero.mineMalpoong.isMalpoongOn, 120));
        // A pointer-down at the hero's own position counts as tapping its bubble.
        first.myRoomHero.OnPointerDown(Pointer(first.myRoomHero.transform.position));
        Assert.Equal(1, ObscuredPrefs.GetInt("Achievement.MineBubble.NowCount"));
        // a collection may start fever, which counts toward the mining fever's first phase
        int fever = ObscuredPrefs.GetInt("Achievement.MinningFever.NowCount") > 0 ? 1 : 0;
        Assert.Equal(fever, ui.EnableButtonCount);
        Assert.Equal(fever == 1, ui.newAchieveIcon.activeSelf);
        // the world map's go with a 3-star and a 1-star hero: the 3-star count takes one of them
        foreach (var slot in new[] { 1, 2 }) { ui.UnitInformationOn(slot); ui.UnitInformationWindow.SendRoom(); Run(3); }
        ui.stageSelectMap.OpenWorldMap();
        Run(1);
        ui.stageSelectMap.GoBattleRoom();
        // One sortie counts GoBattle once, both heroes count toward EntryHero, and only the 3-star
        // hero counts toward EntryStar3.
        Assert.Equal(1, ObscuredPrefs.GetInt("Achievement.GoBattle.NowCount"));
        Assert.Equal(2, ObscuredPrefs.GetInt("Achievement.EntryHero.NowCount"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Achievement.EntryStar3.NowCount"));
        // The sortie makes two more rewards claimable on top of the fever one, so the badge must
        // now be on.
        Assert.Equal(2 + fever, ui.EnableButtonCount);
        Assert.True(ui.newAchieveIcon.activeSelf);
        // a level gained
        threeStar.AddExpPoint(threeStar.GetNeedExpValue());
        Assert.True(Panel.heroAchievementSlots[27].isOn);
        Assert.Equal(2, ObscuredPrefs.GetInt("27.LevelAchievement.NowCount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RewardsPayGoldOrDiamondsAndMoveToTheNextPhaseOrClear() {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        // MineBubble is saved as cleared and EntryStar3 at phase 2 with count 30, so after Restart
        // EntryStar3 has its reward ready.
        ObscuredPrefs.SetBool("Achievement.MineBubble.isClear", true);
        ObscuredPrefs.SetInt("Achievement.EntryStar3.NowPhase", 2);
        ObscuredPrefs.SetInt("Achievement.EntryStar3.NowCount", 30);
        Restart();
        // Tracking runs on the GoBattle slot before the panel opens, so GoBattle is among the
        // ready rewards that the ordering puts first.
        Panel.goAchievementSlot.Tracking();
        Panel.AchievementsPanelOn();
        // the slots show two a frame, the finished one last; on screen the ready rewards come first
        var onScreen = Panel.allAchievementsSlotList.OrderBy(s => s.transform.GetSiblingIndex()).Select(s => s.name).ToList();
        // Sorting the first two names makes the check ignore the order between the two ready
        // slots.
        Assert.Equal(new[] { "EntryStar3", "GoBattle" }, onScreen.Take(2).OrderBy(n => n));
        Assert.Equal("MineBubble", onScreen.Last());
        Assert.True(Panel.myObj.activeSelf);
        // Right after opening only two slots are active; the cleared MineBubble slot is not shown
        // yet.
        Assert.Equal(2, Panel.allAchievementsSlotList.Count(s => s.myObj.activeSelf));
        Assert.False(Panel.allAchievementsSlotList.Single(s => s.name == "MineBubble").myObj.activeSelf);
        // After 0.5 s every slot has appeared.
        Run(0.5f);
        Assert.All(Panel.allAchievementsSlotList, s => Assert.True(s.myObj.activeSelf));
        var (money, dia) = (Data.Money.GetValue(), Data.Diamond.GetValue());
        // Claiming GoBattle pays 500 gold and moves NowPhase to 1. Its button is then disabled
        // because the new phase has no reward ready.
        Panel.goAchievementSlot.AddPhase();
        Assert.Equal(money + 500, Data.Money.GetValue());
        Assert.Equal(1, ObscuredPrefs.GetInt("Achievement.GoBattle.NowPhase"));
        Assert.False(Panel.goAchievementSlot.RewardButton.enabled);
        // EntryAchievementsSlots[1] is the 3-star tracker. Claiming it at phase 2 pays 50
        // diamonds, saves isClear and shows the clear image.
        var star3 = Panel.EntryAchievementsSlots[1];
        Assert.False(star3.ClearImage.activeSelf);
        star3.AddPhase();
        Assert.Equal(dia + 50, Data.Diamond.GetValue());
        Assert.True(ObscuredPrefs.GetBool("Achievement.EntryStar3.isClear"));
        Assert.True(star3.ClearImage.activeSelf);
        // With both rewards claimed none is ready, so the badge turns off.
        Assert.False(Singleton<GlobalUIManager>.GetInstance.newAchieveIcon.activeSelf);
        Panel.AchievementsPanelOff();
        Run(0.5f);
        // Closing hides the panel and every slot after 0.5 s.
        Assert.False(Panel.myObj.activeSelf);
        Assert.All(Panel.allAchievementsSlotList, s => Assert.False(s.myObj.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheAchievementsPanelDoesNotOpenOnTheWorldMapOrInABattle() {
        StartPastTutorial();
        var map = Singleton<GlobalUIManager>.GetInstance.stageSelectMap;
        map.OpenWorldMap();
        Run(1f);
        // Asked to open while the world map is up, the panel stays shut.
        Panel.AchievementsPanelOn();
        Run(0.5f);
        Assert.False(Panel.myObj.activeSelf);
        map.GoBattleRoom();
        // 3 s lets the battle start, after which the map reports closed; the panel must still
        // refuse to open.
        Run(3f);
        Assert.False(map.isOn);
        Panel.AchievementsPanelOn();
        Run(0.5f);
        Assert.False(Panel.myObj.activeSelf);
    }
}
