// Part of the Unity stand-in: the host program's side. It starts a part at its first scene, runs
// frames, and plays the typed commands that take the place of the player's hands and eyes:
//   tap NAME             press and release the active UI or 3D object called NAME, if on the screen
//   touch X Y [ID]       put a finger down at screen pixels X Y (one frame)
//   drag X Y SECONDS [ID] move that finger to X Y over that time
//   release [ID]         lift the finger (one frame)
//   key AXIS VALUE       set an input axis (Horizontal, Vertical, ...)
//   mouse X Y            move the mouse to screen pixels X Y
//   button NAME down|up  hold or let go a named button, key or mouse button (mouse0)
//   wait SECONDS         run frames of 1/60 s
//   show                 print what the screen holds
//   quit                 end
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool quitRequested;
        static TextWriter output = Console.Out;

        /// <summary>Seed of UnityEngine.Random for the next start, so a run can be repeated.</summary>
        public static int Seed = 1;
        /// <summary>Lines the part adds to what `show` prints.</summary>
        public static Action<TextWriter> ShowExtra;

        /// <summary>Errors and exceptions logged since the start.</summary>
        public static IReadOnlyList<string> Errors => Debug.errors;

        /// <summary>Starts a part afresh: its data folder (with Resources/ and Scenes/), its scenes in build
        /// order, the first of which is loaded and run for one frame.</summary>
        public static void Start(string dataRoot, params string[] levels) => Start(dataRoot, Console.Out, levels);
        public static void Start(string dataRoot, TextWriter writer, params string[] levels)
        {
            Load(dataRoot, writer, levels);
            Engine.Frame();
        }

        /// <summary>As Start, but runs no frame: the first scene is loaded and awake, as the scene
        /// data left it.</summary>
        public static void Load(string dataRoot, TextWriter writer, params string[] levels)
        {
            output = Debug.output = writer;
            Statics.LoadScripts(dataRoot);
            Statics.ResetGame();
            Engine.Reset(); Time.Reset(); Input.Reset(); Physics.Reset(); Resources.Reset(); Application.Reset();
            PlayerPrefs.Reload();
            Debug.errors.Clear();
            quitRequested = false;
            Random.InitState(Seed);
            Application.dataRoot = dataRoot;
            Application.levels = levels;
            Application.LoadLevel(0);
        }

        public static void Frame() => Engine.Frame();

        public static void Wait(float seconds)
        {
            int frames = Frames(seconds);
            for (int i = 0; i < frames && !quitRequested; i++) Engine.Frame();
        }

        /// <summary>Reads commands until quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!quitRequested && (line = input.ReadLine()) != null)
                Execute(line);
            Quit();
        }

        public static void Quit()
        {
            if (quitRequested) return;
            foreach (var mb in Engine.SceneComponents().OfType<MonoBehaviour>().ToArray())
                if (mb.awoken) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }

        /// <summary>Plays one typed command.</summary>
        public static void Execute(string line)
        {
            var t = DataFile.Tokens(line.Trim()).Select(DataFile.Unquote).ToArray();
            if (t.Length == 0 || t[0].StartsWith("#")) return;
            try
            {
                switch (t[0])
                {
                    case "tap": Tap(string.Join(" ", t.Skip(1))); break;
                    case "touch":
                        Input.TouchDown(Id(t, 3), new Vector2(F(t[1]), F(t[2])));
                        Engine.Frame();
                        break;
                    case "drag": Drag(new Vector2(F(t[1]), F(t[2])), F(t[3]), Id(t, 4)); break;
                    case "release":
                        Input.TouchUp(Id(t, 1));
                        Engine.Frame();
                        break;
                    case "key": Input.SetAxis(t[1], F(t[2])); break;
                    case "mouse": Input.mousePosition = new Vector3(F(t[1]), F(t[2]), 0); break;
                    case "button": Input.SetButton(t[1], t[2] == "down"); break;
                    case "wait": Wait(F(t[1])); break;
                    case "show": Show(); break;
                    case "quit": Quit(); break;
                    default: output.WriteLine("unknown command: " + t[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                output.WriteLine("can't read: " + line);
            }
        }

        static int Frames(float seconds) => Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds));
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static int Id(string[] t, int i) => t.Length > i ? int.Parse(t[i]) : 0;

        static void Drag(Vector2 to, float seconds, int id)
        {
            if (!Input.Touching(id)) { Input.TouchDown(id, to); Engine.Frame(); return; }
            Vector2 from = Input.TouchPosition(id);
            int frames = Frames(seconds);
            for (int i = 1; i <= frames; i++)
            {
                Input.TouchMove(id, Vector2.Lerp(from, to, (float)i / frames));
                Engine.Frame();
            }
        }

        static void Tap(string name)
        {
            var go = Engine.SceneObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy);
            if (go == null) { output.WriteLine("no active object called " + name); return; }
            // As a finger would, the tap reaches only what is on the screen (UI, or a 3D object that
            // renders where the main camera sees it; other UI, NGUI's, as it is), and lands on
            // whatever UI is drawn on top at that spot.
            var renderers = go.GetComponentsInChildren<Renderer>();
            if (go.transform is RectTransform || renderers.Length > 0)
            {
                Vector2? at = null;
                if (go.transform is RectTransform rt) { if (Shown(rt)) at = rt.ScreenRect().center; }
                else if (renderers.Any(r => r.isVisible) && Camera.main != null)
                {
                    Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
                    if (s.z > 0 && new Rect(0, 0, Screen.width, Screen.height).Contains(s)) at = s;
                }
                if (at == null) { output.WriteLine(name + " is not on the screen"); return; }
                var top = EventSystems.EventSystem.current == null ? null : EventSystems.EventSystem.RaycastUI(at.Value);
                if (top != null && !top.transform.IsChildOf(go.transform))
                {
                    output.WriteLine(name + " is under " + top.name);
                    go = top;
                }
            }
            if (!EventSystems.EventSystem.Tap(go) && !TapByMessages(go)) output.WriteLine(name + " takes no taps");
        }

        /// <summary>Other UI (NGUI, old GUI objects) hears a press and a click as messages.</summary>
        static bool TapByMessages(GameObject go)
        {
            if (!go.GetComponents<MonoBehaviour>().Any(mb => Messages.Has(mb.GetType(), "OnClick"))) return false;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>Prints what the screen holds.</summary>
        public static void Show()
        {
            output.WriteLine("time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
            // A particle system shows only while it plays; trails follow what they trail.
            foreach (var r in Engine.SceneComponents().OfType<Renderer>().Where(r => r.isVisible && !(r is TrailRenderer)
                && (!(r is ParticleSystemRenderer) || r.GetComponent<ParticleSystem>().isPlaying)))
                output.WriteLine("  " + PathOf(r.transform) + " at " + r.transform.position.ToString("F2"));
            foreach (var g in Engine.SceneComponents().OfType<GUITexture>().Where(g => g.isActiveAndEnabled))
                output.WriteLine("  " + g.name + (g.color.a > 0 ? " shown at " + g.pixelInset.position.ToString() : " hidden"));
            foreach (var g in Engine.SceneComponents().OfType<GUIText>().Where(g => g.isActiveAndEnabled && g.color.a > 0))
                output.WriteLine("  " + g.name + ": " + g.text);
            var order = Engine.DrawOrder<Behaviour>();
            // What an opaque image drawn later covers wholly (on the screen) is not seen, whether or not the image takes clicks.
            var covers = order.Select((c, i) => (c, i))
                .Where(p => p.c is UI.Image im && im.color.a >= 0.99f && Visible(im)).ToList();
            bool Covered(Behaviour b, int i) => b.transform is RectTransform r && covers.Any(p => p.i > i && !p.c.transform.IsChildOf(b.transform)
                && Within(r.ScreenRect(), ((RectTransform)p.c.transform).ScreenRect()));
            for (int i = 0; i < order.Count; i++)
            {
                var c = order[i];
                if (!(c is UI.Text || c is UI.Selectable) || Covered(c, i)) continue;
                if (c is UI.Text text && text.text.Length > 0 && text.color.a > 0.05f && Visible(text))
                    output.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
                else if (c is UI.Slider slider && Visible(slider))
                    output.WriteLine("  [" + slider.name + "] " + slider.value.ToString(CultureInfo.InvariantCulture) + (slider.IsInteractable() ? "" : " (off)"));
                else if (c is UI.Button button && Visible(button))
                {
                    var sprite = button.GetComponent<UI.Image>()?.sprite;
                    output.WriteLine("  [" + button.name + "]" + (button.IsInteractable() ? "" : " (off)") + (sprite != null ? " " + sprite.name : ""));
                }
            }
            // Other UI (NGUI) that takes taps, by object.
            foreach (var go in order.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled && Messages.Has(m.GetType(), "OnClick"))
                .Select(m => m.gameObject).Distinct())
                output.WriteLine("  [" + go.name + "]");
            if (Engine.SceneComponents().OfType<EventSystems.EventSystem>().Any() && EventSystems.EventSystem.current == null)
                output.WriteLine("  (the UI takes no input now)");
            ShowExtra?.Invoke(output);
        }

        static bool Within(Rect r, Rect cover) =>
            Mathf.Max(r.xMin, 0) >= cover.xMin && Mathf.Max(r.yMin, 0) >= cover.yMin
            && Mathf.Min(r.xMax, Screen.width) <= cover.xMax && Mathf.Min(r.yMax, Screen.height) <= cover.yMax;

        /// <summary>Active, on screen, not scaled to nothing and not faded out by a CanvasGroup.</summary>
        static bool Visible(Behaviour b) => b.isActiveAndEnabled && Shown(b.transform);

        static bool Shown(Transform transform)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0.05f) return false;
            }
            if (!(transform is RectTransform rt)) return true;
            Rect r = rt.ScreenRect();
            return r.xMax > 0 && r.yMax > 0 && r.xMin < Screen.width && r.yMin < Screen.height;
        }
    }

    /// <summary>Puts the static fields of the part's scripts back as they were at launch, so that each
    /// start is a fresh launch of the program. The values are taken the first time an assembly is
    /// seen, before its scripts ran; collections are copied afresh each time.</summary>
    internal static class Statics
    {
        static readonly HashSet<string> loadedFolders = new HashSet<string>();
        static readonly Dictionary<Assembly, List<(FieldInfo field, object value)>> initial = new Dictionary<Assembly, List<(FieldInfo, object)>>();

        /// <summary>Loads the scripts' assemblies beside the data (those that use this engine), so that
        /// their components can be found by name.</summary>
        internal static void LoadScripts(string folder)
        {
            if (!loadedFolders.Add(Path.GetFullPath(folder))) return;
            foreach (var file in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    using (var pe = new System.Reflection.PortableExecutable.PEReader(File.OpenRead(file)))
                    {
                        if (!pe.HasMetadata) continue;
                        var md = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
                        if (!md.IsAssembly || !md.AssemblyReferences.Any(r => md.GetString(md.GetAssemblyReference(r).Name) == "UnityEngine")) continue;
                    }
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (BadImageFormatException) { }
            }
        }

        internal static void ResetGame()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || asm == typeof(Object).Assembly) continue;
                if (!initial.TryGetValue(asm, out var fields))
                {
                    if (!asm.GetReferencedAssemblies().Any(a => a.Name == typeof(Object).Assembly.GetName().Name)) continue;
                    initial[asm] = fields = Snapshot(asm);
                }
                foreach (var (field, value) in fields) field.SetValue(null, Fresh(value));
            }
        }

        static List<(FieldInfo, object)> Snapshot(Assembly asm)
        {
            var fields = new List<(FieldInfo, object)>();
            Type[] all;
            try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
            if (!all.Any(x => typeof(Component).IsAssignableFrom(x))) return fields;
            var done = new HashSet<Type>();
            foreach (var type in all)
                for (Type t = type; t != null && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    if (t.ContainsGenericParameters || !done.Add(t)) continue;
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) fields.Add((f, Fresh(f.GetValue(null))));
                }
            return fields;
        }

        /// <summary>A copy of a launch value: collections are copied, other values kept.</summary>
        static object Fresh(object value)
        {
            switch (value)
            {
                case Array a: return a.Clone();
                case System.Collections.IDictionary d:
                    var dict = (System.Collections.IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (System.Collections.DictionaryEntry e in d) dict[e.Key] = e.Value;
                    return dict;
                case System.Collections.IList l when value.GetType().IsGenericType:
                    var list = (System.Collections.IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(item);
                    return list;
                default: return value;
            }
        }
    }
}
