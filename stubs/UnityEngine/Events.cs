// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. The listeners added at run time are
// not copied by Instantiate, as in Unity; the persistent calls that the scene sets are, and run first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase {
        /// <summary>The scene's listeners (set in the inspector): scene data {"persistentCalls": [{"target": "#Name", "method": "M"}]}.</summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        protected void InvokePersistent() { foreach (var p in persistentCalls.ToArray()) p.Invoke(); }
        public override string ToString() => GetType().Name;
    }

    /// <summary>A persistent listener: a method, by name, of a component on the target's object, with an optional fixed
    /// argument (a plain value, or objectArgument: a scene object, passed as the parameter's component of it).</summary>
    [Serializable]
    public class PersistentCall {
        public Object target;
        public string method;
        public object argument;
        public Object objectArgument;
        internal void Invoke() {
            var go = target is Component c ? c.gameObject : target as GameObject;
            var on = go != null ? go.GetComponents<Component>().Cast<object>() : new object[] { target };
            int n = argument == null && objectArgument == null ? 0 : 1;
            foreach (var o in on) {
                var m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == n);
                if (m == null) continue;
                var p = n == 0 ? null : m.GetParameters()[0].ParameterType;
                var args = n == 0 ? null : objectArgument != null ? new object[] { objectArgument is Component oc && typeof(Component).IsAssignableFrom(p) ? oc.GetComponent(p) : objectArgument } : new[] { p.IsEnum ? (argument is string s ? Enum.Parse(p, s) : Enum.ToObject(p, Convert.ToInt32(argument))) : Convert.ChangeType(argument, p) };
                try { m.Invoke(o, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
            throw new MissingMethodException(target?.name, method);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        [NonCopied] readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { InvokePersistent(); foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        [NonCopied] readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg) { InvokePersistent(); foreach (var c in calls.ToArray()) c(arg); }
    }
}
