// Part of the stand-in for the Unity engine: Application, PlayerPrefs (prefs.json), WWW (real HTTP) and the Android activity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    /// <summary>The running app: an Android phone with a network; Quit sets EngineHost.QuitRequested.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug.Log* line with its type (tests can watch errors here).</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Always reachable over a local network, while Unity reports the device's current
        /// connection state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// Only logs and sets EngineHost.QuitRequested, so the caller keeps running; in a built
        /// Unity player Quit shuts the application down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    /// <summary>Saved settings: a JSON object (key to int or string) in EngineHost.PersistentDataPath/prefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "prefs.json"); } }

        internal static void DropCache() { lock (s_Lock) { s_Values = null; s_LoadedFrom = null; } }

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (s_Values != null && s_LoadedFrom == file) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = file;
                if (!File.Exists(file)) return s_Values;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            int i;
                            // Only strings and numbers that fit an int are loaded, so floats in
                            // the file are dropped, whereas Unity's PlayerPrefs also stores
                            // floats.
                            if (p.Value.ValueKind == JsonValueKind.String) s_Values[p.Name] = p.Value.GetString();
                            else if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out i)) s_Values[p.Name] = i;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("PlayerPrefs: cannot read " + file + ": " + e.Message);
                }
                return s_Values;
            }
        }

        private static void Write()
        {
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in s_Values)
                    {
                        if (kv.Value is int) w.WriteNumber(kv.Key, (int)kv.Value);
                        else w.WriteString(kv.Key, (string)kv.Value);
                    }
                    w.WriteEndObject();
                }
                string tmp = file + ".tmp";
                File.WriteAllBytes(tmp, ms.ToArray());
                File.Move(tmp, file, true);
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                // Every set rewrites prefs.json at once, while Unity keeps changes in memory and
                // writes them to disk on Save or when the application quits.
                Write();
            }
        }

        private static object Get(string key)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) ? v : null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void Save() { lock (s_Lock) { Dictionary<string, object> v = Values; Write(); } }
    }

    /// <summary>A real HTTP GET; yield it in a coroutine to wait until it is done.
    /// On failure `error` holds the reason ("404 Not Found", or the connection error) and text is empty.</summary>
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool m_Done;
        private string m_Error;
        private byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            Task.Run(() => Run(url));
        }

        private async Task Run(string url)
        {
            try
            {
                using (HttpResponseMessage resp = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if ((int)resp.StatusCode >= 400) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    else m_Bytes = body;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Done ? new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true).ReadToEnd() : ""; } }
    }

    /// <summary>A Java object on the phone. The activity (UnityPlayer.currentActivity) writes each call to the log as
    /// "[Activity] Name(arg1, arg2)" and never answers.</summary>
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        internal AndroidJavaObject(string className) { m_ClassName = className; }

        /// <summary>
        /// Only writes the call to the log as text; Unity forwards it to the Java method through
        /// JNI.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[').Append(m_ClassName).Append("] ").Append(methodName).Append('(');
            for (int i = 0; args != null && i < args.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                object a = args[i];
                sb.Append(a == null ? "null" : a is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : a.ToString());
            }
            Debug.Log(sb.Append(')').ToString());
        }

        /// <summary>
        /// Gives the default value for everything but UnityPlayer.currentActivity, while Unity
        /// reads the real Java static field.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject) && fieldName == "currentActivity" && m_ClassName == "com.unity3d.player.UnityPlayer")
                return (FieldType)(object)new AndroidJavaObject("Activity");
            return default(FieldType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
