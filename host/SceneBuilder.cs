// The scenes of the game, as the Unity player would load them: the loading scene, then the main
// scene. Objects are made from the game's own classes and their serialized fields are filled as the
// scene files would: first from src/Data/Scene/*.json, then by the rules in Wire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public static class Scenes {
    public const string Loading = "Loading", Main = "Main";

    /// <summary>A fresh player on the prefs saved in prefsDir, showing the loading scene.</summary>
    public static void Start(string prefsDir) {
        Engine.Reset();
        Application.persistentDataPath = prefsDir;
        SceneManager.Register(Loading, 1, BuildLoading);
        SceneManager.Register(Main, 2, BuildMain);
        SceneManager.LoadScene(Loading);
    }

    /// <summary>Starts and runs until the main scene is up and started.</summary>
    public static void StartGame(string prefsDir) {
        Start(prefsDir);
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == Main, 30f);
        Engine.RunFrames(2);
    }

    static void BuildLoading() {
        var b = new SceneBuilder();
        var loading = b.Create<LoadingSceneManager>(null, "LoadingSceneManager");
        loading.nextScene = Main;
        b.Create<IapController>(null, "IapController");
        b.WireAll();
    }

    /// <summary>The root objects of the main scene, in the order of their Awake (BattleManager makes its buff
    /// tables before DataDictionary gives the owned battle pets' buffs); what they refer to is made as Wire finds it.</summary>
    static readonly string[] MainRoots = {
        "Tutorial1", "GameManager", "DataManager", "BattleManager", "DataDictionary", "GlobalUIManager", "SoundManager",
        "LocaleManager", "PoolingManager", "ValueManager", "AreaManager", "CanvasCameraSetter",
    };

    static void BuildMain() {
        var b = new SceneBuilder();
        foreach (var name in MainRoots) b.Create(Type.GetType(name + ", Game"), null, name);
        b.WireAll();
    }
}

public class SceneBuilder {
    static readonly Assembly game = typeof(GameManager).Assembly;
    /// <summary>The scene's data: every file in src/Data/Scene, by object name or component type.</summary>
    static readonly Dictionary<string, List<JsonElement>> scene = DataAssets.ReadScene();
    readonly List<Component> made = new List<Component>();
    readonly Queue<object> toWire = new Queue<object>();
    readonly GameObject prefabs;

