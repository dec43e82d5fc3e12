// Part of the stand-in for the Unity engine: EngineHost (the host's handle: frames, input, messages, settings), Input, KeyCode and Screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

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

        /// <summary>Application.persistentDataPath (PlayerPrefs live there in prefs.json); default the environment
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

        /// <summary>One frame: queued main-thread actions, time, Start, (FixedUpdate), Update, Invokes, coroutines, LateUpdate,
        /// end-of-frame coroutines, destroys; then this frame's input edges are cleared.</summary>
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

        /// <summary>GetKeyDown and GetKey are true for the key during the next frame (GetKeyUp the frame after).</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Holds or releases a mouse button; the change gives GetMouseButtonDown/Up on the next frame.</summary>
        public static void SetMouseButton(int button, bool held) { Input.SetButton(button, held); }

        public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }

        /// <summary>GameObject.Find(objectName).SendMessage(methodName, argument), as the phone's activity does (argument may be null).</summary>
        public static void SendMessage(string objectName, string methodName, string argument)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogError("SendMessage: no active object named '" + objectName + "'.");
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
            Application.ResetState();
            QuitRequested = false;
            Action handler = Resetting;
            if (handler != null) handler();
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys and mouse as set by EngineHost; no touches (the mouse stands for the finger).</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_UpNext = new HashSet<KeyCode>();
        private static readonly bool[] s_ButtonWanted = new bool[3];
        private static readonly bool[] s_ButtonHeld = new bool[3];
        private static readonly bool[] s_ButtonDown = new bool[3];
        private static readonly bool[] s_ButtonUp = new bool[3];
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool mousePresent { get { return true; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return s_Held.Count > 0 || s_ButtonHeld[0] || s_ButtonHeld[1] || s_ButtonHeld[2]; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_ButtonDown[0] || s_ButtonDown[1] || s_ButtonDown[2]; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static string inputString { get { return ""; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static bool GetKeyDown(KeyCode key) { return IsMouseKey(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : s_Down.Contains(key); }
        public static bool GetKey(KeyCode key) { return IsMouseKey(key) ? GetMouseButton(key - KeyCode.Mouse0) : s_Held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return IsMouseKey(key) ? GetMouseButtonUp(key - KeyCode.Mouse0) : s_Up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_ButtonDown[button]; }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_ButtonHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_ButtonUp[button]; }

        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static void ResetInputAxes() { }

        private static bool IsMouseKey(KeyCode key) { return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2; }

        private static KeyCode Parse(string name)
        {
            KeyCode k;
            if (Enum.TryParse(name.Replace(" ", ""), true, out k)) return k;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void Press(KeyCode key) { lock (s_PendingKeys) s_PendingKeys.Add(key); }

        internal static void SetButton(int button, bool held)
        {
            if (button >= 0 && button < 3) s_ButtonWanted[button] = held;
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            s_Up.UnionWith(s_UpNext);
            s_UpNext.Clear();
            lock (s_PendingKeys)
            {
                s_Down.UnionWith(s_PendingKeys);
                s_Held.UnionWith(s_PendingKeys);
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
            s_UpNext.UnionWith(s_Held);
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_ButtonDown[i] = false;
                s_ButtonUp[i] = false;
            }
        }

        internal static void Clear()
        {
            lock (s_PendingKeys) s_PendingKeys.Clear();
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            s_UpNext.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_ButtonWanted[i] = false;
                s_ButtonHeld[i] = false;
                s_ButtonDown[i] = false;
                s_ButtonUp[i] = false;
            }
            s_MousePosition = Vector3.zero;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A 720x1280 portrait phone screen.</summary>
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316,
        SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }
}
