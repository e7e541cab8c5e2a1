// The stand-in engine's player loop: it does Unity's part of creating, waking, starting, updating
// and destroying objects, in simulated time. Frame order: Start, physics, Update, Invoke,
// coroutines, animators, Ticked (tweens and delayed calls), LateUpdate, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        /// <summary>The simulated length of one frame, in unscaled seconds.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Raised every frame after Update and the coroutines, before LateUpdate.</summary>
        public static event Action Ticked;
        /// <summary>Raised by Reset, so that libraries drop what they were running.</summary>
        public static event Action Resetting;
        /// <summary>Exceptions that the game's code threw inside the loop (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> toStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        internal static int loading;
        internal static bool Loading => loading > 0;

        /// <summary>Clears every object and the clock: a fresh player, for the next test or start.</summary>
        public static void Reset() {
            foreach (var g in gameObjects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            gameObjects.Clear(); behaviours.Clear(); toStart.Clear(); coroutines.Clear();
            invokes.Clear(); toDestroy.Clear(); endOfFrame.Clear(); Exceptions.Clear(); loading = 0;
            Debug.Lines.Clear(); Application.OpenedURLs.Clear();
            Time.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Creates objects without waking them, as a scene or a prefab is loaded.</summary>
        public static void Load(Action build) {
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (var g in gameObjects.Where(g => g.transform.parent == null).ToList()) Refresh(g);
        }

        public static void RunSeconds(float seconds) {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames; i++) Frame();
        }
        public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Frame(); }
        /// <summary>Runs frames until the condition holds or the simulated time is up; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds) {
            for (float t = 0; t < maxSeconds; t += FrameStep) { if (condition()) return true; Frame(); }
            return condition();
        }

        public static void Frame() {
            Time.Advance(FrameStep);
            for (int i = 0; i < toStart.Count; i++) {
                var b = toStart[i];
                if (b.destroyed) { toStart.RemoveAt(i--); continue; }
                if (!b.isOn) continue;
                toStart.RemoveAt(i--);
                b.started = true;
                if (b is MonoBehaviour mb) Call(mb, "Start");
            }
            Physics2D.Step();
            foreach (var b in behaviours.ToList()) if (b.isOn && b.started && b is MonoBehaviour mb) Call(mb, "Update");
            RunInvokes();
            // a coroutine that yielded during this frame (started in Start or Update) goes on next frame
            foreach (var co in coroutines.ToList()) if (!co.done && co.frame != Time.frameCount && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in behaviours.ToList()) if (b.isOn && !(b is MonoBehaviour)) Guard(b.EngineUpdate);
            if (Ticked != null) foreach (Action a in Ticked.GetInvocationList()) Guard(a);
            foreach (var b in behaviours.ToList()) if (b.isOn && b.started && b is MonoBehaviour mb) Call(mb, "LateUpdate");
            foreach (var d in toDestroy.Where(d => Time.time >= d.due).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            var actions = endOfFrame.ToList(); endOfFrame.Clear();
            foreach (var a in actions) a();
        }

        static void Guard(Action a) {
            try { a(); }
            catch (Exception e) { Log(e); }
        }
        static void Log(Exception e) => Debug.LogException(e);

        // ---- objects and lifecycle ----
        internal static void Register(Component c) { if (c is Behaviour b) behaviours.Add(b); }

        /// <summary>
        /// Brings every behaviour under go in line with its active state: Awake on first
        /// activation, OnEnable and OnDisable on changes (a deactivated object's coroutines stop).
        /// </summary>
        internal static void Refresh(GameObject go) {
            if (Loading || go == null) return;
            var list = new List<Behaviour>();
            void Walk(Transform t) {
                list.AddRange(t.gameObject.components.OfType<Behaviour>());
                foreach (var ch in t.children.ToList()) Walk(ch);
            }
            Walk(go.transform);
            foreach (var b in list) {
                if (b.destroyed) continue;
                bool active = b.gameObject.activeInHierarchy;
                if (active && !b.awoken) {
                    b.awoken = true;
                    if (b is MonoBehaviour mb) Call(mb, "Awake");
                    if (b.destroyed) continue;
                    active = b.gameObject.activeInHierarchy;
                }
                bool on = active && b.enabled;
                if (on && !b.isOn) {
                    b.isOn = true;
                    if (!b.started && !toStart.Contains(b)) toStart.Add(b);
                    if (b is MonoBehaviour mb) Call(mb, "OnEnable");
                } else if (!on && b.isOn) {
                    b.isOn = false;
                    if (b is MonoBehaviour mb) {
                        Call(mb, "OnDisable");
                        if (!active) StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) {
            if (t <= 0) endOfFrame.Add(() => DestroyNow(obj));
            else toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParentRaw(null);
                gameObjects.Remove(go);
            } else if (obj is Transform tr) {
                DestroyNow(tr.gameObject);
            } else if (obj is Component c) {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            } else obj.destroyed = true;
        }

        static void DestroyComponent(Component c) {
            if (c.destroyed) return;
            if (c is Behaviour b) {
                if (b.isOn && b is MonoBehaviour m1) { b.isOn = false; Call(m1, "OnDisable"); }
                if (b.awoken && b is MonoBehaviour m2) Call(m2, "OnDestroy");
                if (b is MonoBehaviour m3) StopCoroutines(m3);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static IEnumerable<Object> FindAll(Type type) {
            foreach (var g in gameObjects.ToList()) {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>Loads the scene's objects after the current ones, except those kept on load, are gone.</summary>
        internal static void ReplaceScene(Action build) {
            foreach (var g in gameObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            Load(build);
        }

        // ---- calls by name, as Unity finds its messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Find(Type type, string name, int args) {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[(type, name, args)] = m;
        }

        static void Call(MonoBehaviour mb, string name) => CallByName(mb, name, null, false);

        /// <summary>Calls the method with no argument, or with the value when it takes one; false when there is none.</summary>
        internal static bool CallByName(MonoBehaviour target, string name, object value, bool withValue) {
            var m = (withValue ? Find(target.GetType(), name, 1) : null) ?? Find(target.GetType(), name, 0);
            if (m == null) return false;
            try {
                var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) StartCoroutine(target, routine);
            }
            catch (Exception e) { Log(e); }
            return true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));
        internal static void CancelInvoke(MonoBehaviour target, string method) => invokes.RemoveAll(i => i.target == target && i.method == method);
        static void RunInvokes() {
            foreach (var inv in invokes.Where(i => Time.time >= i.due).ToList()) {
                invokes.Remove(inv);
                if (!inv.target.destroyed) CallByName(inv.target, inv.method, null, false);
            }
            invokes.RemoveAll(i => i.target.destroyed);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.Stop(); }

        static bool Ready(Coroutine co) {
            if (co.owner.destroyed) { co.Stop(); return false; }
            switch (co.waitFor) {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.waitUntil;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case IEnumerator custom: return !custom.MoveNext();
                default: return true;
            }
        }

        static void Advance(Coroutine co) {
            co.frame = Time.frameCount;
            while (co.stack.Count > 0 && !co.done) {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Log(e); co.Stop(); return; }
                // a coroutine that stopped itself (StopCoroutine from inside) ends at that step
                if (co.done) return;
                if (!more) { co.stack.Pop(); co.waitFor = null; continue; }
                var y = co.stack.Peek().Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                if (y is CustomYieldInstruction c && !c.keepWaiting) co.waitFor = null;
                return;
            }
            co.done = true;
        }
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        internal static void Advance(float step) {
            unscaledDeltaTime = step; deltaTime = step * timeScale;
            unscaledTime += step; time += deltaTime; frameCount++;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }
}
