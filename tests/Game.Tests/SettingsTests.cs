/*
 * Exercises the settings panel, sound control, external links, door animation, popups, bottom
 * menu, debug inputs and localization through their public methods. The checks read visible state
 * such as sprites, scales, anchored positions, mute flags and text. Panel() looks up the
 * SettingPanel by name under GlobalUIManager on every call, so it finds the new one after Restart.
 * Persistence is checked by changing a setting, restarting and reading it back.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest {
    /// <summary>
    /// Transform.Find also reaches inactive children, which matters because the panel stays hidden
    /// until opened.
    /// </summary>
    static SettingPanel Panel() => Singleton<GlobalUIManager>.GetInstance.transform.Find("SettingPanel").GetComponent<SettingPanel>();

    [Fact]
    public void SettingPanelMutesMusicAndEffectsAndARestartKeepsTheChoice() {
        StartGame();
        var sound = Singleton<SoundManager>.GetInstance;
        var panel = Panel();
        panel.SettingPanelOn();
        Run(0.3f);
        // Full scale after 0.3 s shows that the opening animation has finished.
        Assert.Equal(1f, panel.myTrf.localScale.x);
        // Music starts on, so its switch shows the On sprite.
        Assert.Same(panel.BgmSwitch.OnSprite, panel.BgmSwitch.myImage.sprite);
        panel.ChangeBGMOnOff();
        panel.ChangeEffectOnOff();
        // Each toggle flips mute on its own AudioSource, and the effects switch changes to its Off
        // sprite.
        Assert.True(sound.BGMAudioSource.mute);
        Assert.True(sound.EffectAudioSource.mute);
        Assert.Same(panel.SfxSwitch.OffSprite, panel.SfxSwitch.myImage.sprite);
        panel.CreditPanelOn();
        Assert.True(panel.CreditPanel.activeSelf);
        panel.CreditPanelOff();
        Assert.False(panel.CreditPanel.activeSelf);
        panel.SettingPanelOff();
        Run(0.3f);
        Assert.False(panel.gameObject.activeSelf);

        // Set before Restart so the restarted game skips the tutorial.
        ObscuredPrefs.SetBool("TutoClear", true);
        Restart();
        // Fetched again after Restart; its mute flags must come from the saved choice.
        sound = Singleton<SoundManager>.GetInstance;
        Assert.True(sound.BGMAudioSource.mute);
        Assert.True(sound.EffectAudioSource.mute);
        panel = Panel();
        panel.SettingPanelOn();
        Run(0.1f);
        // The reopened panel shows the Off sprite to match the restored mute.
        Assert.Same(panel.BgmSwitch.OffSprite, panel.BgmSwitch.myImage.sprite);
        panel.ChangeBGMOnOff();
        Assert.False(sound.BGMAudioSource.mute);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MusicSwapsAndEffectsSkipARepeatWithinTheGapAndRoomsStayMutedWhileAnyReasonRemains() {
        StartGame();
        var sound = Singleton<SoundManager>.GetInstance;
        // Volume is lowered first so that BGMChange setting it back to 1 can be seen.
        sound.BGMAudioSource.volume = 0.3f;
        sound.BGMChange(sound.BattleBGMClip);
        Assert.Same(sound.BattleBGMClip, sound.BGMAudioSource.clip);
        Assert.True(sound.BGMAudioSource.isPlaying);
        Assert.Equal(1f, sound.BGMAudioSource.volume);
        var shots = sound.EffectAudioSource.oneShots;
        int before = shots.Count;
        sound.btnClick.Play();
        // A second Play in the same frame falls within the repeat gap and adds no one-shot.
        sound.btnClick.Play();
        Assert.Equal(before + 1, shots.Count);
        Run(0.1f);
        // After 0.1 s the gap has passed, so this play sounds.
        sound.btnClick.Play();
        Assert.Equal(before + 2, shots.Count);
        var areas = AreaManager.GetInstance;
        Assert.NotEmpty(areas.myAreas);
        // Mute reasons are kept by string. With WorldMap and uiMute both added, removing WorldMap
        // still leaves every room muted; only removing the last reason unmutes them.
        areas.muteAll("WorldMap");
        areas.muteAll("uiMute");
        areas.unmuteAll("WorldMap");
        Assert.All(areas.myAreas, a => Assert.False(a.isSoundOn));
        areas.unmuteAll("uiMute");
        Assert.All(areas.myAreas, a => Assert.True(a.isSoundOn));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LinksOpenStartupsAddresses() {
        StartGame();
        var panel = Panel();
        // Each link button opens its Startup URL, with the AOS variants for more games and rating.
        panel.ClickFacebook();
        panel.ClickYoutube();
        panel.ClickPolicy();
        panel.ClickMoreGame();
        Singleton<GameManager>.GetInstance.ClickRate();
        var s = Startup.Instance;
        // TakeLast(5) checks both the URLs and their order, ending with the rate link opened
        // through GameManager.
        Assert.Equal(new[] { s.facebookLink, s.youtubeLink, s.policyLink, s.moreGamesLinkAOS, s.rateLinkAOS }, Application.OpenedURLs.TakeLast(5));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DoorClosesAndOpens() {
        StartGame();
        var door = Singleton<GameManager>.GetInstance.doorPanel;
        door.DoorCloseAnimation();
        // WaitTime plus 0.1 s lets the close animation finish.
        Run(door.WaitTime() + 0.1f);
        Assert.True(door.doorPanelTrf.gameObject.activeSelf);
        // The closed doors sit at fixed anchored offsets with the light fully opaque.
        Assert.Equal(-1169f, door.UpDoor.anchoredPosition.y);
        Assert.Equal(1188f, door.DownDoor.anchoredPosition.y);
        Assert.Equal(1f, door.Light.color.a);
        door.DoorOpenAnimation();
        // 0.4 s is enough for the doors to open and the panel to hide.
        Run(0.4f);
        Assert.Equal(0f, door.UpDoor.anchoredPosition.y);
        Assert.False(door.doorPanelTrf.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PopUpButtonsRunTheirCallbackAndClose() {
        StartGame();
        var ui = Singleton<GlobalUIManager>.GetInstance;
        int yes = 0;
        // SetPopUpPanel takes the title and the yes callback; the buttons read Yes and No.
        ui.SetPopUpPanel("Sell this?", () => yes++);
        Run(0.2f);
        var popUp = ui.popUpPanel;
        Assert.True(popUp.gameObject.activeSelf);
        Assert.Equal("Sell this?", popUp.TitleText.text);
        Assert.Equal("Yes", popUp.leftBtn.buttonText.text);
        Assert.Equal("No", popUp.rightBtn.buttonText.text);
        // LCB runs the callback and closes the popup.
        popUp.LCB();
        Run(0.2f);
        Assert.Equal(1, yes);
        Assert.False(popUp.gameObject.activeSelf);
        ui.SetPopUpPanel("Sell this?", () => yes++);
        // RCB closes without the callback, so yes stays 1.
        popUp.RCB();
        Run(0.2f);
        Assert.Equal(1, yes);
        Assert.False(popUp.gameObject.activeSelf);
        // a callback may ask again, and a popup set up while the last one shrinks stays open
        ui.SetPopUpPanel("Sell this?", () => ui.SetPopUpPanel("Heal all heroes?", () => yes++));
        // The callback sets a new popup while the old one closes, so the panel ends open with the
        // new title.
        popUp.LCB();
        Run(0.2f);
        Assert.True(popUp.gameObject.activeSelf);
        Assert.Equal("Heal all heroes?", popUp.TitleText.text);
        popUp.RCB();
        // A new popup is set only 0.05 s into the close; it must reach full scale and stay open.
        Run(0.05f);
        ui.SetPopUpPanel("Sell this?", () => yes++);
        Run(0.2f);
        Assert.True(popUp.gameObject.activeSelf);
        Assert.Equal(1f, popUp.myTrf.localScale.x, 3);
        // while the game is paused it closes all the same
        Time.timeScale = 0;
        // Both popups closed in this stretch were closed with RCB, so no callback runs and yes is
        // still 1 afterward.
        popUp.RCB();
        Run(0.2f);
        Assert.False(popUp.gameObject.activeSelf);
        Time.timeScale = 1;
        Assert.Equal(1, yes);

        // PopObject hands out a pooled instance and UpText shows it with the message.
        var text = ui.myPopUpTextPoolManager.PopObject();
        text.UpText(Vector2.zero, "Not enough gold");
        Assert.True(text.gameObject.activeSelf);
        var level = ui.myLevelUpPopUpManager.PopObject();
        // With 5 the text reads "Lv.5+1" and a level-up line.
        level.LevelUpText(Vector2.zero, 5, true);
        Assert.Equal("Lv.5+1\nLEVEL UP!", level.myText.text);
        // After 1.1 s the level text has risen to 64 and the message to 128 from zero; the message
        // has faded to alpha 0 and deactivated.
        Run(1.1f);
        Assert.Equal(64f, level.myTrf.anchoredPosition.y, 0);
        Assert.Equal(128f, text.myTrf.anchoredPosition.y, 0);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal(0f, text.myText.color.a);
        // The same instances come back from PopObject, so both returned to their pools.
        Assert.Same(text, ui.myPopUpTextPoolManager.PopObject());
        Assert.Same(level, ui.myLevelUpPopUpManager.PopObject());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BottomMenuSlidesPagesMovesTheCameraAndMutesRoomsAwayFromHome() {
        StartPastTutorial();
        var ui = Singleton<GlobalUIManager>.GetInstance;
        var swipe = ui.swipePanels;
        Assert.Same(swipe.HomePanel, swipe.TargetPanel);
        // Clicks the ShopTab button through OnPointerClick with a synthetic pointer event.
        swipe.transform.Find("ShopTab").GetComponent<UnityEngine.UI.Button>().OnPointerClick(Pointer(Vector3.zero));
        Run(0.4f);
        Assert.Same(swipe.ShopPanel, swipe.TargetPanel);
        Assert.True(swipe.ShopPanel.gameObject.activeSelf);
        // Moving to the shop page pans the main camera to x 12.42 and mutes every room.
        Assert.Equal(12.42f, ui.mainCamTrf.position.x, 2);
        Assert.Equal(0f, swipe.ShopPanel.myTrf.anchoredPosition.x);
        // the highlight box stands on the chosen page's tab in the menu
        Assert.Equal(465f, swipe.targetBoxTrf.position.x);
        Assert.All(AreaManager.GetInstance.myAreas, a => Assert.False(a.isSoundOn));
        // SetTargetDir switches pages directly, without a tab click.
        swipe.SetTargetDir(swipe.HeroDicPanel);
        Run(0.4f);
        // Once the slide finishes, the previous page is deactivated.
        Assert.False(swipe.ShopPanel.gameObject.activeSelf);
        Assert.True(swipe.HeroDicPanel.gameObject.activeSelf);
        Assert.Equal(-465f, swipe.targetBoxTrf.position.x);
        swipe.SetTargetDir(swipe.HomePanel);
        Run(0.4f);
        // Back on the home page the camera returns to 0 and the rooms are unmuted.
        Assert.Equal(0f, ui.mainCamTrf.position.x, 2);
        Assert.All(AreaManager.GetInstance.myAreas, a => Assert.True(a.isSoundOn));
        Assert.Equal(155f, swipe.targetBoxTrf.position.x);
        // With the world map open, SetTargetDir is ignored and the target stays on Home.
        ui.stageSelectMap.OpenWorldMap();
        swipe.SetTargetDir(swipe.ShopPanel);
        Assert.Same(swipe.HomePanel, swipe.TargetPanel);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DebugInputsAddHeroRuneGoldDiamondsAndSetTheTimeScale() {
        StartGame();
        var data = Singleton<DataManager>.GetInstance;
        // Each debug button parses its own input field. Money and diamonds add the typed amount,
        // and the hero button adds the hero with that unique number.
        data.moneyInputField.text = "500";
        data.DebugAddMoney();
        data.DiamondInputField.text = "30";
        data.DebugAddDiamond();
        Assert.Equal(500, data.Money.GetValue());
        Assert.Equal(30, data.Diamond.GetValue());
        int heroes = data.myHaveHeroes.Count, runes = data.myHaveRunes.Count;
        data.myInputField.text = "2";
        data.DebugAddHero();
        Assert.Equal(heroes + 1, data.myHaveHeroes.Count);
        Assert.Equal(2, data.myHaveHeroes.Last().myUniqueHeroNumber);
        // The rune button adds one rune, and the time-scale button sets Time.timeScale to the
        // typed value.
        data.myInputField3.text = "1";
        data.DebugAddRune();
        Assert.Equal(runes + 1, data.myHaveRunes.Count);
        data.myInputField2.text = "3";
        data.DebugTimeScaleChange();
        Assert.Equal(3f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LabelsTakeTheLanguagesFontAndTextAndKoreanPicksItsParticle() {
        StartGame();
        var locale = Singleton<LocaleManager>.GetInstance;
        var panel = Panel();
        // The LocaleTextChanger on the Title child fills its label when the panel opens.
        var title = panel.transform.Find("Title").GetComponent<LocaleTextChanger>();
        panel.SettingPanelOn();
        Run(0.1f);
        Assert.Equal("Settings", title.myText.text);
        // English uses its own font at size 14.
        Assert.Same(locale.englishFontInformation.font, title.myText.font);
        Assert.Equal(14, title.myText.fontSize);
        // the table's '*' stands for a comma
        Assert.Equal("Welcome aboard, recruit!", locale.GetValue("Tutorial.Message.1"));
        // Changing lang and calling SetText reapplies text, font and size, so the Korean font at
        // size 12 is used.
        locale.lang = "Korean";
        title.SetText();
        Assert.Equal("설정", title.myText.text);
        Assert.Same(locale.koreanFontInformation.font, title.myText.font);
        Assert.Equal(12, title.myText.fontSize);
        // the item shop's prompt in Korean picks the particle by the name's last syllable
        Singleton<DataManager>.GetInstance.Money.PlusValue(10000);
        var slots = Singleton<DataManager>.GetInstance.myBaseItemPassivePanel.itemPanelSlotList;
        var popUp = Singleton<GlobalUIManager>.GetInstance.popUpPanel;
        // 10000 gold was added first so the item prompts appear. A name ending in a final
        // consonant takes 을 and one ending in a vowel takes 를.
        slots[1].Btn_Click();
        Assert.Equal("아령을 구매하시겠습니까?", popUp.TitleText.text);
        // The first prompt is closed before the second is opened.
        popUp.RCB();
        slots[0].Btn_Click();
        Assert.Equal("황금 곡괭이를 구매하시겠습니까?", popUp.TitleText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALanguageOtherThanKoreanReadsEnglish() {
        // Starts from the first scene with Prefs and waits up to 30 for the main scene, without
        // the usual test start.
        Scenes.Start(Prefs);
        Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Scenes.Main, 30f);
        var locale = Singleton<LocaleManager>.GetInstance;
        // An unsupported language falls back to English after a frame.
        locale.lang = "Japanese";
        Run(0.1f);
        Assert.Equal("English", locale.lang);
        Assert.Equal("Not enough gold", locale.GetValue("System.PopUpMessage.LackGold"));
    }
}
