// Stand-in for JacobGames SuperInvoke: delayed calls on the stand-in engine's simulated clock
// (scaled game time), run from UnityEngine.Engine.Ticked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JacobGames.SuperInvoke {
    public static class SuperInvoke {
        sealed class Job { public float left; public Action action; }
        static readonly List<Job> jobs = new List<Job>();

        static SuperInvoke() {
            Engine.Ticked += Tick;
            Engine.Resetting += () => jobs.Clear();
        }

        /// <summary>Calls method once, after delay seconds of scaled game time.</summary>
        public static void Run(Action method, float delay) {
            if (method != null) jobs.Add(new Job { left = delay, action = method });
        }

        // A job added during a tick (from another job) starts counting on the next one.
        static void Tick() {
            if (jobs.Count == 0) return;
            float dt = Time.deltaTime;
            foreach (var job in jobs.ToArray()) {
                job.left -= dt;
                if (job.left > 0 || !jobs.Remove(job)) continue;
                try { job.action(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
