using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;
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

    /// <summary>Starts, marks the first tutorial clear as its end does and starts again, so that a
    /// restart keeps the save; then adds the given hero kinds.</summary>
    protected void StartPastTutorial(params int[] kinds) {
        StartGame();
        ObscuredPrefs.SetBool("TutoClear", true);
        Restart();
        foreach (var k in kinds) Singleton<DataManager>.GetInstance.AddHero(k);
    }

    /// <summary>A finger at a world point, over an object as the raycast finds it.</summary>
    protected static PointerEventData Pointer(Vector3 world, GameObject over = null) {
        var cam = Camera.main;
        var v = cam.WorldToViewportPoint(world);
        return new PointerEventData(null) { position = new Vector2(v.x * cam.pixelWidth, v.y * cam.pixelHeight),
            pointerCurrentRaycast = new RaycastResult { worldPosition = world, gameObject = over } };
    }

    /// <summary>Presses a room hero, drags it into a room and lets go.</summary>
    protected static void DragTo(RoomHeroes hero, Area room, bool land = true) {
        var press = Pointer(hero.transform.position);
        hero.OnPointerDown(press);
        hero.OnBeginDrag(press);
        var drop = Pointer(new Vector3(room.transform.position.x - 2, room.groundNeedYValue + 1));
        hero.OnDrag(drop);
        hero.OnEndDrag(drop);
        if (land) Run(3);
    }

    public void Dispose() {
        Engine.Reset();
        if (Directory.Exists(Prefs)) Directory.Delete(Prefs, true);
    }
}
