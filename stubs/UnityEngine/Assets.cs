// Stand-ins for UnityEngine's assets (ScriptableObject, TextAsset, Sprite, Font), Resources,
// the inspector attributes, Debug, Application, Screen and GUILayout. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t) {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            so.name = t.Name;
            return so;
        }
    }

    public class TextAsset : Object {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }
    public class Font : Object { }

    /// <summary>Loads a TextAsset from the game's data folder (Data/Resources), by path without extension.</summary>
    public static class Resources {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Data", "Resources");
        public static T Load<T>(string path) where T : Object {
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            foreach (var ext in new[] { ".csv", ".txt", ".json", ".bytes" }) {
                var file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
    /// <summary>AddComponent adds the component that this names first, when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }

    public static class Debug {
        /// <summary>What the game logged, oldest first ("error: " before an error).</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>When set, each line is also written to the console.</summary>
        public static bool Echo;
        public static void Log(object message) => Add(message?.ToString() ?? "Null");
        public static void LogError(object message) => Add("error: " + message);
        public static void LogWarning(object message) => Add("warning: " + message);
        /// <summary>Logs an exception that the game's code threw and keeps it in Engine.Exceptions.</summary>
        public static void LogException(Exception e) {
            if (e is System.Reflection.TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Engine.Exceptions.Add(e);
            LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        static void Add(string s) {
            lock (Lines) { Lines.Add(s); if (Lines.Count > 10000) Lines.RemoveRange(0, 5000); }
            if (Echo) Console.WriteLine(s);
        }
    }

    public static class Application {
        static string m_Path = Path.Combine(Path.GetTempPath(), "game-prefs");
        /// <summary>The folder that PlayerPrefs are saved in; setting it reads the prefs saved there.</summary>
        public static string persistentDataPath { get => m_Path; set { m_Path = value; PlayerPrefs.Load(); } }
        /// <summary>The links opened, the last at the end: nothing leaves this machine.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) => OpenedURLs.Add(url);
    }

    public static class Screen {
        public static float dpi = 320f;
        public static int width = 1080, height = 1920;
    }

    public static class GUILayout {
        public static void Space(float pixels) { }
    }
}
