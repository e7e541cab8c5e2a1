/*
 * Checks the upgrade panel's room cards and the shop items through their own click handlers. Each
 * test covers the gold or diamonds a purchase takes, the stat it changes in its room, and what a
 * restart past the tutorial reads back from the save. Each test sets the currency it needs and
 * opens the panel on a room index (0 flight, 2 gym, 3 mine, in the cards' order). Buttons are
 * found by card and button name, and refusal messages by their text among the live PopUpText
 * objects.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UpgradeTests : GameTest {
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static UpgradePanel Panel => Singleton<GlobalUIManager>.GetInstance.myUpgradePanel;
    /// <summary>A button of a room's upgrade card (cards in the rooms' order: flight, hospital, gym, mine).</summary>
    static RoomUpgradeButton Button(string card, string name) => Panel.transform.Find(card + "/" + name).GetComponent<RoomUpgradeButton>();
    static bool Shown(string text) => UnityEngine.Object.FindObjectsOfType<PopUpText>().Any(p => p.myText.text == text);

    /// <summary>
    /// Setting TutoClear before the restart makes the start load the whole save, not only the
    /// tutorial phase.
    /// </summary>
    void RestartPastTutorial() {
        ObscuredPrefs.SetBool("TutoClear", true);
        Restart();
    }


    [Fact]
    public void UpgradeButtonPaysGoldRaisesTheLevelAndARoomLevelPaysDiamonds() {
        StartGame();
        var mine = AreaManager.GetInstance.mineArea;
        Data.Money.SetValue(1000);
        // Opening on the gym and stepping to the next target shows the mine's card, index 3, and
        // hides the gym's.
        Panel.UpgradeUIOn(2);
        Panel.SetNextTarget();
        Run(0.5f);
        Assert.True(Panel.UpgradePanels[3].gameObject.activeSelf);
        Assert.False(Panel.UpgradePanels[2].gameObject.activeSelf);
        // the camera shows the mine's room
        var camera = Singleton<GlobalUIManager>.GetInstance.mainCamTrf;
        // The camera sits TargetRoomYPoistion below the mine's y, compared to three decimal
        // places.
        Assert.Equal(mine.transform.position.y - Panel.TargetRoomYPoistion, camera.position.y, 3);
        var capacity = Button("MineUpgradePanel", "CapacityUpgradeButton");
        // the capacity's price and power come from the mine's manual table
        Assert.Equal("800", capacity.PriceText.text);
        // 1000 gold minus the 800 price leaves 200. Capacity level 2 raises the mine's slots to 3,
        // and the card then shows 3 before and 4 after.
        capacity.ClickUpgradeButton();
        Run(0.5f);
        Assert.Equal(200, Data.Money.GetValue());
        Assert.Equal(2, ObscuredPrefs.GetInt("MineUpgradeData.CapacityUpgradeLevel"));
        Assert.Equal(3, mine.SlotLimitLenght);
        Assert.EndsWith("/3", mine.SlotText.text);
        Assert.Equal("Lv.2", capacity.LevelText.text);
        Assert.Equal(("3", "4"), (capacity.upgradeButtonStatText.BeforeText.text, capacity.upgradeButtonStatText.AfterText.text));
        // 800 gold spent passes the 700 that the room's level 2 needs: 20 diamonds, and the cart shows
        Assert.Equal(20, Data.Diamond.GetValue());
        Assert.Equal("LV.2", Panel.UpgradePanels[3].TotalLevelText.text);
        Assert.True(mine.transform.Find("MineCart").gameObject.activeSelf);
        // the next level costs 2000: nothing changes
        capacity.ClickUpgradeButton();
        // A refused purchase only shows the popup: money and level are unchanged.
        Assert.True(Shown("Not enough gold"));
        Assert.Equal(200, Data.Money.GetValue());
        Assert.Equal(2, mine.myUpgradeData.GetUpgradeLevel("Capacity"));
        Panel.SetBeforeTarget();
        Panel.UpgradeUIOff();
        Run(0.5f);
        Assert.False(Panel.gameObject.activeSelf);
        // Closing the panel returns the camera to y 0.
        Assert.Equal(0f, camera.position.y, 3);
        Assert.Empty(Engine.Exceptions);
        RestartPastTutorial();
        mine = AreaManager.GetInstance.mineArea;
        // After the restart, money, diamonds and slot count come back from the save; the cart is
        // shown and the drill stays hidden.
        Assert.Equal((200, 20, 3), (Data.Money.GetValue(), Data.Diamond.GetValue(), mine.SlotLimitLenght));
        Assert.True(mine.transform.Find("MineCart").gameObject.activeSelf);
        Assert.False(mine.transform.Find("MineDrill").gameObject.activeSelf);
    }

    [Fact]
    public void TheMinesLuckUpgradeRaisesItsGoldAndDiamondChancesAlongside() {
        StartGame();
        Data.Money.SetValue(1000);
        Panel.UpgradeUIOn(3);
        Run(0.5f);
        var luck = Button("MineUpgradePanel", "LuckUpgradeButton");
        var data = AreaManager.GetInstance.mineArea.myUpgradeData;
        // The luck upgrade costs 300 here (1000 leaves 700) and raises Luck_Gold and Luck_Diamond
        // along with it, all three to level 2.
        luck.ClickUpgradeButton();
        Assert.Equal(700, Data.Money.GetValue());
        Assert.Equal((2, 2, 2), (data.GetUpgradeLevel("Luck"), data.GetUpgradeLevel("Luck_Gold"), data.GetUpgradeLevel("Luck_Diamond")));
        // the card shows the gold and diamond chances of levels 2 → 3 beside the silver one
        Assert.Equal((luck.GetStatToString(data.GetStat(UpgradeTypeEnum.Gold, 2)), luck.GetStatToString(data.GetStat(UpgradeTypeEnum.Gold, 3))), (luck.GoldStatText.BeforeText.text, luck.GoldStatText.AfterText.text));
        Assert.Equal((luck.GetStatToString(data.GetStat(UpgradeTypeEnum.Diamond, 2)), luck.GetStatToString(data.GetStat(UpgradeTypeEnum.Diamond, 3))), (luck.DiaStatText.BeforeText.text, luck.DiaStatText.AfterText.text));
        // At level 2 the card reads 22 % silver, 6 % gold and 12.5 % diamond, and the mine rolls
        // with the matching fractions 0.22 and 0.06.
        Assert.Equal(("22 %", "6 %", "12.5 %"), (luck.upgradeButtonStatText.BeforeText.text, luck.GoldStatText.BeforeText.text, luck.DiaStatText.BeforeText.text));
        // the mine's rolls read the raised silver and gold chances
        var hero = Data.myHaveHeroes[0];
        Assert.Equal(0.22f, AreaManager.GetInstance.mineArea.GetSilverLuckValue(hero), 3);
        Assert.Equal(0.06f, AreaManager.GetInstance.mineArea.GetGoldLuckValue(hero), 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AGymLevelRaisesTheSandbagsTierAndARestartKeepsIt() {
        StartGame();
        Data.Money.SetValue(800);
        Panel.UpgradeUIOn(2);
        Button("GYMUpgradePanel", "CapacityUpgradeButton").ClickUpgradeButton();
        Run(1f);
        Assert.Empty(Engine.Exceptions);
        // Tier 2 means the third sandbag is shown and every bag shows its second level model and
        // hides the first; this must hold both after the upgrade and after a restart.
        void AssertTier2() {
            var gym = AreaManager.GetInstance.GYMArea;
            Assert.True(gym.SandBags[2].gameObject.activeSelf);
            Assert.All(gym.SandBags, bag => Assert.Equal((1, false, true), (bag.SandBagNumber, bag.SandBagLevels[0].gameObject.activeSelf, bag.SandBagLevels[1].gameObject.activeSelf)));
        }
        AssertTier2();
        RestartPastTutorial();
        AssertTier2();
    }

    [Fact]
    public void PricesAndPowersFollowTheirSequencesUpToTheMaxLevel() {
        StartGame();
        Data.Money.SetValue(10000);
        Panel.UpgradeUIOn(0);
        Run(0.5f);
        // pre-attack: price 300 × 1.5^(L−1), power 10 + 5 (L−1)
        var preAttack = Button("FlightUpgradePanel", "PreAttackUpgradeButton");
        // At level 1 the price is 300 and the power 10, next 15. After one upgrade, at level 2,
        // the price is 300 × 1.5 = 450 and the powers are 15 and 20.
        Assert.Equal(("300", "10", "15"), (preAttack.PriceText.text, preAttack.upgradeButtonStatText.BeforeText.text, preAttack.upgradeButtonStatText.AfterText.text));
        preAttack.ClickUpgradeButton();
        Assert.Equal(("450", "15", "20"), (preAttack.PriceText.text, preAttack.upgradeButtonStatText.BeforeText.text, preAttack.upgradeButtonStatText.AfterText.text));
        Assert.Equal(15f, AreaManager.GetInstance.flightArea.GetPreAttackDamage());
        // the flight's capacity table has three rows: level 3 is the last
        var capacity = Button("FlightUpgradePanel", "CapacityUpgradeButton");
        capacity.ClickUpgradeButton();
        capacity.ClickUpgradeButton();
        // 300 for the pre-attack, then 800 and 2500 for capacity levels 2 and 3, leaves 6400 of
        // the 10000.
        Assert.Equal(10000 - 300 - 800 - 2500, Data.Money.GetValue());
        Assert.Equal(("MAX LEVEL", 5), (capacity.PriceText.text, AreaManager.GetInstance.flightArea.SlotLimitLenght));
        // At max level a further click takes nothing, and the level stays 3.
        capacity.ClickUpgradeButton();
        Assert.Equal(10000 - 300 - 800 - 2500, Data.Money.GetValue());
        Assert.Equal(3, AreaManager.GetInstance.flightArea.myUpgradeData.GetUpgradeLevel("Capacity"));
        Run(1f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyPetPaysDiamondsFliesThePetInAndItsBonusPaysInItsRoom() {
        StartGame();
        RestartPastTutorial();
        Data.Diamond.SetValue(400);
        Panel.UpgradeUIOn(3);
        var pet = Button("MineUpgradePanel", "MinePetButton");
        Run(0.5f);
        // Before purchase, the pet card shows only its price of 300 diamonds; the upgrade button,
        // bonus button and stat texts are hidden.
        Assert.Equal("300", pet.PetPriceText.text);
        Assert.All(new[] { pet.PetUpgradeButton, pet.PetBonusButton, pet.BeforeAfterTextObj }, o => Assert.False(o.activeSelf));
        pet.BuyPet();
        // 400 − 300 leaves 100 diamonds and the buy count becomes 1; the pet appears in the mine
        // only after its 2.5 s flight in.
        Assert.Equal(100, Data.Diamond.GetValue());
        Assert.Equal(1, Panel.PetBuyCount.GetValue());
        var mine = AreaManager.GetInstance.mineArea;
        Assert.False(mine.myPet.myObj.activeSelf);
        Run(2.5f);
        Assert.True(mine.myPet.myObj.activeSelf);
        Assert.True(pet.PetUpgradeButton.activeSelf);
        Assert.Equal("10 %", pet.upgradeButtonStatText.BeforeText.text);
        // the next pet costs 500
        Button("GYMUpgradePanel", "GYMPetButton").BuyPet();
        Assert.True(Shown("Not enough diamonds"));
        Assert.Equal(100, Data.Diamond.GetValue());
        // the mole adds a tenth (at least 1) to each payout of the mine
        Panel.UpgradeUIOff();
        DragTo(Data.myHaveHeroes[0].myRoomHero, mine);
        // Waits up to 300 s for the hero's first mine payout, then up to 5 s for the next rise.
        // Integer division drives the bonus: 30 becomes 33, and 5 becomes 6 because 5 / 10 is 0.
        Assert.True(Engine.RunUntil(() => Data.Money.GetValue() > 0, 300));
        int paid = Data.Money.GetValue();
        Assert.True(Engine.RunUntil(() => Data.Money.GetValue() > paid, 5));
        Assert.Equal(paid + Math.Max(1, paid / 10), Data.Money.GetValue());
        Assert.Empty(Engine.Exceptions);
        RestartPastTutorial();
        // The restored buy count raises the next pet's price to 500.
        Assert.True(AreaManager.GetInstance.mineArea.myPet.myObj.activeSelf);
        Assert.Equal(500, Panel.GetPetPrice());
    }

    [Fact]
    public void BoughtItemsApplyTheirBuffsAndAreSavedAndRestored() {
        StartGame();
        Data.Money.SetValue(10000);
        var popUp = Singleton<GlobalUIManager>.GetInstance.popUpPanel;
        // A slot's click opens the purchase prompt, and LCB on the popup completes the buy; the
        // pickaxe and the first field item together take 7000 of the 10000.
        Data.myBaseItemPassivePanel.itemPanelSlotList[0].Btn_Click();
        Assert.Equal("Buy Golden pickaxe?", popUp.TitleText.text);
        popUp.LCB();
        Data.myFieldItemPassivePanel.itemPanelSlotList[0].Btn_Click();
        popUp.LCB();
        Run(1f);
        Assert.Equal(3000, Data.Money.GetValue());
        // The pickaxe gives the mine a 0.2 buff for all fight types and the field item gives
        // warriors 0.1 attack. The save records one room item, numbered 0, and one field item.
        Assert.Equal(0.2f, AreaManager.GetInstance.mineArea.MineralValueData.myBuffListInformation.GetBuffValue(FightType.All), 3);
        Assert.Equal(0.1f, Singleton<BattleManager>.GetInstance.heroBuffInformations.GetBuffValue(FightType.Warrior, StatType.Atk), 3);
        Assert.Equal((1, 0, 1), (ObscuredPrefs.GetInt("HaveItemCount"), ObscuredPrefs.GetInt("HaveItemNumber0", -1), ObscuredPrefs.GetInt("FieldHaveItemCount")));
        // the star shield costs 4000: no prompt, nothing bought
        Assert.False(popUp.myGameObject.activeSelf);
        Data.myFieldItemPassivePanel.itemPanelSlotList[1].Btn_Click();
        Assert.True(Shown("Not enough gold"));
        Assert.Equal((false, 3000, 1), (popUp.myGameObject.activeSelf, Data.Money.GetValue(), Data.myFieldHaveItemNumberList.Count));
        Assert.Empty(Engine.Exceptions);
        RestartPastTutorial();
        // The restart reads both item numbers back, unlocks the bought slot, keeps the next one
        // locked and applies both buffs again.
        Assert.Equal(new[] { 0 }, Data.myRoomHaveItemNumberList);
        Assert.Equal(new[] { 0 }, Data.myFieldHaveItemNumberList);
        Assert.False(Data.myBaseItemPassivePanel.itemPanelSlotList[0].LockObj.activeSelf);
        Assert.True(Data.myBaseItemPassivePanel.itemPanelSlotList[1].LockObj.activeSelf);
        Assert.Equal(0.2f, AreaManager.GetInstance.mineArea.MineralValueData.myBuffListInformation.GetBuffValue(FightType.All), 3);
        Assert.Equal(0.1f, Singleton<BattleManager>.GetInstance.heroBuffInformations.GetBuffValue(FightType.Warrior, StatType.Atk), 3);
    }

    [Fact]
    public void ARoomItemForOneFightTypeBuffsThatTypesHeroesOnly() {
        StartPastTutorial(2);   // a warrior and a ranger
        Singleton<DataDictionary>.GetInstance.RoomItemDataDictionary[0].buffFightType = FightType.Ranger;   // the pickaxe for rangers
        Data.Money.SetValue(10000);
        Data.myBaseItemPassivePanel.itemPanelSlotList[0].Btn_Click();
        Singleton<GlobalUIManager>.GetInstance.popUpPanel.LCB();
        var mine = AreaManager.GetInstance.mineArea;
        // GetStat(1) is the mine's level-1 value. The warrior, outside the buff, gets it truncated
        // to an int and the ranger gets 1.2 times it, so a stat of 10 gives 10 and 12.
        float stat = mine.myUpgradeData.GetStat(1);
        Assert.Equal((int)stat, mine.GetMineralValue(Data.myHaveHeroes[0]));
        Assert.Equal((int)(stat * 1.2f), mine.GetMineralValue(Data.myHaveHeroes[1]));
        Assert.Empty(Engine.Exceptions);
    }
}
