// Stand-in for UnityEngine.Behaviour and MonoBehaviour: enabled state, coroutines, Invoke.
using System.Collections;

namespace UnityEngine {
    public class Behaviour : Component {
        bool m_Enabled = true;
        [NonCopied] internal bool awoken, isOn, started;
        public bool enabled {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (gameObject != null) Engine.Refresh(gameObject); }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
        /// <summary>Per-frame work of the engine's own components (animators, particles).</summary>
        internal virtual void EngineUpdate() { }
    }

    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no StartCoroutine or StopCoroutine by string or
    /// IEnumerator, no InvokeRepeating or IsInvoking, and no CancelInvoke without a name; only the
    /// Coroutine overloads and the one-shot Invoke are here.
    /// </summary>
    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitFor;
        internal float waitUntil;
        internal int frame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal void Stop() { done = true; stack.Clear(); }
    }

    public class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
}
