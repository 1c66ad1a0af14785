// Stand-in for Unity: Time, Application, Screen, Debug, Input, PlayerPrefs, AsyncOperation and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Time advances by Engine.FrameTime each frame rather than by the clock, and Input reports
    /// only what the host sets. PlayerPrefs lives in a JSON file that is loaded on first use, and
    /// WWW makes real HTTP requests that WaitPending blocks on.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            // realtimeSinceStartup counts fixed frame steps, not wall-clock time as in Unity.
            realtimeSinceStartup += Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; }
        public static void LoadLevel(string name) { Engine.RequestScene(name, null); }
        public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(name); }
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        readonly string level;
        bool allow = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// progress jumps straight from 0.9 to 1, with none of the gradual loading values that
        /// Unity reports.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        internal AsyncOperation(string level) { this.level = level; Engine.RequestScene(level, this); }
        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (!isDone) Engine.RequestScene(value ? level : null, value ? this : null);
            }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum KeyCode { None = 0, Backspace = 8, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Nothing is pressed unless the host sets it (play's typed commands, tests).</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        /// <summary>
        /// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up in the input manager.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetButton(string name) { bool v; return buttons.TryGetValue(name, out v) && v; }
        /// <summary>
        /// EndFrame empties held and PressKey fills it only for the next frame, so GetKey is true
        /// for one frame per press; Unity's GetKey stays true for as long as the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }

        // host side
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { buttons[name] = down; }
        /// <summary>Presses the key during the next frame.</summary>
        public static void PressKey(KeyCode key) { queued.Add(key); }

        internal static void BeginFrame() { held.UnionWith(queued); queued.Clear(); }
        internal static void EndFrame() { held.Clear(); }
        internal static void Reset() { axes.Clear(); buttons.Clear(); queued.Clear(); held.Clear(); }
    }

    /// <summary>Kept in PlayerPrefs.json under Engine.DataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;

        static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        static bool TryGet(string key, JsonValueKind kind, out JsonElement e) { return Data.TryGetValue(key, out e) && e.ValueKind == kind; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e; int v;
            return TryGet(key, JsonValueKind.Number, out e) && e.TryGetInt32(out v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            JsonElement e;
            return TryGet(key, JsonValueKind.Number, out e) ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return TryGet(key, JsonValueKind.String, out e) ? e.GetString() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value + 0.0); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteAll() { Data.Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
        internal static void Reload() { data = null; }
    }

    /// <summary>A real HTTP GET; the frame waits for open requests, so a reply is there on the next frame.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal static readonly List<WWW> pending = new List<WWW>();
        readonly Task task;
        string _text = "", _error;

        public string url { get; private set; }
        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
            pending.Add(this);
        }
        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false))
                {
                    _text = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { _error = e.Message; }
        }
        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return isDone ? _text : ""; } }
        public string error { get { return isDone ? _error : null; } }

        internal static void WaitPending()
        {
            foreach (WWW w in pending.ToArray()) w.task.Wait();
            pending.Clear();
        }
    }
}
