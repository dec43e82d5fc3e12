// Part of the stand-in for the Unity engine: EngineHost (the host's handle: frames, input, messages, settings), Input, KeyCode and Screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: runs frames, presses keys and mouse buttons, sends messages, holds the folders.</summary>
    public static class EngineHost
    {
        private static string s_ResourcesRoot;
        private static string s_PersistentDataPath;
        private static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();

        /// <summary>Folder Resources.Load reads; default "Resources" beside the program.</summary>
        public static string ResourcesRoot
        {
            get { return s_ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_ResourcesRoot = value; Resources.ClearCache(); }
        }

        /// <summary>The persistent data folder (PlayerPrefs live there in prefs.json); default the environment
        /// variable UNITY_PERSISTENT_DATA_PATH, else a folder in the temp directory.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (s_PersistentDataPath != null) return s_PersistentDataPath;
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-persistent-data") : env;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>True once the game called Application.Quit (until Reset).</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised by Reset after the scene is cleared, for outside libraries to drop their own state (tweens).</summary>
        public static event Action Resetting;

        /// <summary>One frame: queued main-thread actions, time, Start, Update, Invokes, coroutines, LateUpdate, destroys;
        /// then this frame's input edges are cleared.</summary>
        public static void Step(float deltaTime)
        {
            Action action;
            while (s_MainThread.TryDequeue(out action))
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Input.BeginFrame();
            try
            {
                Engine.Step(deltaTime);
            }
            finally
            {
                Input.EndFrame();
            }
        }

        /// <summary>Runs the action at the start of the next Step, on the thread that runs the frames (callable from any thread).</summary>
        public static void RunOnMainThread(Action action)
        {
            if (action != null) s_MainThread.Enqueue(action);
        }

        /// <summary>GetKeyDown is true for the key during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Holds or releases a mouse button; the change gives GetMouseButtonDown/Up on the next frame.</summary>
        public static void SetMouseButton(int button, bool held) { Input.SetButton(button, held); }

        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }

        /// <summary>GameObject.Find(objectName).SendMessage(methodName, argument), as the phone's activity does (argument may be null);
        /// the phone reaches public methods only.</summary>
        public static void SendMessage(string objectName, string methodName, string argument)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogError("SendMessage: no active object named '" + objectName + "'.");
                return;
            }
            if (!Array.Exists(go.GetComponents<MonoBehaviour>(), c => c.GetType().GetMember(methodName, MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance).Length > 0))
            {
                Debug.LogError("SendMessage: '" + objectName + "' has no public method '" + methodName + "'.");
                return;
            }
            if (argument == null) go.SendMessage(methodName);
            else go.SendMessage(methodName, argument);
        }

        /// <summary>Destroys every object; clears frames, time, input, queued actions, Resources cache and the PlayerPrefs cache; raises Resetting.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Action ignored;
            while (s_MainThread.TryDequeue(out ignored)) { }
            Input.Clear();
            Resources.ClearCache();
            PlayerPrefs.DropCache();
            QuitRequested = false;
            Action handler = Resetting;
            if (handler != null) handler();
        }
    }

    /// <summary>Keys and mouse as set by EngineHost (the mouse stands for the finger).</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly bool[] s_ButtonWanted = new bool[3];
        private static readonly bool[] s_ButtonHeld = new bool[3];
        private static readonly bool[] s_ButtonDown = new bool[3];
        private static readonly bool[] s_ButtonUp = new bool[3];
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_ButtonDown[button]; }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_ButtonHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_ButtonUp[button]; }

        internal static void Press(KeyCode key) { lock (s_PendingKeys) s_PendingKeys.Add(key); }

        internal static void SetButton(int button, bool held)
        {
            if (button >= 0 && button < 3) s_ButtonWanted[button] = held;
        }

        internal static void BeginFrame()
        {
            lock (s_PendingKeys)
            {
                s_Down.UnionWith(s_PendingKeys);
                s_PendingKeys.Clear();
            }
            for (int i = 0; i < 3; i++)
            {
                s_ButtonDown[i] = s_ButtonWanted[i] && !s_ButtonHeld[i];
                s_ButtonUp[i] = !s_ButtonWanted[i] && s_ButtonHeld[i];
                s_ButtonHeld[i] = s_ButtonWanted[i];
            }
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            Array.Clear(s_ButtonDown);
            Array.Clear(s_ButtonUp);
        }

        internal static void Clear()
        {
            lock (s_PendingKeys) s_PendingKeys.Clear();
            EndFrame();
            Array.Clear(s_ButtonWanted);
            Array.Clear(s_ButtonHeld);
            s_MousePosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>A 720x1280 portrait phone screen.</summary>
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    /// <summary>The keys the game reads (the phone's back key is Escape).</summary>
    public enum KeyCode { Pause = 19, Escape = 27 }
}
