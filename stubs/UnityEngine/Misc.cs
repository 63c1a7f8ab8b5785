// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>Game time of the current frame, in seconds.</summary>
        public static float time => (float)Engine.Now;

        public static float deltaTime { get; internal set; }

        /// <summary>Only stored: frames advance by the host's time step whatever its value.</summary>
        public static float timeScale { get; set; } = 1f;

        public static int frameCount => Engine.Frame;
        public static float unscaledTime => (float)Engine.Now;
        public static float unscaledDeltaTime => deltaTime;
        public static float timeSinceLevelLoad => (float)(Engine.Now - Engine.SceneLoadTime);
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Screen
    {
        /// <summary>1920 unless the host sets it (EngineHost.SetScreenSize).</summary>
        public static int width { get; internal set; } = 1920;

        /// <summary>1080 unless the host sets it (EngineHost.SetScreenSize).</summary>
        public static int height { get; internal set; } = 1080;
    }

    /// <summary>
    /// The host feeds input between frames; a press, release, key or scroll counts during the next
    /// frame only. Only the left mouse button (0) exists; there are no touches.
    /// </summary>
    public static class Input
    {
        static bool pendingDown;
        static bool pendingUp;
        static float pendingScroll;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static bool down;
        static bool up;
        static bool held;
        static float scroll;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static bool mousePresent => true;
        public static Vector2 mouseScrollDelta => new Vector2(0f, scroll);
        public static bool anyKeyDown => down || keys.Count > 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void FeedMouseDown(Vector3 position)
        {
            mousePosition = position;
            pendingDown = true;
        }

        internal static void FeedMouseUp(Vector3 position)
        {
            mousePosition = position;
            pendingUp = true;
        }

        internal static void FeedKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void FeedScroll(float delta)
        {
            pendingScroll += delta;
        }

        /// <summary>What was fed since the last frame becomes this frame's input.</summary>
        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            if (down)
            {
                held = true;
            }
            if (up)
            {
                held = false;
            }
            scroll = pendingScroll;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingDown = false;
            pendingUp = false;
            pendingScroll = 0f;
            pendingKeys.Clear();
        }

        internal static void ResetAll()
        {
            pendingDown = pendingUp = down = up = held = false;
            pendingScroll = scroll = 0f;
            pendingKeys.Clear();
            keys.Clear();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    /// <summary>Writes a line to standard output.</summary>
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));

        /// <summary>Prints the exception and records it in EngineHost.Errors.</summary>
        public static void LogException(Exception exception) => Engine.Report(exception);
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        static string persistentPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

        /// <summary>
        /// The folder of saved data (PlayerPrefs). Setting another folder makes PlayerPrefs read
        /// that folder's file at their next use.
        /// </summary>
        public static string persistentDataPath
        {
            get => persistentPath;
            set
            {
                if (value != persistentPath)
                {
                    persistentPath = value;
                    PlayerPrefs.Unload();
                }
            }
        }

        public static string dataPath => AppContext.BaseDirectory;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability =>
            EngineHost.NetworkAvailable == true ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>The scene swaps at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.PendingScene = name;
        }

        public static string loadedLevelName => Engine.ActiveSceneName;

        /// <summary>Records the address (EngineHost.OpenedUrls) and logs it.</summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // As Unity, quitting writes the PlayerPrefs.
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>
    /// Kept in memory; read at first use from playerprefs.txt in Application.persistentDataPath and
    /// written there by Save. One entry a line: type (i, f, s), key and value, tab separated, with
    /// backslash escapes.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        internal static void Unload()
        {
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            Parse(line);
                        }
                    }
                }
                return values;
            }
        }

        static void Parse(string line)
        {
            string[] parts = line.Split('\t');
            if (parts.Length != 3)
            {
                return;
            }
            string key = Unescape(parts[1]);
            string value = Unescape(parts[2]);
            switch (parts[0])
            {
                case "i":
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    {
                        values[key] = i;
                    }
                    break;
                case "f":
                    if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    {
                        values[key] = f;
                    }
                    break;
                case "s":
                    values[key] = value;
                    break;
            }
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    c = text[i] switch
                    {
                        't' => '\t',
                        'n' => '\n',
                        'r' => '\r',
                        _ => text[i],
                    };
                }
                result.Append(c);
            }
            return result.ToString();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> entry in Values.OrderBy(e => e.Key, StringComparer.Ordinal))
            {
                string type = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
                string value = entry.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, text.ToString(), new UTF8Encoding(false));
        }
    }

    /// <summary>Reads Resources/&lt;path&gt;.* beside the running program (AppContext.BaseDirectory).</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string file = Directory.GetFiles(folder)
                .Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta", StringComparison.Ordinal))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = stem };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = Load(path);
            return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }

    public class Texture : Object
    {
        internal int widthValue;
        internal int heightValue;

        public virtual int width
        {
            get => widthValue;
            set => widthValue = value;
        }

        public virtual int height
        {
            get => heightValue;
            set => heightValue = value;
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            widthValue = width;
            heightValue = height;
            this.depth = depth;
        }
    }

    /// <summary>Made with Sprite.Create (or EngineHost.MakeSprite); textureRect is its rect.</summary>
    public sealed class Sprite : Object
    {
        internal Texture2D textureValue;
        internal Rect rectValue;
        internal Vector2 pivotValue;
        internal float pixelsPerUnitValue = 100f;

        internal Sprite()
        {
        }

        public Texture2D texture => textureValue;
        public Rect rect => rectValue;
        public Rect textureRect => rectValue;
        public Vector2 pivot => pivotValue;
        public float pixelsPerUnit => pixelsPerUnitValue;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                textureValue = texture,
                rectValue = rect,
                pivotValue = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnitValue = pixelsPerUnit,
            };
        }
    }

    /// <summary>A silent clip; made with AudioClip.Create (or EngineHost.MakeAudioClip).</summary>
    public sealed class AudioClip : Object
    {
        internal int samplesValue;
        internal int channelsValue = 1;
        internal int frequencyValue = 44100;

        internal AudioClip()
        {
        }

        public float length => frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f;
        public int samples => samplesValue;
        public int channels => channelsValue;
        public int frequency => frequencyValue;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { nameValue = name, samplesValue = lengthSamples, channelsValue = channels, frequencyValue = frequency };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public byte[] bytes => data;

        public string text
        {
            get
            {
                string decoded = Encoding.UTF8.GetString(data);
                return decoded.Length > 0 && decoded[0] == '\uFEFF' ? decoded.Substring(1) : decoded;
            }
        }

        public override string ToString() => text;
    }

    /// <summary>
    /// Fetches a file:// address (a relative path is from the program's folder) or an http(s) one
    /// in the background. isDone becomes true no earlier than the frame after it was made.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly int createdFrame;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool completed;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            createdFrame = Engine.Frame;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (!Path.IsPathRooted(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, path);
                }
                try
                {
                    data = File.ReadAllBytes(path);
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    failure = "Couldn't open file " + path;
                }
                completed = true;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(() => Fetch(url));
            }
            else
            {
                failure = "<url> malformed";
                completed = true;
            }
        }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(address, cancel.Token))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    }
                    else
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception exception)
            {
                failure = exception.Message;
            }
            completed = true;
        }

        public string url { get; }

        public bool isDone => completed && Engine.Frame > createdFrame;

        public float progress => isDone ? 1f : 0f;

        /// <summary>Null while loading and on success; the reason on failure.</summary>
        public string error => isDone ? failure : null;

        public byte[] bytes => isDone && data != null ? data : Array.Empty<byte>();

        public string text
        {
            get
            {
                string decoded = Encoding.UTF8.GetString(bytes);
                return decoded.Length > 0 && decoded[0] == '\uFEFF' ? decoded.Substring(1) : decoded;
            }
        }

        public override bool keepWaiting => !isDone;

        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Answers the few Java calls the game makes from this machine: the current activity and
    /// isNetworkAvailable (EngineHost.NetworkAvailable). Anything else throws AndroidJavaException.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "isNetworkAvailable" && typeof(T) == typeof(bool))
            {
                return (T)(object)(EngineHost.NetworkAvailable == true);
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public T Get<T>(string fieldName)
        {
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public readonly int minLines;
        public readonly int maxLines;

        public TextAreaAttribute() : this(3, 3)
        {
        }

        public TextAreaAttribute(int minLines, int maxLines)
        {
            this.minLines = minLines;
            this.maxLines = maxLines;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>AddComponent adds the required components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded => name != null;

        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveSceneName };

        /// <summary>As Application.LoadLevel: the scene swaps at the end of the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(Action call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
