// Stand-in for UnityEngine.Object: identity, Unity's null semantics for destroyed objects,
// Instantiate (a deep copy of a GameObject tree, as Unity's serializer makes it), Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None = 0 }

    public class Object {
        internal bool destroyed;
        string m_Name;
        public virtual string name { get => m_Name; set => m_Name = value; }
        public HideFlags hideFlags;

        public override string ToString() => name + " (" + GetType().Name + ")";
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        /// <summary>
        /// allowDestroyingAssets is not read here. Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>Live components on active GameObjects, in creation order.</summary>
        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            if (original is ScriptableObject so) return (T)(Object)Cloner.CloneAsset(so);
            // A null original fails here with a NullReferenceException, whereas Unity throws an
            // ArgumentException for it.
            var srcGo = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.loading++;
            GameObject copy;
            try {
                copy = Cloner.CopyTree(srcGo, map);
                copy.name = srcGo.name + "(Clone)";
                foreach (var kv in map.ToList())
                    if (kv.Key is Component c && !(c is Transform)) Cloner.CopyFields(c, kv.Value, map);
                copy.transform.SetParent(parent, false);
            }
            finally { Engine.loading--; }
            Engine.Refresh(copy);
            return (T)map[original];
        }
    }

    /// <summary>Copies objects field by field, the way Unity's serializer does.</summary>
    static class Cloner {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.SetActiveRaw(src.activeSelf);
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.transform] = go.transform;
            CopyFields(src.transform, go.transform, map);
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (var child in src.transform.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        internal static ScriptableObject CloneAsset(ScriptableObject src) {
            var copy = (ScriptableObject)Create(src.GetType());
            CopyFields(src, copy, new Dictionary<Object, Object>());
            copy.name = src.name + "(Clone)";
            return copy;
        }

        static object Create(Type t) {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>
        /// Copies the serialized fields of src into dst: the game's public and [SerializeField]
        /// fields, and every field of the engine's own components (their state). References to
        /// objects inside the copied tree point at the copies.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map) {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
                bool engineType = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(Fields)) {
                    if (!Serialized(f, engineType)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                }
            }
        }

        static bool Serialized(FieldInfo f, bool engineType) {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (engineType) return !f.IsDefined(typeof(NonCopiedAttribute));
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array arr) {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType) {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in list) copy.Add(Copy(e, map, depth + 1));
                return copy;
            }
            // Any generic dictionary is copied entry by entry here. Unity's serializer does not
            // serialize dictionaries, so a Unity clone gets none of the original's entries.
            if (v is IDictionary dict && t.IsGenericType) {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
                return copy;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)) {
                var copy = Create(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }

    /// <summary>Marks engine bookkeeping that Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class NonCopiedAttribute : Attribute { }
}
