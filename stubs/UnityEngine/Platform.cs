// Part of the stand-in for the Unity engine: Application, PlayerPrefs (prefs.json), WWW (real HTTP), the Android activity, SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    /// <summary>The running app: an Android phone with a network; Quit sets EngineHost.QuitRequested, tells the scripts and raises `quitting`.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug.Log* line with its type (tests can watch errors here).</summary>
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>Raised by Quit.</summary>
        public static event Action quitting;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "unity-cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string identifier { get { return "com.game.runner"; } }
        public static string productName { get { return "Runner"; } }
        public static string companyName { get { return "Company"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
            foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Engine.CallMessage(mb, "OnApplicationQuit");
            Action handler = quitting;
            if (handler != null) handler();
        }

        public static void Quit(int exitCode) { Quit(); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }

        internal static void ResetState() { targetFrameRate = -1; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback a = logMessageReceived, b = logMessageReceivedThreaded;
            if (a != null) a(condition, stackTrace, type);
            if (b != null) b(condition, stackTrace, type);
        }
    }

    /// <summary>Saved settings: a JSON object (key to value) in persistentDataPath/prefs.json, written on every change.</summary>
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
                            JsonElement v = p.Value;
                            if (v.ValueKind == JsonValueKind.String) s_Values[p.Name] = v.GetString();
                            else if (v.ValueKind == JsonValueKind.Number)
                            {
                                string raw = v.GetRawText();
                                int i;
                                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[p.Name] = i;
                                else s_Values[p.Name] = (float)v.GetDouble();
                            }
                            else if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) s_Values[p.Name] = v.GetBoolean() ? 1 : 0;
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
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in s_Values)
                    {
                        if (kv.Value is int) w.WriteNumber(kv.Key, (int)kv.Value);
                        else if (kv.Value is float)
                        {
                            float f = (float)kv.Value;
                            string s = f.ToString("R", CultureInfo.InvariantCulture);
                            if (s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 && !float.IsInfinity(f) && !float.IsNaN(f)) s += ".0";
                            w.WritePropertyName(kv.Key);
                            w.WriteRawValue(s);
                        }
                        else w.WriteString(kv.Key, kv.Value as string);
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
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v = Get(key);
            if (v is float) return (float)v;
            if (v is int) return (int)v;
            return defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save() { lock (s_Lock) { Dictionary<string, object> v = Values; Write(); } }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(Encode()); } }
        internal string Encode()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in m_Fields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
            }
            return sb.ToString();
        }
    }

    /// <summary>A real HTTP request (GET, or POST with a form or bytes); yield it in a coroutine to wait until it is done.
    /// On failure `error` holds the reason ("404 Not Found", or the connection error) and text is empty.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool m_Done;
        private string m_Error;
        private byte[] m_Bytes = new byte[0];
        private Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Run(url, postData, headers));
        }

        private async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    string contentType = null;
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                    {
                        byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Dictionary<string, string> hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        m_Headers = hs;
                        if ((int)resp.StatusCode >= 400) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        else m_Bytes = body;
                    }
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

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                return new StreamReader(new MemoryStream(b), Encoding.UTF8, true).ReadToEnd();
            }
        }
        public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        public override bool keepWaiting { get { return !m_Done; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

        public void Dispose() { }
    }

    /// <summary>A Java object on the phone. The activity (UnityPlayer.currentActivity) writes each call to the log as
    /// "[Activity] Name(arg1, arg2)" and never answers: Call&lt;T&gt; gives default(T).</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        internal readonly string m_Tag;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Tag = className;
        }

        internal AndroidJavaObject(string className, string tag, bool unused)
        {
            m_ClassName = className;
            m_Tag = tag;
        }

        private void Log(string methodName, object[] args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[').Append(m_Tag).Append("] ").Append(methodName).Append('(');
            if (args != null)
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0) sb.Append(", ");
                    object a = args[i];
                    sb.Append(a == null ? "null" : a is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : a is AndroidJavaObject j ? j.m_Tag : a.ToString());
                }
            sb.Append(')');
            Debug.Log(sb.ToString());
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return default(ReturnType); }
        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return default(ReturnType); }

        public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
        public void Set<FieldType>(string fieldName, FieldType val) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject) && fieldName == "currentActivity" && m_ClassName == "com.unity3d.player.UnityPlayer")
                return (FieldType)(object)new AndroidJavaObject("android.app.Activity", "Activity", true);
            return default(FieldType);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, className, true) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public delegate void AndroidJavaRunnable();

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                uint h = 2166136261;
                foreach (char c in Environment.MachineName + "|" + Environment.UserName) h = (h ^ c) * 16777619;
                return "device-" + h.ToString("x8", CultureInfo.InvariantCulture);
            }
        }
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string deviceName { get { return "Stand-in Phone"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 7.0 / API-24"; } }
        public static int systemMemorySize { get { return 3072; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static bool supportsVibration { get { return true; } }
    }

    /// <summary>Quality levels kept as set (no rendering).</summary>
    public static class QualitySettings
    {
        private static int s_Level = 2;
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static void IncreaseLevel() { SetQualityLevel(s_Level + 1); }
        public static void DecreaseLevel() { SetQualityLevel(s_Level - 1); }
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 1;
        public static float shadowDistance { get; set; } = 40f;
        public static int masterTextureLimit { get; set; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[Activity] Vibrate()"); }
    }
}
