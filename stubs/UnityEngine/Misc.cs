// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Game time of the current frame, in seconds.</summary>
        public static float time => (float)Engine.Now;

        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>1920.</summary>
        public static int width { get; internal set; } = 1920;

        /// <summary>1080.</summary>
        public static int height { get; internal set; } = 1080;
    }

    /// <summary>
    /// The host feeds input between frames; a press, release, key or scroll counts during the next
    /// frame only. Only the left mouse button (0) exists.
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

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// An axis name other than "Mouse ScrollWheel" gives 0 in this stub, unlike Unity, which
        /// throws an ArgumentException for an axis that is not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;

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
        Escape = 27,
        C = 99,
        UpArrow = 273,
        DownArrow = 274,
    }

    /// <summary>Writes a line to standard output.</summary>
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.WriteLine(Text(message));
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

        /// <summary>The scene swaps at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.PendingScene = name;
        }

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
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value)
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
        public static T Load<T>(string path) where T : Object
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
            // Every file found becomes a TextAsset, so a request for any other type, such as
            // Texture2D or AudioClip, gives null here, where Unity would load that asset as the
            // asked type.
            return new TextAsset(File.ReadAllBytes(file)) { name = stem } as T;
        }
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored in this stub, unlike Unity, whose Texture2D keeps them
        /// and reports them through its width and height properties.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    /// <summary>Made with Sprite.Create (or EngineHost.MakeSprite); textureRect is its rect.</summary>
    public sealed class Sprite : Object
    {
        internal Rect rectValue;

        internal Sprite()
        {
        }

        public Rect textureRect => rectValue;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture and pivot are ignored in this stub, unlike Unity, whose sprite keeps
            // them and reports them through its texture and pivot properties.
            return new Sprite { rectValue = rect };
        }
    }

    /// <summary>A silent clip; made with AudioClip.Create (or EngineHost.MakeAudioClip).</summary>
    public sealed class AudioClip : Object
    {
        internal int samplesValue;
        internal int frequencyValue = 44100;

        internal AudioClip()
        {
        }

        public float length => frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channel count and stream flag are ignored in this stub, unlike Unity, whose clip
            // reports its channels.
            return new AudioClip { nameValue = name, samplesValue = lengthSamples, frequencyValue = frequency };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                string decoded = Encoding.UTF8.GetString(data);
                return decoded.Length > 0 && decoded[0] == '\uFEFF' ? decoded.Substring(1) : decoded;
            }
        }
    }

    /// <summary>
    /// Fetches a file:// address (a relative path is from the program's folder) or an http(s) one
    /// in the background. isDone becomes true no earlier than the frame after it was made.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly int createdFrame;
        volatile bool completed;
        byte[] data;
        string failure;

        public WWW(string url)
        {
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
                using (HttpResponseMessage response = await client.GetAsync(address))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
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

        public bool isDone => completed && Engine.Frame > createdFrame;

        /// <summary>Null while loading and on success; the reason on failure.</summary>
        public string error => isDone ? failure : null;

        public byte[] bytes => isDone && data != null ? data : Array.Empty<byte>();

        public override bool keepWaiting => !isDone;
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

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the Java object the
        /// wrapper refers to.
        /// </summary>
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
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveSceneName };
    }
}
