/*
 * Starts the game through its loading scene and checks what a second start keeps. Before the
 * tutorial is cleared only the saved tutorial phase survives; after it is cleared the money
 * survives too. A second test reads locale values, including a missing key and a switch to the
 * Korean table.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest {
    [Fact]
    public void LoadingSceneLoadsTheMainSceneAndASecondStartRestoresTheSave() {
        StartGame();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(RoomState.BaseRoom, Singleton<GameManager>.GetInstance.nowRoomState);
        Singleton<DataManager>.GetInstance.Money.PlusValue(1234);
        ObscuredPrefs.SetInt("TutorialClearPhase", 3);
        // until the tutorial is cleared, a start keeps only the tutorial's phase
        Restart();
        Assert.NotEqual(1234, Singleton<DataManager>.GetInstance.Money.GetValue());
        Assert.Equal(3, Singleton<GameManager>.GetInstance.TutorialManager.lastPhase);
        Singleton<DataManager>.GetInstance.Money.SetValue(4321);
        // With TutoClear set, the start loads the whole save, so the 4321 set just before comes
        // back.
        ObscuredPrefs.SetBool("TutoClear", true);
        Restart();
        Assert.Equal(4321, Singleton<DataManager>.GetInstance.Money.GetValue());
    }
}

public class LocaleTests : GameTest {
    [Fact]
    public void LocaleManagerReadsTheTableThroughCSVImporter() {
        StartGame();
        var locale = Singleton<LocaleManager>.GetInstance;
        Assert.Equal("Not enough gold", locale.GetValue("System.PopUpMessage.LackGold"));
        Assert.Equal("Welcome aboard, recruit!", locale.GetValue("Tutorial.Message.1"));
        // A key absent from the table comes back as keyN- followed by the key, not as an empty
        // string.
        Assert.Equal("keyN-No.Such.Key", locale.GetValue("No.Such.Key"));
        locale.lang = "Korean";
        Assert.Equal("골드가 부족합니다", locale.GetValue("System.PopUpMessage.LackGold"));
    }
}
