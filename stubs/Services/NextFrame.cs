// Helper for the service stand-ins (no library of its own): runs an answer on the next frame,
// from the engine's per-frame hook, so it comes even while Time.timeScale is 0. An exception in
// an answer is logged and kept in Engine.Exceptions, as Unity logs it and goes on.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal static class NextFrame {
    static readonly List<(int frame, Action action)> pending = new List<(int, Action)>();

    static NextFrame() {
        Engine.Ticked += Run;
        Engine.Resetting += pending.Clear;
    }

    public static void Add(Action action) => pending.Add((Time.frameCount, action));

    static void Run() {
        var due = pending.FindAll(p => p.frame < Time.frameCount);
        pending.RemoveAll(p => p.frame < Time.frameCount);
        foreach (var p in due) {
            try { p.action(); }
            catch (Exception e) {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                Engine.Exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
