using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one player per process: tests that run the game run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh prefs folder of the test's own.</summary>
public abstract class GameTest : IDisposable {
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected void StartGame(int seed = 1) {
        UnityEngine.Random.InitState(seed);
        Scenes.StartGame(Prefs);
    }

    /// <summary>Starts again on the same prefs, as a player reopening the game.</summary>
    protected void Restart() {
        PlayerPrefs.Save();
        Scenes.StartGame(Prefs);
    }

    protected static void Run(float seconds) => Engine.RunSeconds(seconds);

    public void Dispose() {
        Engine.Reset();
        if (Directory.Exists(Prefs)) Directory.Delete(Prefs, true);
    }
}
