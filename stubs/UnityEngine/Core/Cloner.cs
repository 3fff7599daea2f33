// Part of the Unity stand-in: Instantiate. It copies a hierarchy the way Unity's serializer does:
// public and [SerializeField] fields (arrays, lists and serializable classes deeply), references
// into the copied hierarchy pointed at the copies, other references kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source.transform, map);
            copy.gameObject.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.SetParent(parent, false);
            if (position != null) copy.position = position.Value;
            if (rotation != null) copy.rotation = rotation.Value;
            if (parent == null || parent.gameObject.inScene) Engine.AddToScene(copy.gameObject);
            return original is GameObject ? copy.gameObject : map[original];
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static Transform CopyTree(Transform t, Dictionary<Object, Object> map)
        {
            var src = t.gameObject;
            var go = new GameObject(src.name, false, t is RectTransform) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            go.transform.CopyFrom(t);
            map[src] = go;
            map[t] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in t.children)
                if (!child.destroyed) CopyTree(child, map).SetParent(go.transform, false);
            return go.transform;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // The stand-in's own components copy all their state.
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly)
            {
                // A dictionary whose type is marked serializable has its values copied and its
                // keys reused, although Unity's serializer does not copy dictionaries at all.
                if (value is IDictionary d)
                {
                    var dict = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry e in d) dict[e.Key] = Copy(e.Value, map);
                    return dict;
                }
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A reference field of a type that is neither serializable, a list, an array nor an
            // Object is set to null in the copy. Unity leaves such a field as the new instance's
            // constructor and initializers set it.
            return null;
        }
    }
}
