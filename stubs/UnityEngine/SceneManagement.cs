// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registers by name;
// loading one destroys the current scene's objects (but those kept on load) and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static Scene active;
        static SceneManager() { Engine.Resetting += () => { scenes.Clear(); active = default; }; }

        /// <summary>Registers a scene's builder under its name and build index (the host's part).</summary>
        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name) {
            var s = scenes[name];
            active = new Scene { name = name, buildIndex = s.index };
            Engine.ReplaceScene(s.build);
        }

        /// <summary>Loads over a few frames: progress stops at 0.9 until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string name) {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            var op = new AsyncOperation();
            void Tick() {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation) {
                    Engine.Ticked -= Tick;
                    Engine.endOfFrame.Add(() => { LoadScene(name); op.progress = 1f; op.isDone = true; });
                }
            }
            Engine.Ticked += Tick;
            return op;
        }
    }
}

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
