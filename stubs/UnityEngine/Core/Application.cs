// Stand-in for UnityEngine.Application, PlayerPrefs and Resources: levels are the scene files of the
// part's Scenes/ folder in the order the start gives, Resources.Load reads its Resources/ folder, and
// PlayerPrefs are kept in a file whose folder UNITY_PREFS_DIR can point elsewhere.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        internal static string dataRoot = AppContext.BaseDirectory;
        internal static string[] levels = new string[0];
        static readonly List<(string name, bool additive)> pending = new List<(string, bool)>();

        public static int loadedLevel { get; private set; }
        public static bool isLoadingLevel => pending.Count > 0;
        /// <summary>
        /// Always true here, whereas Unity gives false in the editor outside play mode. The
        /// platform is likewise fixed to LinuxPlayer, whatever machine runs the code.
        /// </summary>
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath => PlayerPrefs.Folder;
        /// <summary>
        /// A fixed string here, not the version set in Unity's player settings.
        /// </summary>
        public static string version => "1.0";

        internal static void Reset() { pending.Clear(); loadedLevel = 0; running = false; }

        public static void LoadLevel(int index) => Queue(levels[index], false);
        public static void LoadLevel(string name) => Queue(name, false);
        public static void LoadLevelAdditive(int index) => Queue(levels[index], true);
        public static void LoadLevelAdditive(string name) => Queue(name, true);

        /// <summary>
        /// Unity performs a level load at the end of the frame. Here, a load asked for outside a
        /// frame runs at once, before LoadLevel returns, and one asked for inside a frame is only
        /// queued.
        /// </summary>
        static void Queue(string name, bool additive)
        {
            pending.Add((name, additive));
            if (!Engine.inFrame) RunPendingLoads();
        }

        static bool running;

        internal static void RunPendingLoads()
        {
            if (running) return;
            running = true;
            try { RunLoads(); } finally { running = false; }
        }

        static void RunLoads()
        {
            while (pending.Count > 0)
            {
                var (name, additive) = pending[0];
                if (!additive)
                {
                    Engine.UnloadScene();
                    loadedLevel = Math.Max(0, Array.IndexOf(levels, name));
                }
                DataFile.LoadScene(Path.Combine(dataRoot, "Scenes", name + ".scene"));
                pending.RemoveAt(0);
            }
        }

        /// <summary>
        /// Only logs the address; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        internal static string Folder =>
            Environment.GetEnvironmentVariable("UNITY_PREFS_DIR") is string d && d.Length > 0
                ? d : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
        static string FilePath => Path.Combine(Folder, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        /// <summary>Forgets what is in memory, so the next read comes from the file.</summary>
        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(FilePath, Values.OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Reset() => loaded.Clear();

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out var o) && o)
                return type == null ? o : DataFile.Pick(o, type);
            string baseName = Path.Combine(Application.dataRoot, "Resources", path);
            string dir = Path.GetDirectoryName(baseName), file = Path.GetFileName(baseName);
            // Resource paths are not case-sensitive, as in Unity.
            string found = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)) : null;
            // Where Unity returns null for a path with no asset, this returns whatever
            // Placeholder.Make gives and caches it when it is not null.
            if (found == null)
            {
                o = Placeholder.Make(path, type);
                if (o != null) loaded[path] = o;
                return o;
            }
            if (found.EndsWith(".prefab")) o = DataFile.LoadPrefab(found);
            else o = new TextAsset(File.ReadAllText(found)) { name = file };
            loaded[path] = o;
            return type == null ? o : DataFile.Pick(o, type);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }
}
