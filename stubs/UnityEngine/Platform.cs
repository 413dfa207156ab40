// Stand-in for the Unity engine's platform services (UnityEngine): time, input, application,
// screen, log, PlayerPrefs in a file, Resources from the output's Resources folder, WWW over real
// HTTP, scene loading, and the Social sign-in and leaderboard service (not rebuilt: it prints).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Always one sixtieth of a second, whatever timeScale or real time say; in Unity this is
        /// the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime => FrameSeconds;
        /// <summary>
        /// Read-only and fixed at 0.02 here, while Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; private set; }

        internal static void Advance()
        {
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseWanted, mouseHeld, mouseDown, mouseUp;
        static Vector3 mouseWantedAt;

        public static Vector3 mousePosition { get; private set; }

        internal static void SetKey(KeyCode key, bool isHeld) { if (isHeld) wanted.Add(key); else wanted.Remove(key); }
        internal static void SetMouse(bool isHeld, Vector3 at) { mouseWanted = isHeld; mouseWantedAt = at; }

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(wanted.Except(held));
            up = new HashSet<KeyCode>(held.Except(wanted));
            held = new HashSet<KeyCode>(wanted);
            mouseDown = mouseWanted && !mouseHeld;
            mouseUp = !mouseWanted && mouseHeld;
            mouseHeld = mouseWanted;
            mousePosition = mouseWantedAt;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only button 0 can ever be held here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Portrait = 1 }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always Android here, on any machine, where Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
            Console.WriteLine("[quit]");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait 1080 by 1920, where Unity gives the size of the real window or display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    /// <summary>Kept in one file: PLAYERPREFS_FILE, else ~/.meteor-pet/playerprefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path;

        public static string FilePath => path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".meteor-pet", "playerprefs.txt");

        /// <summary>Reads the prefs from a file (the host's setting, or a test's).</summary>
        public static void Open(string file)
        {
            path = file;
            values = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
        }

        static Dictionary<string, string> Values { get { if (values == null) Open(FilePath); return values; } }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            // Unity keeps prefs in a platform store; here each pair is one key-tab-value text
            // line, so a key holding a tab or a value holding a line break does not read back the
            // same.
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }

    /// <summary>Reads the output's Resources folder and the prefabs the host registers.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out var prefab))
                return typeof(T) == typeof(GameObject) ? prefab as T : prefab.GetComponent<T>();
            var key = typeof(T).Name + ":" + path;
            if (cache.TryGetValue(key, out var hit)) return hit as T;
            var loaded = LoadFile(typeof(T), Path.Combine(Root, path));
            if (loaded != null) { loaded.name = Path.GetFileName(path); cache[key] = loaded; }
            return loaded as T;
        }

        /// <summary>
        /// Lists only prefabs the host registered under the folder, never files in the Resources
        /// folder, unlike Unity, which loads every asset of the type found there.
        /// </summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var prefix = folder.TrimEnd('/') + "/";
            return Engine.prefabs.Keys.Where(k => k.StartsWith(prefix)).OrderBy(k => k, StringComparer.Ordinal)
                .Select(Load<T>).Where(o => o != null).ToArray();
        }

        static Object LoadFile(Type type, string basePath)
        {
            if (type == typeof(Sprite) || type == typeof(Texture2D))
            {
                if (!File.Exists(basePath + ".png")) return null;
                var tex = DecodePng(File.ReadAllBytes(basePath + ".png"));
                return type == typeof(Sprite) ? new Sprite { texture = tex } : (Object)tex;
            }
            if (type == typeof(AudioClip))
                return File.Exists(basePath + ".wav") ? new AudioClip { length = WavLength(File.ReadAllBytes(basePath + ".wav")) } : null;
            if (type == typeof(TextAsset))
                foreach (var ext in new[] { ".txt", ".csv" })
                    if (File.Exists(basePath + ext)) return new TextAsset { text = File.ReadAllText(basePath + ext) };
            return null;
        }

        /// <summary>The size from a PNG's header; no pixels are needed.</summary>
        internal static Texture2D DecodePng(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
            int Be(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            return new Texture2D(Be(16), Be(20));
        }

        static float WavLength(byte[] d)
        {
            int rate = BitConverter.ToInt32(d, 24), channels = BitConverter.ToInt16(d, 22), bits = BitConverter.ToInt16(d, 34);
            for (int at = 12; at + 8 <= d.Length; at += 8 + BitConverter.ToInt32(d, at + 4))
                if (d[at] == 'd' && d[at + 1] == 'a' && d[at + 2] == 't' && d[at + 3] == 'a')
                    return BitConverter.ToInt32(d, at + 4) / (float)(rate * channels * bits / 8);
            return 0;
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, int value) => fields.Add(new KeyValuePair<string, string>(name, value.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>A real HTTP request: GET, or POST of a form's fields.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] body;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        /// <summary>The host compresses time, so the frame after a request waits for its answer.</summary>
        public bool isDone
        {
            get
            {
                // Blocks until the request ends, or sets error to "timeout", and always returns
                // true; Unity's isDone returns false without waiting while the request is in
                // flight.
                if (!task.Wait(client.Timeout + TimeSpan.FromSeconds(1))) error = "timeout";
                return true;
            }
        }
        public string error { get; private set; }
        public string text => body == null ? null : System.Text.Encoding.UTF8.GetString(body);
        public Texture2D texture => body == null ? null : Resources.DecodePng(body);
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name)
        {
            Engine.pendingScene = name;
            Engine.pendingFrame = Engine.frame;
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            Engine.pendingScene = name;
            Engine.pendingFrame = Engine.frame + 1;
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>The sign-in and leaderboard service, not rebuilt: it signs in without a network and prints each call.</summary>
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[social] signed in");
                callback?.Invoke(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine($"[social] achievement {achievementID} {progress}%");
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"[social] score {score} on {board}");
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI() => Console.WriteLine("[social] achievements shown");
        public static void ShowLeaderboardUI() => Console.WriteLine("[social] leaderboard shown");
    }
}
