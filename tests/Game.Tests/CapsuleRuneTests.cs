/*
 * Drives the hero capsule, the hero dictionary and the rune panels through xunit tests, pressing
 * the same buttons a player would and asserting on DataManager state, panel visibility, shown
 * texts and ObscuredPrefs keys. Each test starts past the tutorial and steps frames with Run or
 * Engine.RunUntil so coroutines and animations can finish. The properties and helpers at the top
 * reach the panels through singletons; DrawRune and OwnRunes set up runes either through the rune
 * capsule or by adding rune numbers and restarting. Several tests seed UnityEngine.Random so a
 * draw repeats. Most tests end by requiring Engine.Exceptions to be empty, so an error logged
 * during any frame fails them.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Hero capsule and dictionary; runes: capsule, list, information, sale, equip and unequip.</summary>
public class CapsuleRuneTests : GameTest {
    /// <summary>
    /// These properties are evaluated on every access, so after Restart a test reads whatever the
    /// singletons hold then, not an object fetched earlier.
    /// </summary>
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static CapsulePanel Capsule => Singleton<GlobalUIManager>.GetInstance.capsulePanel;
    static RuneCapsulePanel RuneCapsule => Singleton<GameManager>.GetInstance.runeDictionaryPanel.capsulePanel;
    static RuneSlotsPanel RuneSlots => Singleton<GameManager>.GetInstance.runeSlotsPanel;
    static RuneInformationUI RuneInfo => Singleton<GlobalUIManager>.GetInstance.runeInformationUI;

    /// <summary>The floating messages on screen.</summary>
    static string[] PopUps() => Object.FindObjectsOfType<PopUpText>().Select(p => p.myText.text).ToArray();

    /// <summary>Opens the rune panel, draws a rune (with diamonds unless free) and taps its reveal away, as a player does.</summary>
    static RuneSlot DrawRune(bool free = false) {
        // The rune panel is opened first so the rune capsule and slot list are ready before the
        // button is pressed.
        Singleton<GameManager>.GetInstance.charRunePanel.SetRunePanel();
        // 120 diamonds is exactly one draw: the saving test expects 0 left afterwards, and 119 is
        // refused in the too-little-money test.
        if (!free) Data.Diamond.PlusValue(120);
        RuneCapsule.Btn_Click();
        var get = RuneCapsule.runeGetPanel;
        // The failure message lists the engine's exceptions, so a reveal that never opens shows
        // what threw.
        Assert.True(Engine.RunUntil(() => get.gameObject.activeSelf, 10), string.Join("\n", Engine.Exceptions));
        get.AfterGetTouch();
        Assert.True(Engine.RunUntil(() => !get.gameObject.activeSelf, 5));
        // The newest rune is taken as the last active slot; the saving test checks the first drawn
        // rune lands at index 0.
        return RuneSlots.activeRuneSlotList.Last();
    }

    /// <summary>Owns the given rune numbers, as a restart with them saved would.</summary>
    void OwnRunes(params int[] numbers) {
        // Restart makes the panels rebuild from the stored runes, so activeRuneSlotList matches
        // the numbers given, in order.
        foreach (var n in numbers) Data.AddRune(n);
        Restart();
    }

    [Fact]
    public void GoldCapsuleChargesByTheDrawCountDrawsAHeroAndFliesItToItsSlot() {
        StartPastTutorial();
        Data.Money.PlusValue(1000);
        // Seed 3 fixes the drawn hero so the test can rely on it not being a duplicate, checked by
        // isOverlap.
        UnityEngine.Random.InitState(3);
        Capsule.Btn_Click_Gold();
        // 1000 − 400 = 600: the first gold draw costs 400.
        Assert.Equal(600, Data.Money.GetValue());
        Assert.Equal(2, Data.myHaveHeroes.Count);
        var kind = Capsule.lastIndex;
        Assert.Equal(kind, Data.myHaveHeroes[1].myUniqueHeroNumber);
        Assert.False(Capsule.isOverlap);

        var get = Capsule.monsterGetPanel;
        Assert.True(Engine.RunUntil(() => get.gameObject.activeSelf, 10));
        var hero = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[kind];
        Assert.Equal(LocaleManager.GetInstance.GetValue(hero.HeroNameKey), get.heroNameText.myText.text);
        Assert.Equal(hero.PowerStarCount, get.heroStars.Count(s => s.activeSelf));
        // The label shows the next price, which grows by 1.5 per draw made: after one draw 400 ×
        // 1.5 = 600.
        Assert.Equal("600", Capsule.moneyText.text); // floor(400 × 1.5^1)

        get.AfterGetTouch();
        // Two seconds let the hero fly to its dictionary slot and the capsule be restored.
        Run(2);
        Assert.False(get.gameObject.activeSelf);
        Assert.True(Capsule.capsuleRen.gameObject.activeSelf); // Restore showed the capsule again
        var slot = Data.myDictionaryPanel.dictionarySlots[kind];
        Assert.True(slot.isActive);
        // targetNumber 1 matches the new hero's position in myHaveHeroes.
        Assert.Equal(1, Data.myDictionaryPanel.targetNumber);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiamondCapsuleTurnsADuplicateIntoExp() {
        StartPastTutorial();
        // The number the diamond capsule would draw under seed 7 is owned first; reseeding with 7
        // makes the real draw pick it again, forcing a duplicate.
        UnityEngine.Random.InitState(7);
        int kind = Capsule.GetDiaHeroNumber();
        Data.AddHero(kind);
        UnityEngine.Random.InitState(7);
        // 250 − 200 = 50: a diamond hero draw costs 200.
        Data.Diamond.PlusValue(250);
        var locker = Singleton<GlobalUIManager>.GetInstance.TouchLocker;
        Assert.False(locker.activeSelf);
        Capsule.Btn_Click_Dia();
        Assert.True(locker.activeSelf); // touch is locked while the capsule rolls
        Assert.Equal(50, Data.Diamond.GetValue());
        Assert.Equal(2, Data.myHaveHeroes.Count);
        Assert.True(Capsule.isOverlap);
        var hero = Data.myHaveHeroes[1];
        // beforeLevel keeps the level before the duplicate's exp was added, for the reveal to show
        // the rise.
        Assert.Equal(1, Capsule.beforeLevel);
        Assert.True(hero.Level > 1);
        Assert.Equal(hero.GetFullHp(), hero.nowHP);   // a hero at full HP stays full as its level rises
        Assert.True(Engine.RunUntil(() => Capsule.monsterGetPanel.gameObject.activeSelf, 10));
        // The touch lock is released once the reveal panel is up.
        Assert.False(locker.activeSelf);
        Capsule.monsterGetPanel.AfterGetTouch();
        Run(5);
        Assert.False(Capsule.monsterGetPanel.gameObject.activeSelf);
        Assert.True(Capsule.capsuleTrf.gameObject.activeSelf); // the gold capsule, slid away for the draw, shows again
        Assert.Equal("Lv. " + hero.Level, Data.myDictionaryPanel.lvText.text);
        Assert.Empty(Engine.Exceptions);
        // Restart checks the levelled hero's HP was saved at full and not clamped or recomputed
        // lower.
        Restart();
        Assert.Equal(Data.myHaveHeroes[1].GetFullHp(), Data.myHaveHeroes[1].nowHP);   // and a restart keeps it
    }

    [Fact]
    public void ACapsuleWithTooLittleMoneyChangesNothing() {
        StartPastTutorial();
        // 332 gold and 119 diamonds are each one short of the rune capsule prices (333 gold, 120
        // diamonds), so every capsule button must refuse.
        Data.Money.PlusValue(332);
        Data.Diamond.PlusValue(119);
        Capsule.Btn_Click_Gold();
        Capsule.Btn_Click_Dia();
        RuneCapsule.Btn_Click();
        RuneCapsule.Btn_Click_Gold();
        // Four refusals give two distinct messages; they are sorted so the order of presses does
        // not matter.
        Assert.Equal(new[] { "Not enough diamonds", "Not enough gold" }, PopUps().Distinct().OrderBy(t => t));
        Run(2);
        Assert.Equal(332, Data.Money.GetValue());
        Assert.Equal(119, Data.Diamond.GetValue());
        Assert.Single(Data.myHaveHeroes);
        Assert.Empty(Data.myHaveRunes);
        Assert.False(Capsule.monsterGetPanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DictionaryShowsOwnedHeroesFirstAndTheirInformationOrAnUnknownSilhouette() {
        // Hero 27 is owned besides the starting hero 1.
        StartPastTutorial(27);
        var dic = Data.myDictionaryPanel;
        Assert.True(dic.dictionarySlots[27].isActive);
        Assert.False(dic.dictionarySlots[2].isActive);
        // Owned heroes sort to the front: hero 1 at sibling 0, hero 27 at sibling 1.
        Assert.Equal(new[] { 0, 1 }, new[] { dic.dictionarySlots[1].myTrf.GetSiblingIndex(), dic.dictionarySlots[27].myTrf.GetSiblingIndex() });

        dic.dictionarySlots[27].SeeDicitionary();
        Assert.Equal(LocaleManager.GetInstance.GetValue("Hero.27"), dic.nameText.myText.text);
        Assert.Equal("Lv. 1", dic.lvText.text);
        Assert.Equal(Color.white, dic.heroImage.color);
        Assert.Equal(3, dic.Stars.Count(s => s.activeSelf));
        var skill = Singleton<DataDictionary>.GetInstance.skillInformations[1];
        Assert.Equal(LocaleManager.GetInstance.GetValue(skill.skillName), dic.skillViews.explainText.text);
        Assert.False(dic.passiveViews.gameObject.activeSelf); // no special ability
        Assert.True(dic.skillViews.gameObject.activeSelf);

        // Hero 24 is not owned, so its slot shows a black silhouette, hidden stats and
        // targetNumber −1.
        dic.dictionarySlots[24].SeeDicitionary();
        Assert.Equal("???", dic.nameText.myText.text);
        Assert.Equal("???", dic.HpText.text);
        Assert.Equal(Color.black, dic.heroImage.color);
        Assert.Equal(-1, dic.targetNumber);
        Assert.Equal(LocaleManager.GetInstance.GetValueHeroExplain("24"), dic.passiveViews.explainText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroAndRunePanelsSwitchTheirTabs() {
        StartPastTutorial();
        var charRune = Singleton<GameManager>.GetInstance.charRunePanel;
        var heroTabs = charRune.heroDictionaryPanel;
        heroTabs.SetRandomViewPanel(true);
        // Half a second lets the tab switch finish before visibility is read.
        Run(0.5f);
        Assert.True(heroTabs.RandomViewPanel.gameObject.activeSelf);
        Assert.False(heroTabs.StatViewPanel.gameObject.activeSelf);
        heroTabs.SetStatViewPanel(true);
        Run(0.5f);
        Assert.True(heroTabs.StatViewPanel.gameObject.activeSelf);
        Assert.False(heroTabs.RandomViewPanel.gameObject.activeSelf);

        charRune.SetRunePanel();
        Run(0.5f);
        Assert.False(charRune.isHeroPanel);
        Assert.True(charRune.runeDictinaryPanel.gameObject.activeSelf);
        Assert.False(heroTabs.gameObject.activeSelf);
        charRune.SetHeroPanel();
        Run(0.5f);
        Assert.True(heroTabs.gameObject.activeSelf);
        Assert.False(charRune.runeDictinaryPanel.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RuneCapsuleAddsARuneThatIsSavedAndRestored() {
        StartPastTutorial();
        var slot = DrawRune();
        Assert.Equal(0, Data.Diamond.GetValue());
        var rune = Assert.Single(Data.myHaveRunes);
        // Diamond rune draws give rune numbers 1 to 6.
        Assert.InRange(rune.runeNumber, 1, 6);
        // heroSlotNumber −1 marks a rune that no hero wears.
        Assert.Equal(-1, rune.heroSlotNumber);
        Assert.Equal(0, slot.mySlotIndex);
        Assert.Equal(LocaleManager.GetInstance.GetValue(rune.GetRuneData().RuneNameKey), slot.myRuneNameText.text);
        // The rune count and numbers are written to ObscuredPrefs as soon as the rune is drawn.
        Assert.Equal(1, ObscuredPrefs.GetInt("HaveRuneLength"));
        Assert.Equal(rune.runeNumber, ObscuredPrefs.GetInt("MyHaveRuneInfo.0.RuneNumber"));

        // 333 gold is exactly one gold rune draw, leaving 0.
        Data.Money.PlusValue(333);
        RuneCapsule.Btn_Click_Gold();
        Assert.Equal(0, Data.Money.GetValue());
        Assert.Equal(2, Data.myHaveRunes.Count);
        int second = Data.myHaveRunes[1].runeNumber;
        // Six seconds let the gold draw's reveal finish before the restart.
        Run(6);

        Restart();
        // Runes come back from storage in the order they were drawn.
        Assert.Equal(new[] { rune.runeNumber, second }, Data.myHaveRunes.Select(r => r.runeNumber));
        Assert.Equal(2, RuneSlots.activeRuneSlotList.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeRuneCapsuleGivesARuneThatFitsTheCurrentHero() {
        StartPastTutorial(2); // a ranger
        // Index 1 selects the ranger, hero 2, so free draws are matched to it.
        RuneSlots.SetHeroPanel(1);
        RuneCapsule.SetFreeMode();
        for (int i = 0; i < 4; i++) DrawRune(free: true);
        Assert.Equal(4, Data.myHaveRunes.Count);
        // Each free rune must be usable by all fight types or by rangers.
        Assert.All(Data.myHaveRunes, r => Assert.Contains(r.GetRuneData().CanUseFightType, new[] { FightType.All, FightType.Ranger }));
        Assert.Equal(0, Data.Diamond.GetValue());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RuneInformationShowsTheRuneAndSellingPaysItsPrice() {
        StartPastTutorial();
        OwnRunes(1, 3);
        var slots = RuneSlots.activeRuneSlotList;
        // The information panel's resting position is kept to check it returns there after opening
        // from a slot.
        var home = RuneInfo.myTrf.position;
        slots[0].Btn_Click();
        Run(0.5f);
        Assert.True(RuneInfo.gameObject.activeSelf);
        Assert.Equal(home, RuneInfo.myTrf.position);   // out of the slot, back to its place
        Assert.NotEqual(home, slots[0].myTrf.position);
        Assert.Equal("Rune of life", RuneInfo.RuneNameTxt.text);
        Assert.Equal("300", RuneInfo.RunePriceTxt.text);
        Assert.Equal("HP +10%", RuneInfo.RuneExplainTxt.text);
        Assert.True(RuneInfo.EquipButtonObj.activeSelf);
        // Rune 3 does not fit the starting warrior, so the equip button hides.
        slots[1].Btn_Click(); // a ranger's rune on a warrior
        Assert.False(RuneInfo.EquipButtonObj.activeSelf);

        int money = Data.Money.GetValue();
        RuneInfo.SellPopUpOn();
        var popUp = Singleton<GlobalUIManager>.GetInstance.popUpPanel;
        Assert.Equal("Sell this?", popUp.TitleText.text);
        // Confirming sells the rune last shown, rune 3: its 400 is paid, not rune 1's 300.
        popUp.LCB();
        Run(1);
        Assert.Equal(money + 400, Data.Money.GetValue());
        Assert.Equal(new[] { 1 }, Data.myHaveRunes.Select(r => r.runeNumber));
        Assert.Single(RuneSlots.activeRuneSlotList);
        Assert.False(RuneInfo.gameObject.activeSelf);
        // The stored rune count drops with the sale.
        Assert.Equal(1, ObscuredPrefs.GetInt("HaveRuneLength"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EquipFillsTheFirstFreeSlotAndCountsItsBuffUntilTakenOff() {
        StartPastTutorial();
        OwnRunes(1, 2);
        var hero = Data.myHaveHeroes[0];
        var slots = RuneSlots.activeRuneSlotList;
        slots[0].Btn_Click();
        RuneInfo.EquipRune();
        Assert.Same(Data.myHaveRunes[0], hero.equipRunesData[0]);
        Assert.Equal(0, Data.myHaveRunes[0].heroSlotNumber);
        // Rune 1 gives HP +10%, so the buff reads 0.1 within three decimals.
        Assert.Equal(0.1f, hero.GetBuffValue(StatType.HP), 3);
        // The key is built from hero index 0 and slot 0; it stores the rune's index 0 in
        // myHaveRunes.
        Assert.Equal(0, ObscuredPrefs.GetInt("0equipRunesNumber.0"));
        Assert.True(RuneSlots.SlotItemImages[0].gameObject.activeSelf);
        Assert.True(slots[0].faceImage.gameObject.activeSelf);

        // a one-star hero has one slot: a second rune finds it full
        slots[1].Btn_Click();
        RuneInfo.EquipRune();
        // The slot-full message appears and the second rune stays unequipped.
        Assert.Contains("가득참", PopUps());
        Assert.Equal(-1, Data.myHaveRunes[1].heroSlotNumber);
        Assert.Equal(0f, hero.GetBuffValue(StatType.Atk));

        // The equipped rune and its buff must survive a save and reload.
        Restart();
        hero = Data.myHaveHeroes[0];
        Assert.Same(Data.myHaveRunes[0], hero.equipRunesData[0]);
        Assert.Equal(0.1f, hero.GetBuffValue(StatType.HP), 3);

        RuneSlots.TakeOffRuneSlot(0);
        Assert.Equal(0f, hero.GetBuffValue(StatType.HP));
        Assert.Equal(-1, Data.myHaveRunes[0].heroSlotNumber);
        // An emptied slot is saved as −1.
        Assert.Equal(-1, ObscuredPrefs.GetInt("0equipRunesNumber.0"));
        Assert.False(RuneSlots.SlotItemImages[0].gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SelectModeEquipsIntoTheChosenSlotAndDimsRunesThatDoNotFit() {
        StartPastTutorial(27); // a three-star tank
        OwnRunes(1, 4, 2);
        // From hero 1 the next hero is 27, and two steps back wrap around through hero 1 to 27
        // again.
        RuneSlots.SetHeroNext();
        Assert.Equal(27, RuneSlots.heroData.myUniqueHeroNumber);
        // A three-star hero shows three rune slots.
        Assert.Equal(3, RuneSlots.RuneMaskSlotObjs.Count(o => o.activeSelf));
        RuneSlots.SetHeroBefore();
        Assert.Equal(1, RuneSlots.heroData.myUniqueHeroNumber);
        RuneSlots.SetHeroBefore();
        Assert.Equal(27, RuneSlots.heroData.myUniqueHeroNumber);

        var slots = RuneSlots.activeRuneSlotList;
        // Select mode targets slot 2, the third slot, and dims runes the selected hero cannot use.
        RuneSlots.SetRuneSelectMode(2);
        Run(0.5f);
        Assert.True(RuneSlots.isRuneSettingMode);
        // Rune 2, the third owned rune, is dimmed as a warrior's rune on the tank.
        Assert.True(slots[2].fadeImage.gameObject.activeSelf); // a warrior's rune
        Assert.False(slots[1].fadeImage.gameObject.activeSelf);
        slots[2].Btn_Click(); // dimmed: the tap does nothing
        Assert.True(RuneSlots.isRuneSettingMode);
        slots[1].Btn_Click();
        Assert.False(RuneSlots.isRuneSettingMode);
        var tank = Data.myHaveHeroes[1];
        // Rune 4, at index 1, goes into slot 2 rather than the first free slot.
        Assert.Same(Data.myHaveRunes[1], tank.equipRunesData[2]);
        // Rune 4 gives Def +20%, read as 0.2.
        Assert.Equal(0.2f, tank.GetBuffValue(StatType.Def), 3);
        // Key for hero index 1, slot 2, storing rune index 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("1equipRunesNumber.2"));
        Run(0.5f);
        // Leaving select mode clears the dimming.
        Assert.False(slots[2].fadeImage.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
