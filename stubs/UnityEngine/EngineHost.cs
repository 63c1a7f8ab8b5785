// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine stand-in (not Unity's API): scene builders, the frame loop, the
    /// input feed, prefabs, placeholder assets and a reset for tests.
    ///
    /// A frame (Step) runs: the input fed since the last frame; OnMouseDown on the scripts of the front
    /// collider under the pointer when the mouse was pressed (through Camera.main); Start of the
    /// scripts not started yet; Update; due Invokes; coroutines; LateUpdate; then, at the end of the
    /// frame, the pending Destroys and a pending scene load.
    ///
    /// Scripts wake (Awake, then OnEnable) as soon as they are added to an object that is active in
    /// the scene, else when it first becomes active; a builder that wants to fill a script's fields
    /// before its Awake builds the object inactive and activates it at the end, as the objects of a
    /// prefab made with MakePrefab are copied first and woken after (Instantiate). Children go under
    /// a prefab with SetParent before they get scripts.
    ///
    /// Placeholder assets: EngineHost.MakeSprite, EngineHost.MakeAudioClip (or Unity's
    /// Sprite.Create and AudioClip.Create), and new RenderTexture(width, height, depth).
    /// </summary>
    public static class EngineHost
    {
        static bool? networkAvailable;

        /// <summary>Registers the builder that makes a scene's objects when it loads.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            Engine.SceneBuilders[name] = builder;
        }

        /// <summary>Makes the scene of that name the active one and builds it; Start runs in the first frame.</summary>
        public static void LoadFirstScene(string name)
        {
            Engine.LoadSceneNow(name, false);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Engine.Frame++;
            Time.deltaTime = dt;
            Engine.Now += dt;
            Input.BeginFrame();
            if (Input.GetMouseButtonDown(0))
            {
                Engine.SendMouseDown();
            }
            Engine.RunStarts();
            Engine.RunUpdates("Update");
            Engine.RunInvokes();
            Engine.RunCoroutines();
            Engine.RunUpdates("LateUpdate");
            Engine.EndOfFrame();
        }

        /// <summary>Runs frames of 1/30 s until that many seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step(1f / 30f);
            }
        }

        /// <summary>The number of frames run since the reset.</summary>
        public static int Frame => Engine.Frame;

        /// <summary>Presses the mouse at screen point (x, y) (pixels, origin bottom-left) for the next frame.</summary>
        public static void MouseDown(float x, float y)
        {
            Input.FeedMouseDown(new Vector3(x, y, 0f));
        }

        /// <summary>Releases the mouse at screen point (x, y) for the next frame.</summary>
        public static void MouseUp(float x, float y)
        {
            Input.FeedMouseUp(new Vector3(x, y, 0f));
        }

        /// <summary>Presses the key for the next frame (GetKeyDown is true in it).</summary>
        public static void KeyDown(KeyCode key)
        {
            Input.FeedKey(key);
        }

        /// <summary>Turns the scroll wheel for the next frame (Input.GetAxis("Mouse ScrollWheel")).</summary>
        public static void Scroll(float delta)
        {
            Input.FeedScroll(delta);
        }

        /// <summary>Moves the pointer at once.</summary>
        public static void SetMousePosition(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>
        /// A GameObject outside the scene: not found by GameObject.Find, its scripts get no Awake,
        /// Start or Update and scene loads leave it; only Instantiate copies it. Objects put under it
        /// with SetParent are outside the scene too.
        /// </summary>
        public static GameObject MakePrefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>A blank sprite of that name and size in pixels (its textureRect).</summary>
        public static Sprite MakeSprite(string name, float width = 100f, float height = 100f)
        {
            Sprite sprite = Sprite.Create(new Texture2D((int)width, (int)height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>A silent clip of that name and length in seconds.</summary>
        public static AudioClip MakeAudioClip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, (int)Math.Round(seconds * 44100), 1, 44100, false);
        }

        /// <summary>
        /// Forgets every object (they now compare equal to null), scene, builder, coroutine, invoke,
        /// input and the PlayerPrefs in memory (read again from the path at next use); time back to
        /// 0, screen to 1920 x 1080, the lists cleared, NetworkAvailable unset,
        /// EventSystem.current cleared, QuitRequested false. Application.persistentDataPath stays.
        /// </summary>
        public static void Reset()
        {
            Engine.ResetAll();
            Time.deltaTime = 0f;
            Screen.width = 1920;
            Screen.height = 1080;
            Input.ResetAll();
            PlayerPrefs.Unload();
            OpenedUrls.Clear();
            QuitRequested = false;
            networkAvailable = null;
            EventSystem.current = null;
        }

        /// <summary>The scene's root objects, in order.</summary>
        public static IEnumerable<GameObject> RootObjects => Engine.Roots.Where(g => !g.destroyed).ToArray();

        public static string ActiveSceneName => Engine.ActiveSceneName;

        /// <summary>Every address given to Application.OpenURL.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Every exception a script threw into the engine (message, coroutine, invoke, builder).</summary>
        public static List<Exception> Errors => Engine.Errors;

        /// <summary>
        /// What the device's isNetworkAvailable answers: the value set, or while unset (null) this
        /// machine's state (NetworkInterface.GetIsNetworkAvailable).
        /// </summary>
        public static bool? NetworkAvailable
        {
            get => networkAvailable ?? NetworkInterface.GetIsNetworkAvailable();
            set => networkAvailable = value;
        }

        /// <summary>Calls OnApplicationPause(paused) on every active, enabled script.</summary>
        public static void SendApplicationPause(bool paused)
        {
            Engine.SendToLiveScripts("OnApplicationPause", new object[] { paused });
        }
    }
}
