// Part of the Unity stand-in: reads the plain prefab and scene files that take the place of Unity's
// serialized assets.
//
//   # a comment
//   Name tag=Player layer=9 active=false pos=(0,1,0) rot=(0,90,0) scale=(1,1,1) size=(w,h)
//     +ComponentType field=value field=value
//       field=value                 more fields of the component above
//     "Child Name" ...              a child object, deeper than its parent
//
// size= gives a UI object (one with a RectTransform) its width and height; the children of a UI
// object are UI objects too.
//
// Values: numbers, true/false, words or "quoted strings", (x,y,z[,w]) for vectors, colours, rects and
// Euler rotations, [a, b] for arrays and lists, {field=value ...} for a serializable object, null,
// enum names (A|B for flags), /Root/Child for an object of the same file (the field's type picks the
// GameObject, its Transform or a component), @Path for what Resources.Load gives at that path.
// A UnityEvent takes [/Object:Type.Method(argument), ...] as persistent listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class DataFile
    {
        class Node
        {
            public GameObject go;
            public string path;
            public readonly List<(Component c, List<string> fields)> comps = new List<(Component, List<string>)>();
        }

        internal static void LoadScene(string file)
        {
            var roots = Build(file);
            foreach (var r in roots) Engine.AddToScene(r);
        }

        internal static GameObject LoadPrefab(string file)
        {
            var roots = Build(file);
            return roots.Count == 0 ? null : roots[0];
        }

        static List<GameObject> Build(string file)
        {
            var roots = new List<GameObject>();
            var nodes = new List<Node>();
            var stack = new List<(int indent, Node node)>();
            (int indent, List<string> fields) lastComp = (-1, null);
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw.TrimEnd();
                string trimmed = line.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                int indent = line.Length - trimmed.Length;
                try
                {
                    var tokens = Tokens(trimmed);
                    if (trimmed.StartsWith("+"))
                    {
                        while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                        var node = stack[stack.Count - 1].node;
                        string typeName = tokens[0].Substring(1);
                        Type t = TypeByName(typeName) ?? throw new Exception("no component type " + typeName);
                        Component c = t == typeof(Transform) ? node.go.transform
                            : node.go.GetComponent(t) is Transform existing ? existing
                            : node.go.AddComponent(t);
                        if (c is MonoBehaviour) FillDefaults(c, 0);
                        var fields = tokens.Skip(1).ToList();
                        node.comps.Add((c, fields));
                        lastComp = (indent, fields);
                    }
                    else if (lastComp.fields != null && indent > lastComp.indent && IsField(tokens[0]))
                    {
                        lastComp.fields.AddRange(tokens);
                    }
                    else
                    {
                        while (stack.Count > 0 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                        string name = Unquote(tokens[0]);
                        var parent = stack.Count > 0 ? stack[stack.Count - 1].node : null;
                        // Beneath a UI object, objects are UI objects too, as in Unity.
                        var go = new GameObject(name, false, parent != null && parent.go.transform is RectTransform);
                        var node = new Node { go = go, path = (parent == null ? "" : parent.path) + "/" + name };
                        if (parent != null) go.transform.SetParent(parent.go.transform, false); else roots.Add(go);
                        foreach (var tok in tokens.Skip(1)) ObjectSetting(go, tok);
                        nodes.Add(node);
                        stack.Add((indent, node));
                        lastComp = (-1, null);
                    }
                }
                catch (Exception e)
                {
                    throw new FormatException(file + ":" + lineNo + ": " + e.Message, e);
                }
            }
            var byPath = new Dictionary<string, GameObject>();
            foreach (var n in nodes) if (!byPath.ContainsKey(n.path)) byPath[n.path] = n.go;
            foreach (var n in nodes)
                foreach (var (c, fields) in n.comps)
                    foreach (var f in fields)
                    {
                        int eq = f.IndexOf('=');
                        try { SetMember(c, f.Substring(0, eq), f.Substring(eq + 1), byPath); }
                        catch (Exception e) { throw new FormatException(file + ": " + n.path + " " + c.GetType().Name + "." + f + ": " + e.Message, e); }
                    }
            return roots;
        }

        /// <summary>As Unity's serializer leaves them: no serialized string, array, list or
        /// serializable object is null, to a depth of seven.</summary>
        static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var inner = Activator.CreateInstance(ft);
                        FillDefaults(inner, depth + 1);
                        f.SetValue(target, inner);
                    }
                }
        }

        static bool IsField(string token)
        {
            int eq = token.IndexOf('=');
            return eq > 0 && token.Substring(0, eq).All(ch => char.IsLetterOrDigit(ch) || ch == '_');
        }

        static void ObjectSetting(GameObject go, string tok)
        {
            int eq = tok.IndexOf('=');
            string key = tok.Substring(0, eq), value = tok.Substring(eq + 1);
            switch (key)
            {
                case "tag": go.tag = Unquote(value); break;
                case "layer": go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(Unquote(value)); break;
                case "active": go.active = bool.Parse(value); break;
                case "pos": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), null); break;
                case "rot": go.transform.localRotation = (Quaternion)Convert(value, typeof(Quaternion), null); break;
                case "size":
                    go.UseRectTransform();
                    ((RectTransform)go.transform).sizeDelta = (Vector2)Convert(value, typeof(Vector2), null);
                    break;
                case "scale":
                    go.transform.localScale = value.StartsWith("(") ? (Vector3)Convert(value, typeof(Vector3), null) : Vector3.one * Float(value);
                    break;
                default: throw new Exception("unknown object setting " + key);
            }
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (var x in all)
                    if ((x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x))
                        return types[name] = x;
            }
            return null;
        }

        static MemberInfo Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags);
                if (f != null) return f;
                var p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite) return p;
            }
            return null;
        }

        static void SetMember(object target, string name, string value, Dictionary<string, GameObject> byPath)
        {
            var m = Member(target.GetType(), name) ?? throw new Exception("no field or property " + name);
            if (m is FieldInfo f) f.SetValue(target, Convert(value, f.FieldType, byPath));
            else ((PropertyInfo)m).SetValue(target, Convert(value, ((PropertyInfo)m).PropertyType, byPath));
        }

        internal static object Convert(string value, Type type, Dictionary<string, GameObject> byPath)
        {
            value = value.Trim();
            // The word null gives null for any field type, so a string field can stay null here,
            // while Unity's serializer never leaves a serialized string null.
            if (value == "null") return null;
            if (type == typeof(string)) return Unquote(value);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum)
            {
                long bits = 0;
                foreach (var part in Unquote(value).Split('|'))
                    bits |= System.Convert.ToInt64(Enum.Parse(type, part.Trim()));
                return Enum.ToObject(type, bits);
            }
            if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) { var n = Numbers(value); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); }
            if (type == typeof(Vector2)) { var n = Numbers(value); return new Vector2(n[0], n[1]); }
            if (type == typeof(Vector4)) { var n = Numbers(value); return new Vector4(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Rect)) { var n = Numbers(value); return new Rect(n[0], n[1], n[2], n[3]); }
            if (type == typeof(Color)) { var n = Numbers(value); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1); }
            if (type == typeof(Quaternion))
            {
                var n = Numbers(value);
                return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
            }
            if (type == typeof(LayerMask))
            {
                if (!value.StartsWith("[")) return (LayerMask)int.Parse(value);
                int mask = 0;
                foreach (var item in Items(value))
                    mask |= 1 << (int.TryParse(item, out int l) ? l : LayerMask.NameToLayer(Unquote(item)));
                return (LayerMask)mask;
            }
            if (type.IsArray)
            {
                var items = Items(value);
                var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], type.GetElementType(), byPath), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in Items(value)) list.Add(Convert(item, type.GetGenericArguments()[0], byPath));
                return list;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)Activator.CreateInstance(type);
                foreach (var item in Items(value)) ev.persistent.Add(Listener(item, byPath));
                return ev;
            }
            string bare = Unquote(value);
            if (bare.StartsWith("@"))
            {
                return Resources.Load(bare.Substring(1), type);
            }
            if (bare.StartsWith("/"))
            {
                string path = bare;
                if (byPath == null || !byPath.TryGetValue(path, out var go)) throw new Exception("no object at " + path);
                return Pick(go, type) ?? throw new Exception(path + " has no " + type.Name);
            }
            if (value.StartsWith("{"))
            {
                var obj = Activator.CreateInstance(type, true);
                if (!(obj is Object)) FillDefaults(obj, 1);
                foreach (var tok in Tokens(value.Substring(1, value.Length - 2)))
                {
                    int eq = tok.IndexOf('=');
                    SetMember(obj, tok.Substring(0, eq), tok.Substring(eq + 1), byPath);
                }
                return obj;
            }
            throw new Exception("can't read '" + value + "' as " + type.Name);
        }

        internal static Object Pick(Object o, Type type)
        {
            if (o == null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static PersistentCall Listener(string item, Dictionary<string, GameObject> byPath)
        {
            // /Object:Type.Method(argument)
            string s = Unquote(item);
            int colon = s.IndexOf(':'), dot = s.IndexOf('.', colon), paren = s.IndexOf('(', dot);
            var go = byPath[s.Substring(0, colon)];
            string typeName = s.Substring(colon + 1, dot - colon - 1);
            Type type = TypeByName(typeName) ?? throw new Exception("no component type " + typeName);
            string method = paren < 0 ? s.Substring(dot + 1) : s.Substring(dot + 1, paren - dot - 1);
            string arg = paren < 0 ? null : s.Substring(paren + 1, s.Length - paren - 2);
            var call = new PersistentCall { target = go.GetComponent(type), owner = go, type = typeName, method = method };
            if (!string.IsNullOrEmpty(arg))
            {
                var mi = Messages.Find(type, method).First(x => x.GetParameters().Length == 1);
                call.argument = Convert(arg, mi.GetParameters()[0].ParameterType, byPath);
            }
            return call;
        }

        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static float[] Numbers(string value) =>
            value.Trim('(', ')').Split(',').Select(x => Float(x.Trim())).ToArray();

        internal static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>The items of a [a, b, c] list: commas or spaces between them, nesting respected.</summary>
        static List<string> Items(string value)
        {
            string inner = value.Trim();
            if (inner.StartsWith("[")) inner = inner.Substring(1, inner.Length - 2);
            return Split(inner, true);
        }

        /// <summary>Whitespace-separated tokens, keeping quotes and brackets together.</summary>
        internal static List<string> Tokens(string line) => Split(line, false);

        static List<string> Split(string s, bool commas)
        {
            var result = new List<string>();
            int depth = 0; bool quoted = false; int start = -1;
            for (int i = 0; i <= s.Length; i++)
            {
                char ch = i < s.Length ? s[i] : ' ';
                bool sep = !quoted && depth == 0 && (char.IsWhiteSpace(ch) || (commas && ch == ','));
                if (sep || i == s.Length)
                {
                    if (start >= 0) result.Add(s.Substring(start, i - start));
                    start = -1;
                    continue;
                }
                if (start < 0) start = i;
                if (ch == '"') quoted = !quoted;
                else if (!quoted && (ch == '(' || ch == '[' || ch == '{')) depth++;
                else if (!quoted && (ch == ')' || ch == ']' || ch == '}')) depth--;
            }
            return result;
        }
    }
}
