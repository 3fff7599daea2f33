// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with listeners added in code
// and persistent ones set in the data files.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<UnityEngine.PersistentCall> persistent = new List<UnityEngine.PersistentCall>();

        protected void InvokePersistent(object arg)
        {
            foreach (var call in persistent.ToArray()) call.Invoke(arg);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var l in listeners.ToArray()) UnityEngine.Messages.Run(() => l());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var l in listeners.ToArray()) UnityEngine.Messages.Run(() => l(arg0));
        }
    }
}

namespace UnityEngine
{
    /// <summary>A listener set in a data file: a method of a component, with its argument if it has one.
    /// A component that the object gets only while the game runs (a game state) is looked up when
    /// the event fires.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public GameObject owner;
        public string type;
        public string method;
        public object argument;

        internal void Invoke(object eventArg)
        {
            if (!target && owner) target = owner.GetComponent(DataFile.TypeByName(type));
            if (!target) return;
            foreach (var m in Messages.Find(target.GetType(), method))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { Messages.Invoke(target, m, null); return; }
                if (ps.Length == 1) { Messages.Invoke(target, m, new[] { argument ?? Messages.Convert(eventArg, ps[0].ParameterType) }); return; }
            }
            Debug.LogError("Persistent listener " + target + "." + method + " not found");
        }
    }
}
