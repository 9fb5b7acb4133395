// Stand-in for the Unity engine: UnityEvent with runtime listeners and the persistent (scene-wired) ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners a scene or prefab wires by target and method name; they follow a clone.
        internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

        /// <summary>Wires a listener as a scene would: a method by name on a target object.</summary>
        public void AddPersistentListener(Object target, string methodName) { persistent.Add(new KeyValuePair<Object, string>(target, methodName)); }
        public abstract void RemoveAllListeners();

        protected void InvokePersistent(object arg)
        {
            foreach (var p in persistent.ToList())
            {
                if (!p.Key) continue;
                if (p.Key is MonoBehaviour mb) StandInEngine.CallMessage(mb, p.Value, arg);
                else if (p.Key is GameObject go && p.Value == "SetActive" && arg is bool b) go.SetActive(b);
            }
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                copy.persistent.Add(new KeyValuePair<Object, string>(p.Key != null && map.TryGetValue(p.Key, out var m) ? (Object)m : p.Key, p.Value));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}
