/*
 * Drives the shop: tab slides, gold and diamond goods, pet and potion buttons, failure feedback,
 * reward cards, packages, in-app purchases and restores, special-deal and daily-box rotations, and
 * ad rewards. Find searches the shop by object name, inactive children included; Asset loads goods
 * and package definitions by type and name. PopUps and Cards read what the pooled popup texts and
 * the reward panel show at that moment. Purchases that show a card are followed by TapCard so that
 * the next purchase starts with an empty card panel. Timers are tested by writing a past time from
 * Ago into prefs and restarting.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Percent.Event;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : GameTest {
    static DataManager Data => Singleton<DataManager>.GetInstance;
    static GlobalUIManager UI => Singleton<GlobalUIManager>.GetInstance;
    static ShopPanel Shop => UnityEngine.Object.FindObjectOfType<ShopPanel>();
    /// <summary>
    /// First throws when no child has the name, so a missing object fails the test at the lookup.
    /// </summary>
    static T Find<T>(string name) where T : Component => Shop.GetComponentsInChildren<T>(true).First(c => c.name == name);
    static T Asset<T>(string name) where T : UnityEngine.Object => (T)DataAssets.Get(typeof(T), name);
    /// <summary>
    /// Without includeInactive only active popups are read, so texts that have faded out are not
    /// counted.
    /// </summary>
    static string[] PopUps => UI.myPopUpTextPoolManager.GetComponentsInChildren<PopUpText>().Select(p => p.myText.text).ToArray();
    /// <summary>
    /// Only cards currently shown on the reward panel are returned.
    /// </summary>
    static ShopItemAnim[] Cards => UI.shopItemGetPanel.myTrf.GetComponentsInChildren<ShopItemAnim>();

    /// <summary>Taps the card on screen and lets it fade out.</summary>
    static void TapCard() {
        // Single fails if no card or more than one card is showing.
        Cards.Single().Click();
        Run(0.6f);
    }

    [Fact]
    public void TabsSlideThePanelsAndSwapTheSprites() {
        StartGame();
        // The diamond tab slides its panel to 0 and the cash panel to -1242, where it is hidden;
        // the cash tab then mirrors this to +1242.
        Shop.SetDiamondPanel();
        Run(0.5f);
        Assert.Equal(0f, Shop.DiamondPanelTrf.anchoredPosition.x, 1);
        Assert.Equal(-1242f, Shop.CashPanelTrf.anchoredPosition.x, 1);
        Assert.False(Shop.CashPanelTrf.gameObject.activeSelf);
        Assert.Same(Shop.ActiveSprite, Shop.DiamondButtonRen.sprite);
        Assert.Same(Shop.DisactiveSprite, Shop.CashButtonRen.sprite);
        Shop.SetCashPanel();
        Run(0.5f);
        Assert.Equal(0f, Shop.CashPanelTrf.anchoredPosition.x, 1);
        Assert.Equal(1242f, Shop.DiamondPanelTrf.anchoredPosition.x, 1);
        Assert.False(Shop.DiamondPanelTrf.gameObject.activeSelf);
        Assert.Same(Shop.ActiveSprite, Shop.CashButtonRen.sprite);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoodsBoughtWithDiamondsOrGoldAreGrantedAndOneTimeGoodsStaySoldOut() {
        StartPastTutorial();
        // 150 diamonds cover the 100-diamond goods.
        Data.Diamond.PlusValue(150);
        // each label shows its price and amount
        Assert.Equal(("100", "30000", "10000", "5"), (Find<GoodsBuyBtn>("DiaGoodsBtn").PriceText.text, Find<GoodsBuyBtn>("DiaGoodsBtn").GoodsText.text,
            Find<GoodsBuyBtn>("GoldGoodsBtn").PriceText.text, Find<GoodsBuyBtn>("GoldGoodsBtn").GoodsText.text));
        // Spending 100 leaves 50 diamonds, and 30000 gold is granted from zero.
        Find<GoodsBuyBtn>("DiaGoodsBtn").DoBuy();
        Assert.Equal(50, Data.Diamond.GetValue());
        Assert.Equal(30000, Data.Money.GetValue());
        Assert.True(Find<GoodsBuyBtn>("DiaGoodsBtn").soldOutImage.gameObject.activeSelf);
        TapCard();
        // The gold goods cost 10000, leaving 20000, and add 5 diamonds for 55.
        Find<GoodsBuyBtn>("GoldGoodsBtn").DoBuy();
        Assert.Equal(20000, Data.Money.GetValue());
        Assert.Equal(55, Data.Diamond.GetValue());
        TapCard();
        Restart();
        // The diamond goods are one-time. GoldByDiaIsBuy is saved, and after Restart the button
        // stays sold out and disabled, while the gold goods can still be bought.
        Assert.True(ObscuredPrefs.GetBool("GoldByDiaIsBuy"));
        Assert.True(Find<GoodsBuyBtn>("DiaGoodsBtn").soldOutImage.gameObject.activeSelf);
        Assert.False(Find<GoodsBuyBtn>("DiaGoodsBtn").button.enabled);
        Assert.False(Find<GoodsBuyBtn>("GoldGoodsBtn").soldOutImage.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoldPotionAndPetButtonsSpendDiamonds() {
        StartPastTutorial();
        // 670 diamonds exactly cover the gold, potion and pet buttons, ending at 0.
        Data.Diamond.PlusValue(670);
        Find<GoldBuyButton>("GoldBuyButton").BtnClick();
        Assert.Equal(5000, Data.Money.GetValue());
        Find<PotionBuyButton>("PotionBuyButton").BtnClick();
        // The potion starts burning in GYMArea with 180 on its timer.
        var gym = AreaManager.GetInstance.myAreas.First(a => a.name == "GYMArea");
        Assert.True(gym.isBurningOn);
        Assert.Equal(180f, gym.timeSaver.GetValue(), 0);
        var pet = Find<PetBuyButton>("PetBuyButton");
        Assert.Equal("Singing bird Buy", pet.petNameText.myText.text);
        Assert.False(pet.upgradeButton.activeInHierarchy);
        // Buying the pet makes pet 6 owned and also marks RoomBird1Btn sold out.
        pet.BtnClick();
        Assert.Equal(0, Data.Diamond.GetValue());
        Assert.True(Singleton<DataDictionary>.GetInstance.petInformations[6].GetHave());
        Assert.True(Find<GoodsBuyBtn>("RoomBird1Btn").soldOutImage.gameObject.activeSelf);
        // the owned pet's button gives way to its upgrade button
        Assert.False(pet.gameObject.activeSelf);
        Assert.True(pet.upgradeButton.activeInHierarchy);
        Run(0.5f);
        Restart();
        // After Restart the upgrade button is still shown in place of the buy button.
        Assert.True(Find<PetBuyButton>("PetBuyButton").upgradeButton.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TooLittleShakesTheButtonShowsWhatIsLackingAndChangesNothing() {
        StartGame();
        // 5 diamonds and no gold are too little for every purchase tried below.
        Data.Diamond.PlusValue(5);
        var pet = Find<PetBuyButton>("PetBuyButton");
        pet.BtnClick();
        var sound = Singleton<SoundManager>.GetInstance;
        // The pet failure plays the error click sound.
        Assert.Same(sound.btnClickError.clip, sound.EffectAudioSource.oneShots.Last());
        var diaGoods = Find<GoodsBuyBtn>("DiaGoodsBtn");
        diaGoods.DoBuy();
        Find<GoodsBuyBtn>("GoldGoodsBtn").DoBuy();
        Find<GoldBuyButton>("GoldBuyButton").BtnClick();
        Run(0.1f);
        // After 0.1 s the buttons are mid-shake, away from their zero positions.
        Assert.NotEqual(Vector2.zero, diaGoods.GetComponent<RectTransform>().anchoredPosition);
        Assert.NotEqual(Vector2.zero, pet.GetComponent<RectTransform>().anchoredPosition);
        // One message per failed try, in order: pet, diamond goods, gold goods, gold button.
        Assert.Equal(new[] { "Not enough diamonds", "Not enough diamonds", "Not enough gold", "Not enough diamonds" }, PopUps);
        // Balances, the sold-out flag and the card panel are all unchanged.
        Assert.Equal(5, Data.Diamond.GetValue());
        Assert.Equal(0, Data.Money.GetValue());
        Assert.False(diaGoods.soldOutImage.gameObject.activeSelf);
        Assert.False(UI.shopItemGetPanel.gameObject.activeSelf);
        Run(1f);
        // After another second the shakes have settled back to zero.
        Assert.Equal(Vector2.zero, diaGoods.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(Vector2.zero, pet.GetComponent<RectTransform>().anchoredPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoodsOfEachKindAreGrantedAndShownOnTheirCard() {
        StartGame();
        var panel = UI.shopItemGetPanel;
        // Grants one goods, waits for its card, checks the card's type, taps it away and checks
        // that the panel closed.
        void Get(string goods, Type card) {
            panel.ShopItemListAnimCall(Asset<GoodsInformation>(goods));
            Run(0.5f);
            Assert.IsType(card, Cards.Single());
            TapCard();
            Assert.False(panel.gameObject.activeSelf);
        }
        Get("PackGold", typeof(ShopItemAnimator));
        Assert.Equal(50000, Data.Money.GetValue());
        Get("PackDia", typeof(ShopItemAnimator));
        Assert.Equal(300, Data.Diamond.GetValue());
        Get("Bird1", typeof(ShopItemPetAnimator));
        Assert.True(Singleton<DataDictionary>.GetInstance.petInformations[1].GetHave());
        Get("Star5Hero", typeof(ShopItemHeroAnimator));
        // Star5Hero grants hero 36.
        Assert.False(Data.CheckHeroNotHave(36));
        Get("PackHeroBox", typeof(ShopItemHeroAnimator));
        Assert.False(Data.CheckHeroNotHave(Asset<GoodsInformation>("PackHeroBox").lastIndex));
        // hero 1 is owned already: it turns into EXP for that hero
        var exp = Data.myHaveHeroes[0].nowExp;
        Get("PackHero", typeof(ShopItemHeroAnimator));
        Assert.True(Asset<GoodsInformation>("PackHero").isOverlap);
        // The EXP can carry into a new level, so either a higher nowExp or a higher level passes.
        Assert.True(Data.myHaveHeroes[0].nowExp > exp || Data.myHaveHeroes[0].Level > 1);
        Get("PackRuneBox", typeof(ShopItemRuneAnimator));
        Assert.Single(Data.myHaveRunes);
        Get("PackPotion", typeof(ShopItemPotionAnimator));
        // The potion burns myAreas[3], while the burning pack sets isBurningOn on the boss.
        Assert.True(AreaManager.GetInstance.myAreas[3].isBurningOn);
        Get("PackBurning", typeof(ShopItemBurningAnimator));
        Assert.True(UI.boss.isBurningOn);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APackageGrantsEveryItemAndPlaysTheirCardsInTurn() {
        StartGame();
        var first = Asset<PackageInformation>("FirstPackage");
        // Every item is granted at once on this call; the cards then follow one per tap: gold,
        // diamonds, hero.
        UI.shopItemGetPanel.ShopItemListAnimCall(first);
        Assert.Equal(50000, Data.Money.GetValue());
        Assert.Equal(300, Data.Diamond.GetValue());
        Assert.False(Data.CheckHeroNotHave(Asset<GoodsInformation>("PackHeroBox").lastIndex));
        Run(0.5f);
        Assert.IsType<ShopItemAnimator>(Cards.Single());
        TapCard();
        Assert.Equal(GoodsEnum.Dia, Cards.Single().myItemInformation.goodsEnum);
        TapCard();
        Assert.IsType<ShopItemHeroAnimator>(Cards.Single());
        TapCard();
        Assert.False(UI.shopItemGetPanel.gameObject.activeSelf);
        // Afterward the package counts as bought and the shop's cover is shown.
        Assert.True(first.GetBuy());
        Assert.True(Shop.cover.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CashPurchasesGrantOnlyWhenPaid() {
        StartGame();
        var btn = Find<GoodsBuyBtn>("CashGoodsBtn");
        // With no success queued, the request is answered unpaid: the loading panel shows and then
        // hides, and no diamonds or revenue event follow.
        btn.DoBuy();
        Assert.True(UI.LoadingPanel.activeSelf);
        Run(0.1f);
        Assert.False(UI.LoadingPanel.activeSelf);
        Assert.Equal(0, Data.Diamond.GetValue());
        Assert.Equal(new[] { "dia_100" }, IapManager.PurchaseRequests);
        Assert.Empty(Startup.Instance.richEvents);
        // SucceedNextPurchase makes only the next request pay.
        IapManager.SucceedNextPurchase();
        btn.DoBuy();
        Run(0.1f);
        Assert.False(UI.LoadingPanel.activeSelf);
        Assert.Equal(100, Data.Diamond.GetValue());
        // The paid purchase records a revenue event with product, price text and category, and the
        // button's tracker records the product.
        Assert.Equal(("dia_100", "0.99", "Diamond"), Startup.Instance.richEvents.Single());
        Assert.Equal(new[] { "dia_100" }, btn.GetComponent<PercentTracker>().inAppPurchases);
        TapCard();
        // the special deal: the first package
        Shop.SpecialDealBox.DoBuy();
        // The unpaid package is not marked bought and grants no gold.
        Run(0.1f);
        Assert.False(Asset<PackageInformation>("FirstPackage").GetBuy());
        Assert.Equal(0, Data.Money.GetValue());
        IapManager.SucceedNextPurchase();
        Shop.SpecialDealBox.DoBuy();
        Run(0.1f);
        // Failed requests are recorded too, so each product appears twice.
        Assert.Equal(new[] { "dia_100", "dia_100", "pack_first", "pack_first" }, IapManager.PurchaseRequests);
        Assert.Equal(50000, Data.Money.GetValue());
        Assert.Equal(("pack_first", "4.99", "Package"), Startup.Instance.richEvents.Last());
        Assert.Equal(new[] { "pack_first" }, Shop.SpecialDealBox.GetComponent<PercentTracker>().inAppPurchases);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RestoreGrantsThePetsAndTheHeroOnceAndMarksTheirButtonsBought() {
        StartGame();
        // The restore button sends one restore request but grants nothing by itself.
        Find<RestoreButton>("RestoreButton").DoRestore();
        Assert.Equal(1, IapManager.RestoreRequests);
        Assert.False(Singleton<DataDictionary>.GetInstance.petInformations[1].GetHave());
        var iap = Singleton<IapController>.GetInstance;
        iap.DoRestoreBird1();
        iap.DoRestoreBird2();
        iap.DoRestoreBird3();
        iap.DoRestoreRoomBird1();
        iap.DoRestoreRoomBird2();
        // DoRestore5Star runs twice, yet the hero is added only once: two heroes, the starting one
        // plus 36.
        iap.DoRestore5Star();
        iap.DoRestore5Star();
        // Each bird restore owns its pet index.
        foreach (var pet in new[] { 1, 5, 4, 6, 7 }) Assert.True(Singleton<DataDictionary>.GetInstance.petInformations[pet].GetHave());
        Assert.Equal(2, Data.myHaveHeroes.Count);
        Assert.False(Data.CheckHeroNotHave(36));
        // Every restored button's goods are marked bought and shown sold out.
        foreach (var b in new[] { "Bird1Btn", "Bird2Btn", "Bird3Btn", "RoomBird1Btn", "RoomBird2Btn", "Star5Btn" }) {
            Assert.True(Find<GoodsBuyBtn>(b).myGoodsInformation.GetIsBuy());
            Assert.True(Find<GoodsBuyBtn>(b).soldOutImage.gameObject.activeSelf);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARestoreOutsideTheMainSceneIsDoneWhenTheMainSceneStarts() {
        StartPastTutorial();
        // Saved so that the fresh start from the first scene reads this state.
        PlayerPrefs.Save();
        Scenes.Start(Prefs);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The restore arrives while scene 1 is active, before the main scene.
        Singleton<IapController>.GetInstance.DoRestoreBird2();
        // The null-conditional covers the case where no DataDictionary exists yet; either way the
        // pet is not owned yet.
        Assert.False(Singleton<DataDictionary>.GetInstance?.petInformations[5].GetHave() ?? false);
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Main, 30f);
        // Two frames let the held restore apply once the main scene is up.
        Engine.RunFrames(2);
        Assert.True(Singleton<DataDictionary>.GetInstance.petInformations[5].GetHave());
        Assert.True(Find<GoodsBuyBtn>("Bird2Btn").soldOutImage.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Formats the moment the given number of hours before now in the layout the shop timers are
    /// saved in; for example Ago(21) is 21 hours ago.
    /// </summary>
    static string Ago(double hours) => DateTime.Now.AddHours(-hours).ToString("yyyy/MM/dd HH:mm:ss");

    [Fact]
    public void SpecialDealsGoFromTheFirstPackToTheOverFiveHeroPackToTheShuffledPacks() {
        StartPastTutorial();
        // Before any trigger the First package is offered, with no cover and no timer.
        Assert.Same(Asset<PackageInformation>("FirstPackage"), Shop.SpecialDealBox.targetPackageInformation);
        Assert.False(Shop.cover.activeSelf);
        Assert.False(Shop.timerObj.activeSelf);
        // Heroes 2 to 6 bring the count to six, which moves the state to higherHero6 and offers
        // Over5HeroPack.
        for (int hero = 2; hero <= 6; hero++) Data.AddHero(hero);
        Run(0.1f);
        Assert.Equal((int)SpecialPackageState.higherHero6, ObscuredPrefs.GetInt("ShopPanel.SpecialPackState"));
        Assert.Same(Asset<PackageInformation>("Over5HeroPack"), Shop.SpecialDealBox.targetPackageInformation);
        Assert.True(Shop.timerObj.activeSelf);
        // A fresh 20-hour timer reads 20:00 or 19:59, depending on the second boundary.
        Assert.Matches("^(20:00|19:59)$", Shop.timeText.text);
        // 21 hours later the shuffled packs begin, each for 20 hours
        ObscuredPrefs.SetString("ShopPanel.Timer", Ago(21));
        Restart();
        Run(0.1f);
        Assert.Equal((int)SpecialPackageState.random, ObscuredPrefs.GetInt("ShopPanel.SpecialPackState"));
        Assert.Equal(0, ObscuredPrefs.GetInt("ShopPanel.RandomPackIndex"));
        // The shuffle is saved as ArraySaveName0 to 2, which must form a permutation of 0, 1 and
        // 2.
        var order = Enumerable.Range(0, 3).Select(i => ObscuredPrefs.GetInt("ShopPanel.ArraySaveName" + i)).ToArray();
        Assert.Equal(new[] { 0, 1, 2 }, order.OrderBy(i => i));
        Assert.Same(Shop.randomPack[order[0]], Shop.SpecialDealBox.targetPackageInformation);
        Assert.Matches("^(20:00|19:59)$", Shop.timeText.text);
        // 20.5 hours exceeds a 20-hour slot, so the index moves to 1, the first pack is marked
        // passed and the second is offered.
        ObscuredPrefs.SetString("ShopPanel.Timer", Ago(20.5));
        Restart();
        Run(0.1f);
        Assert.Equal(1, ObscuredPrefs.GetInt("ShopPanel.RandomPackIndex"));
        Assert.True(Shop.randomPack[order[0]].GetPass());
        Assert.Same(Shop.randomPack[order[1]], Shop.SpecialDealBox.targetPackageInformation);
        Assert.False(Shop.cover.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheDailyBoxDrawsThreeOffersKeepsThemAcrossARestartAndRedrawsAtMidnight() {
        StartPastTutorial();
        for (int n = 2; n <= 4; n++) Data.AddHero(n);
        var box = Find<DiaDailyBox>("DiaDailyBox");
        // redrawn (as at midnight) until a hero's EXP offer is among the three
        do box.DoChange(); while (!box.targetIndexs.Contains(0));
        var picks = box.targetIndexs.ToList();
        Assert.Equal(3, box.liveBtns.Count(b => b.gameObject.activeSelf));
        foreach (var (btn, i) in box.liveBtns.Select((b, i) => (b, i)).Where(p => picks[p.i] == 0)) {
            // The EXP offer's price is value2 × 1.3, truncated; for example value2 100 gives 130.
            Assert.Equal((int)(btn.myGoodsInformation.value2 * 1.3f), btn.NeedDiaValue);
            Assert.Equal("EXP +" + btn.myGoodsInformation.value2, btn.ExpText.text);
        }
        Run(0.1f);
        // the other offers show their price and name
        var names = new System.Collections.Generic.Dictionary<string, string> {
            ["DailyGoldBtn"] = "20000", ["DailyRuneBoxBtn"] = "Random rune box", ["DailyBurningBtn"] = "Burning time", ["DailyPotionBtn"] = "HP potion" };
        foreach (var btn in box.liveBtns.Where((b, i) => picks[i] != 0))
            Assert.Equal((btn.NeedDiaValue.ToString(), names[btn.name]), (btn.PriceText.text, btn.GoodsText.text));
        // The countdown shows as HH:MM.
        Assert.Matches(@"^\d\d:\d\d$", box.timeText.text);
        Restart();
        box = Find<DiaDailyBox>("DiaDailyBox");
        // After Restart the same three offers are kept.
        Assert.Equal(picks, box.targetIndexs);
        Assert.Equal(3, box.liveBtns.Count(b => b.gameObject.activeSelf));
        // the hero's EXP offer: bought, it is sold out until the next day's draw
        var bought = box.liveBtns[picks.IndexOf(0)];
        // value indexes myHaveHeroes and picks the hero whose EXP the offer raises.
        var hero = Data.myHaveHeroes[bought.myGoodsInformation.value];
        var (exp, level) = (hero.nowExp, hero.Level);
        // Exactly the price is added, so the balance returns to 0.
        Data.Diamond.PlusValue(bought.NeedDiaValue);
        bought.DoBuy();
        Assert.Equal(0, Data.Diamond.GetValue());
        Assert.True(hero.nowExp > exp || hero.Level > level);
        Assert.True(bought.soldOutImage.gameObject.activeSelf);
        TapCard();
        // A saved time 0.1 hours in the past is already due, so the restart redraws and stores the
        // next midnight.
        ObscuredPrefs.SetString("Shop.DailyPackTime", Ago(0.1));
        Restart();
        Run(0.1f);
        box = Find<DiaDailyBox>("DiaDailyBox");
        Assert.Equal(DateTime.Now.AddDays(1).Date, DateTime.Parse(ObscuredPrefs.GetString("Shop.DailyPackTime")));
        // The redraw resets the bought flag and keeps three buttons; only three GoodsBuyBtn
        // children exist, so the buttons were replaced rather than added.
        Assert.False(bought.myGoodsInformation.GetIsBuy());
        Assert.Equal(3, box.liveBtns.Count);
        Assert.Equal(3, box.GetComponentsInChildren<GoodsBuyBtn>().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AdGoodsAreGrantedAfterTheVideoAndComeBackAfterTheirTime() {
        StartPastTutorial();
        var ad = Find<AdGoodsButton>("AdGoodsButton");
        // One watched video grants 10 diamonds and disables the button behind a cover counting
        // down from 00:15.
        ad.GetGoods();
        Run(0.1f);
        Assert.Equal(1, MopubCommunicator.VideosWatched);
        Assert.Equal(10, Data.Diamond.GetValue());
        Assert.False(ad.myButton.enabled);
        Assert.True(ad.timerCoverObj.activeSelf);
        Assert.Matches("^00:1[45]$", ad.timerCoverText.text);
        TapCard();
        // A start 16 s ago is past the wait, so after Restart the button is enabled again and
        // IsActive is saved.
        ObscuredPrefs.SetString("AdGoodsButton.Timer", Ago(16 / 3600.0));
        Restart();
        Run(0.1f);
        ad = Find<AdGoodsButton>("AdGoodsButton");
        Assert.True(ad.myButton.enabled);
        Assert.False(ad.timerCoverObj.activeSelf);
        Assert.True(ObscuredPrefs.GetBool("AdGoodsButton.IsActive"));
        Assert.Empty(Engine.Exceptions);
    }
}
