/*
 * Creates service and helper components on bare GameObjects and checks what they send or record: a
 * referrer request, an analytics trigger, cross-promotion calls, a stage-clear event, CSV logging,
 * a jump arc and a pay call. Load builds each object inside Engine.Load and applies the optional
 * setter there, before any frame runs. Outputs are read from recording lists such as
 * HttpsClient.SentRequests, CrossPromotion.Requests, Debug.Lines, tracker.loggedEvents and
 * FB.Canvas.PayRequests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Facebook.Unity.Example;
using Percent;
using Percent.Event;
using Percent.Http;
using UnityEngine;
using Xunit;

/// <summary>The outside-service and helper components, each on an object of its own, as a scene holding it would load it.</summary>
public class ServicesTests : GameTest {
    static T Load<T>(Action<T> set = null) where T : Component {
        T c = null;
        // c is captured by the lambda and assigned when Engine.Load runs it, then returned to the
        // caller.
        Engine.Load(() => { c = new GameObject(typeof(T).Name).AddComponent<T>(); set?.Invoke(c); });
        return c;
    }

    [Fact]
    public void ReferrerMessageIsStoredAndRequestedFromTheLogEndpoint() {
        var requester = Load<AndroidReferrerRequester>(r => r.onMessageReceive = new UnityEngine.Events.UnityEvent());
        // request is private, so reflection looks it up with instance and non-public flags. The
        // listener below calls it whenever the message event fires.
        var request = typeof(AndroidReferrerRequester).GetMethod("request", BindingFlags.Instance | BindingFlags.NonPublic);
        requester.onMessageReceive.AddListener(() => request.Invoke(requester, null));
        Engine.RunFrames(1);
        // The message is URL-encoded into the referrer query, with '=' becoming %3D, on a path
        // that contains the device UUID. Exactly one request is expected.
        requester.onNativeMessageReceive("utm_source=store");
        Assert.Equal(new[] { "https://log.example.invalid/log/example-game/" + UUIDLoader.uuid + "/referrer?referrer=utm_source%3Dstore" },
            HttpsClient.SentRequests);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnalyticsTriggerAndCrossPromotionRunAtStart() {
        // The tracker is added to the caller's own object before the first frame, so that one
        // start yields one trigger.
        var caller = Load<TestEventCaller>(c => c.tracker = c.gameObject.AddComponent<PercentTracker>());
        var promotion = Load<TestCaller>();
        Engine.RunFrames(1);
        Assert.Equal(1, caller.tracker.triggerCount);
        // The start of the promotion caller requests showAds with true; showGDPRWindow then adds
        // showPrivacyWindow with false.
        Assert.Equal(new[] { ("showAds", true) }, CrossPromotion.Requests);
        promotion.showGDPRWindow();
        Assert.Equal(("showPrivacyWindow", false), CrossPromotion.Requests.Last());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClearingAStagesLastPhaseIsLoggedToAnalyticsWhenATrackerExists() {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        ObscuredPrefs.SetBool("StageTutorial.IsClear", true);
        var data = Singleton<DataManager>.GetInstance;
        data.AddHero(1);
        data.AddHero(2);
        Restart();
        // The tracker is created after Restart so it exists when the stage is cleared.
        var tracker = new GameObject("GAv3").AddComponent<GoogleAnalyticsV3>();
        var map = Singleton<GlobalUIManager>.GetInstance.stageSelectMap;
        var phaseClear = Singleton<GlobalUIManager>.GetInstance.phaseClearPanel;
        map.OpenWorldMap();
        Run(1);
        map.GoBattleRoom();
        // Steps in half-seconds for up to 120 s until game over. Next is pressed whenever the
        // phase-clear panel waits, so the battle goes on through every phase.
        for (float t = 0; t < 120 && BattleManager.GetInstance.nowBattleState != BattleState.GameOver; t += 0.5f) {
            Run(0.5f);
            if (phaseClear.isPhaseWait) phaseClear.ClickNextButton();
        }
        // Exactly one event is expected for the whole stage, with value 0 and the strings exactly
        // as shown.
        Assert.Equal(new[] { ("STGAE_TRACKING", "STAGE_Clear", "World Number: (Stage01)  Stage Number: (0)", 0L) }, tracker.loggedEvents);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CsvHelpersLogTheirRows() {
        // The quoted field "Hello, hero" keeps its comma and is printed whole, and each row is
        // logged with its index.
        Load<test>(t => t.MyCSV = new TextAsset("EXP,Bonus,Text\n100,1.5,\"Hello, hero\"\n250,2,Well done\n"));
        // The second helper prints cells joined by '|' and turns '*' into a comma.
        Load<ReadDemo>(r => r.csv = new TextAsset("Key,English\nGreeting,Hello* hero"));
        Engine.RunFrames(1);
        Assert.Equal(new[] { "index 0 : 100 1.5 Hello, hero", "index 1 : 250 2 Well done", "Key|English|\nGreeting|Hello, hero|\n" }, Debug.Lines.TakeLast(3));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void JumpTesterArcsFromStartToEndAndAgain() {
        var tester = Load<Tester>(t => {
            t.StartTrf = new GameObject("Start").transform;
            t.EndTrf = new GameObject("End").transform;
            t.EndTrf.position = new Vector3(10, 0, 0);
            t.CenterTrf = new GameObject("Center").transform;
        });
        var path = new List<Vector3>();
        // 18 single-frame samples run past the end of the arc, so the restart is captured.
        for (int i = 0; i < 18; i++) { Engine.RunFrames(1); path.Add(tester.CenterTrf.position); }
        // a parabola through (0,0) and (10,0) whose control point is JumpPower (10) above the middle: top 5 at x = 5
        Assert.All(path, p => Assert.Equal(2 * p.x * (1 - p.x / 10), p.y, 3));
        Assert.Equal(5f, path.Max(p => p.y), 1);
        // the end within shootTime (0.5 s, 15 frames), then the arc starts again
        int end = path.FindIndex(p => p.x >= 10f);
        Assert.InRange(end, 13, 15);
        // The frame after the end point, the centre is back near x = 0.
        Assert.True(path[end + 1].x < 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PayExampleSendsTheTypedProductAndIsAnsweredUnpaid() {
        MenuBase pay = null;
        // Pay is looked up by name in the game's assembly and cast to MenuBase.
        Engine.Load(() => pay = (MenuBase)new GameObject("Pay").AddComponent(typeof(GameManager).Assembly.GetType("Facebook.Unity.Example.Pay")));
        MenuBase.TypedText["Product: "] = "https://example.com/coins.html";
        // With no label pressed, OnGUI sends no request.
        pay.OnGUI();
        Assert.Empty(FB.Canvas.PayRequests);
        // Marking the label as pressed makes the next OnGUI act on Call Pay.
        MenuBase.PressedLabels.Add("Call Pay");
        pay.OnGUI();
        Assert.Equal(new[] { "https://example.com/coins.html" }, FB.Canvas.PayRequests);
        // The recorded answer is cancelled and its response starts with Error Response.
        Assert.True(pay.LastResult.Cancelled);
        Assert.StartsWith("Error Response", pay.LastResponse);
    }
}
