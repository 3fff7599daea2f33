// Part of the Unity stand-in: Unity's messages found by name through reflection (private ones and
// those of base classes too), with an exception in one message logged and the loop going on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name, most derived first.</summary>
        internal static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(o => SameSignature(o, m)))
                        list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            var pa = a.GetParameters(); var pb = b.GetParameters();
            if (pa.Length != pb.Length) return false;
            for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
            return true;
        }

        internal static bool Has(Type type, string name) => Find(type, name).Length > 0;

        /// <summary>Calls a parameterless message; true when the component has it.</summary>
        internal static bool Call(MonoBehaviour mb, string name)
        {
            foreach (var m in Find(mb.GetType(), name))
                if (m.GetParameters().Length == 0) { Invoke(mb, m, null); return true; }
            return false;
        }

        /// <summary>Calls a message with one argument, or without when the method takes none.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            MethodInfo zero = null;
            foreach (var m in Find(mb.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (hasValue || ps[0].HasDefaultValue))
                {
                    Invoke(mb, m, new[] { hasValue ? Convert(value, ps[0].ParameterType) : ps[0].DefaultValue });
                    return true;
                }
                if (ps.Length == 0 && zero == null) zero = m;
            }
            if (zero == null) return false;
            Invoke(mb, zero, null);
            return true;
        }

        internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object value)
        {
            foreach (var m in Find(mb.GetType(), name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                var ps = m.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = i == 0 && value != null ? Convert(value, ps[i].ParameterType) : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
                return Invoke(mb, m, args) as IEnumerator;
            }
            return null;
        }

        internal static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to) && !to.IsEnum)
                return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>Runs a listener, logging what it throws.</summary>
        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
