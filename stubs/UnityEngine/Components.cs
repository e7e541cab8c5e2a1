// Stand-ins for UnityEngine's built-in components. Rendering, audio and animation keep state only;
// the Animator calls the animation events that the scene's data gives its states, and 2D colliders
// send OnTriggerEnter2D/Stay2D/Exit2D when they overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        /// <summary>
        /// These are plain fields with fixed values here, while in Unity pixelWidth and pixelHeight
        /// are read-only and follow the screen or target texture.
        /// </summary>
        public int pixelWidth = 1080, pixelHeight = 1920;
        /// <summary>
        /// Falls back to any enabled camera when none is tagged MainCamera, whereas Unity's
        /// Camera.main gives null in that case.
        /// </summary>
        public static Camera main =>
            (Camera)Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera")
            ?? Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled);
        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;
        /// <summary>
        /// Treats the camera as orthographic and unrotated, so p.z is simply added to the camera's
        /// z, while Unity also handles perspective cameras and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * HalfWidth, c.y + (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * HalfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour {
        public Camera worldCamera;
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which updates the layout of all canvases at
        /// once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Component {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    /// <summary>An animation event: the method that a state's clip calls at a time in each loop.</summary>
    [Serializable]
    public class AnimationEventInfo {
        /// <summary>The state: a name given to Play, "Parameter=value" for an int parameter, or a trigger's name
        /// (the state it leads to, which plays its clip once and goes back).</summary>
        public string state;
        public string function;
        public float time;
        /// <summary>The clip's length: the event repeats every length seconds while the state plays.</summary>
        public float length = 1f;
    }

    public class Animator : Behaviour {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public List<AnimationEventInfo> events = new List<AnimationEventInfo>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonCopied] readonly HashSet<string> triggers = new HashSet<string>();
        [NonCopied] string state, beforeTrigger;
        [NonCopied] bool triggered;
        [NonCopied] float stateTime;

        public string CurrentState => state;
        public void Play(string stateName) { state = stateName; stateTime = 0f; triggered = false; }
        public void SetInteger(string n, int v) { if (!ints.TryGetValue(n, out var old) || old != v) stateTime = 0f; ints[n] = v; }
        public int GetInteger(string n) => ints.TryGetValue(n, out var v) ? v : 0;
        public void SetBool(string n, bool v) { bools[n] = v; }
        public bool GetBool(string n) => bools.TryGetValue(n, out var v) && v;
        public void SetTrigger(string n) {
            triggers.Add(n);
            if (!events.Any(e => e.state == n)) return;
            if (!triggered) beforeTrigger = state;
            Play(n);
            triggered = true;
        }

        bool Playing(string s) {
            if (s == state) return true;
            var parts = s.Split('=');
            return parts.Length == 2 && ints.TryGetValue(parts[0], out var v) && v.ToString() == parts[1];
        }

        internal override void EngineUpdate() {
            float before = stateTime;
            stateTime += Time.deltaTime * speed;
            foreach (var e in events.Where(e => Playing(e.state)).ToList()) {
                // once for each loop whose event time falls inside this frame
                float len = Math.Max(e.length, 1e-3f);
                int k = before < e.time ? 0 : (int)Math.Floor((before - e.time) / len) + 1;
                for (; e.time + k * len <= stateTime; k++) gameObject.SendMessage(e.function, null, SendMessageOptions.DontRequireReceiver);
            }
            if (triggered && events.Where(e => e.state == state).All(e => stateTime >= e.length)) Play(beforeTrigger);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float volume = 1f, pitch = 1f;
        [field: NonCopied] public bool isPlaying { get; private set; }
        /// <summary>The clips played as one-shots, the last at the end.</summary>
        [NonCopied] public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, even past the clip's length, while in Unity a
        /// non-looping clip sets it back to false when it ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
    }

    public class ParticleSystem : Component {
        [field: NonCopied] public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object {
        public Color color = Color.white;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) : this() { color = source.color; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; props = new Dictionary<string, object>(source.props); name = source.name; }
        public void SetColor(string n, Color c) { props[n] = c; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>Unity gives each renderer its own copy of the shared material on first use.</summary>
        [NonCopied] Material m_Instance;
        public Material material {
            get => m_Instance ?? (m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material());
            set => m_Instance = value;
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Renderer {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
        public Vector3 GetPosition(int i) => points[i];
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual (Vector2 min, Vector2 max) Bounds() => (Center, Center);
        internal Vector2 Center {
            get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        internal override (Vector2 min, Vector2 max) Bounds() {
            var s = transform.lossyScale;
            var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            return (Center - half, Center + half);
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal override (Vector2 min, Vector2 max) Bounds() {
            var r = new Vector2(WorldRadius, WorldRadius);
            return (Center - r, Center + r);
        }
    }

    /// <summary>Moves rigidbodies by their velocity and reports trigger overlaps, as Unity's 2D physics does.</summary>
    static class Physics2D {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Physics2D() { Engine.Resetting += () => touching.Clear(); }

        internal static void Step() {
            // Only moves bodies by their velocity, with no gravity and no collision response, both
            // of which Unity's 2D physics applies.
            foreach (var rb in Engine.FindAll(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            var cols = Engine.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
            if (cols.Count == 0 && touching.Count == 0) return;
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++) {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2) Send(p, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) p, string message) {
            if (p.a && p.a.gameObject.activeInHierarchy) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            if (p.b && p.b.gameObject.activeInHierarchy) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider2D a, Collider2D b) {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(ca.Center, cb.Center) <= ca.WorldRadius + cb.WorldRadius;
            // Boxes and circles are compared by axis-aligned bounds, so rotation is ignored and a
            // circle counts as its bounding square, while Unity tests the exact shapes.
            var (amin, amax) = a.Bounds(); var (bmin, bmax) = b.Bounds();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }
    }
}

namespace UnityEngine.Rendering {
    public class SortingGroup : Behaviour {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