    public SceneBuilder() {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);
    }

    public T Create<T>(Transform parent, string name) where T : Component => (T)Create(typeof(T), parent, name);

    public Component Create(Type type, Transform parent, string name) {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // a Transform type is the object's transform; an added RectTransform replaces it (objects wake once the scene is made)
        var c = go.AddComponent(type);
        foreach (var extra in Overrides(go).SelectMany(o => o.TryGetProperty("+components", out var list) ? list.EnumerateArray() : Enumerable.Empty<JsonElement>()))
            go.AddComponent(FindType(extra.GetString()));
        if (go.GetComponents<Component>().Any(x => IsUI(x.GetType()))) go.AddComponent<RectTransform>();
        var data = Overrides(go).ToList();
        if (data.Any(o => o.TryGetProperty("+inactive", out _))) go.SetActive(false);
        // "+position": [x, y] (local), "+tag", "+layer": where the object stands, its tag and layer
        foreach (var o in data) {
            if (o.TryGetProperty("+position", out var pos)) go.transform.localPosition = (Vector3)DataAssets.Convert(pos, typeof(Vector3));
            if (o.TryGetProperty("+tag", out var tag)) go.tag = tag.GetString();
            if (o.TryGetProperty("+layer", out var layer)) go.layer = layer.GetInt32();
        }
        // "+children": {"Name": "Type"} adds child objects that no field refers to (a panel that a button opens)
        foreach (var kid in data.SelectMany(o => o.TryGetProperty("+children", out var kids) ? kids.EnumerateObject() : Enumerable.Empty<JsonProperty>()).ToList())
            Create(FindType(kid.Value.GetString()), go.transform, kid.Name);
        foreach (var comp in go.GetComponents<Component>()) { made.Add(comp); toWire.Enqueue(comp); }
        if (made.Count > 20000) throw new InvalidOperationException("scene too large: " + string.Join(" ", made.Skip(made.Count - 30).Select(m => m.transform.parent?.name + "/" + m.name + ":" + m.GetType().Name)));
        return c;
    }

    /// <summary>A UI component (Image, Text, Button...), or a script whose "my" field is its own RectTransform, sits on a RectTransform, as in Unity.</summary>
    static bool IsUI(Type type) => typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type) || Fields(type).Any(f => f.FieldType == typeof(RectTransform) && f.Name.StartsWith("my"));

    static Type FindType(string name) =>
        game.GetType(name) ?? typeof(Object).Assembly.GetType("UnityEngine." + name) ?? typeof(Object).Assembly.GetType("UnityEngine.UI." + name)
        ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
        ?? throw new ArgumentException("Unknown type " + name);

    public void WireAll() {
        while (toWire.Count > 0 || later.Count > 0) {
            // "#name" references to objects made later in the scene are set once the rest is made
            if (toWire.Count == 0) { foreach (var set in later.ToList()) { later.Remove(set); set(); } continue; }
            var c = toWire.Dequeue();
            if (c is Component comp) Wire(comp, comp, comp.gameObject);
        }
    }
    readonly List<Action> later = new List<Action>();

    /// <summary>The scene data that applies to go: by its name, its parent's name and its own, and its components' types.</summary>
    IEnumerable<JsonElement> Overrides(GameObject go) {
        var keys = new List<string>();
        foreach (var c in go.GetComponents<Component>()) keys.Add(c.GetType().Name);
        if (go.transform.parent != null) keys.Add(go.transform.parent.name + "/" + go.name);
        keys.Add(go.name);
        foreach (var k in keys.Distinct()) // an object named after its own type reads its data once
            if (scene.TryGetValue(k, out var list)) foreach (var o in list) yield return o;
    }

    static bool Serialized(FieldInfo f) =>
        !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
        && !typeof(Delegate).IsAssignableFrom(f.FieldType);

    /// <summary>The serialized fields of the game's types; of the engine's, the public ones that data may set.</summary>
    internal static IEnumerable<FieldInfo> Fields(Type t) {
        if (t.Assembly != game) {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) if (Serialized(f)) yield return f;
            yield break;
        }
        for (; t != null && t.Assembly == game; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (Serialized(f)) yield return f;
    }

    /// <summary>Fills target's serialized fields (target is a component, or a plain [Serializable] object inside one).</summary>
    void Wire(object target, Component owner, GameObject go) {
        var data = target is Component ? Overrides(go).Where(o => o.ValueKind == JsonValueKind.Object).ToList() : new List<JsonElement>();
        foreach (var f in Fields(target.GetType())) {
            var given = data.Where(d => d.TryGetProperty(f.Name, out _)).Select(d => d.GetProperty(f.Name)).ToList();
            if (given.Count > 0) {
                try { f.SetValue(target, FromJson(given.Last(), f.FieldType, f.Name, owner)); }
                catch (ArgumentException e) when (e.Message.StartsWith("No scene object")) { later.Add(() => f.SetValue(target, FromJson(given.Last(), f.FieldType, f.Name, owner))); }
                continue;
            }
            if (target.GetType().Assembly != game) continue;
            var v = f.GetValue(target);
            if (v is Object u && u) continue;
            if (v != null && !(v is Object)) {
                // plain [Serializable] classes and structs of the game hold fields of their own (a struct is wired boxed)
                if (f.FieldType.IsSerializable && !(v is IEnumerable) && f.FieldType.Assembly == game && !f.FieldType.IsEnum) {
                    Wire(v, owner, go);
                    if (f.FieldType.IsValueType) f.SetValue(target, v);
                }
                continue;
            }
            f.SetValue(target, Fill(f.FieldType, f.Name, owner));
        }
    }

    static bool InPrefab(Component c) => c.transform.root.name == "Prefabs";
    static bool LooksLikePrefab(string field) {
        var n = field.ToLowerInvariant();
        return n.Contains("sample") || n.Contains("prefab") || n.Contains("poolobject");
    }

    /// <summary>The value that the scene gives an unset field, by its type and name.</summary>
    object Fill(Type t, string field, Component owner) {
        if (t == typeof(string)) return "";
        if (t.IsValueType || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (typeof(ScriptableObject).IsAssignableFrom(t)) return DataAssets.Get(t, field) ?? DataAssets.Blank(t, field);
        if (t == typeof(GameObject)) return field.StartsWith("my") ? owner.gameObject : Child(typeof(Transform), field, owner).gameObject;
        if (typeof(Component).IsAssignableFrom(t)) return FillComponent(t, field, owner);
        if (typeof(Object).IsAssignableFrom(t)) return DataAssets.Blank(t, field);
        if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
        if (typeof(IEnumerable).IsAssignableFrom(t) && t.IsGenericType) return Activator.CreateInstance(t);
        if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) {
            var plain = Activator.CreateInstance(t);
            if (t.Assembly == game) Wire(plain, owner, owner.gameObject);
            return plain;
        }
        return null;
    }

    Component FillComponent(Type t, string field, Component owner) {
        if (t.Assembly != game) {
            if (field.StartsWith("my")) {
                var own = owner.GetComponent(t);
                if (own != null) return own;
                own = owner.gameObject.AddComponent(t);
                made.Add(own); toWire.Enqueue(own);
                return own;
            }
            return Child(t, field, owner);
        }
        // a reference to another object of the owner's own kind is set at run time
        if (t.IsInstanceOfType(owner)) return null;
        for (var up = owner.transform.parent; up != null; up = up.parent)
            if (up.GetComponent(t) is Component above) return above;
        var live = made.Where(c => t.IsInstanceOfType(c) && c && !InPrefab(c)).ToList();
        var named = live.FirstOrDefault(c => string.Equals(c.name, field, StringComparison.OrdinalIgnoreCase));
        var found = named ?? (live.Count == 1 || live.Count > 0 && (t.IsAbstract || InPrefab(owner)) ? live[0] : null);
        // a child made for an object's field is that object's own part (the information window's skill
        // bubble): other objects share it only at the scene's top level (under a root) or as its siblings
        if (found != null && (InPrefab(owner) || !parts.Contains(found) || Depth(found.transform) <= 1
            || owner.transform.parent != null && owner.transform.parent.IsChildOf(found.transform.parent))) return found;
        if (t.IsAbstract || Depth(owner.transform) > 6) return null;
        if (LooksLikePrefab(field)) return Create(t, prefabs.transform, field);
        return Child(t, field, owner);
    }

    static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

    Component Child(Type t, string field, Component owner) {
        var part = Create(t, owner.transform, field);
        parts.Add(part);
        return part;
    }
    readonly HashSet<Component> parts = new HashSet<Component>();

    /// <summary>A value from the scene data: "#name" is the scene object of that name, "@name" the data asset.</summary>
    object FromJson(JsonElement j, Type t, string field, Component owner) {
        if (j.ValueKind == JsonValueKind.Null) return null;
        if (DataAssets.IsCollection(t)) return DataAssets.Collection(j, t, field, (e, et, f) => FromJson(e, et, f, owner));
        if (j.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t)) {
            var s = j.GetString();
            if (s.StartsWith("@")) return DataAssets.Get(t, s.Substring(1)) ?? throw new ArgumentException("No asset " + s);
            if (s.StartsWith("#")) return FindMade(t, s.Substring(1), owner) ?? (t == typeof(GameObject) ? FindMade(typeof(Transform), s.Substring(1), owner) is Component c ? c.gameObject : null : null) ?? throw new ArgumentException("No scene object " + s);
            if (s == "new" || s.StartsWith("new:")) {
                // a child of the owner named after the field, or "new:Name" so named
                var n = s.Length > 4 ? s.Substring(4) : field;
                return t == typeof(GameObject) ? Child(typeof(Transform), n, owner).gameObject : typeof(Component).IsAssignableFrom(t) ? Child(t, n, owner) : DataAssets.Blank(t, n);
            }
            if (s == "prefab" || s.StartsWith("prefab:")) return Create(t, prefabs.transform, s.Length > 7 ? s.Substring(7) : field);
            return DataAssets.Blank(t, s);
        }
        if (j.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t)) {
            var plain = Activator.CreateInstance(t);
            foreach (var p in j.EnumerateObject()) {
                var f = DataAssets.FieldOf(t, p.Name);
                f.SetValue(plain, FromJson(p.Value, f.FieldType, p.Name, owner));
            }
            if (t.Assembly == game) Wire(plain, owner, owner.gameObject);
            return plain;
        }
        return DataAssets.Convert(j, t);
    }

    object FindMade(Type t, string name, Component near) {
        // "Parent/Child" names a child of that parent, as the scene data's keys do
        bool Named(Component c) => c.name == name || name.Contains('/') && c.transform.parent != null && c.transform.parent.name + "/" + c.name == name;
        // the owner's own object, or the nearest above it, comes first: each pool's template names itself
        var all = made.Where(c => near.transform.IsChildOf(c.transform)).Reverse().Concat(made);
        if (t == typeof(GameObject)) return all.FirstOrDefault(Named)?.gameObject;
        return all.FirstOrDefault(c => Named(c) && t.IsInstanceOfType(c)) ?? all.FirstOrDefault(Named)?.GetComponent(t);
    }
}
