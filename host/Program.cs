// The start: loads the loading scene, which loads the main scene, runs the frame loop for the
// simulated seconds given (5 by default), saves the prefs and prints what a player would see.
// Usage: dotnet run --project host -- [seconds] [--prefs DIR] [--log]   (DIR defaults to ./prefs, or
// $GAME_PREFS; --log prints the game's log as it runs)
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
    public static int Main(string[] args) {
        float seconds = 5f;
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "prefs";
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--log") Debug.Echo = true;
            else seconds = float.Parse(args[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        Scenes.Start(Path.GetFullPath(prefs));
        Engine.RunSeconds(seconds);
        PlayerPrefs.Save();
        Console.Write(Report());
        return 0;
    }

    /// <summary>What the screen shows: the room, money, heroes and their rooms, the tutorial.</summary>
    public static string Report() {
        var w = new StringWriter();
        w.WriteLine($"scene: {SceneManager.GetActiveScene().name}   time: {Time.time:F1}s");
        var gm = Singleton<GameManager>.GetInstance;
        var data = Singleton<DataManager>.GetInstance;
        if (gm == null || data == null) { w.WriteLine("(the main scene is not up)"); return w.ToString(); }
        w.WriteLine($"room: {gm.nowRoomState}   money: {data.Money.GetValue()}   diamonds: {data.Diamond.GetValue()}");
        foreach (var h in data.myHaveHeroes)
            w.WriteLine($"hero #{h.mySlotNumber} (kind {h.myUniqueHeroNumber}): level {h.Level}, HP {h.nowHP:F0}, exp {h.nowExp:F0}, {h.myState}");
        w.WriteLine($"tutorial phase: {CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("TutorialClearPhase", -1)}");
        if (Engine.Exceptions.Count > 0) w.WriteLine($"errors: {Engine.Exceptions.Count} (first: {Engine.Exceptions[0].Message})");
        return w.ToString();
    }
}
