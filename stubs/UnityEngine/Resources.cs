// Part of the stand-in for the Unity engine: Resources.Load (text files, JSON prefab files, art placeholders) and Instantiate (prefab build, clone of live objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A text file read from the Resources folder.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        private readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(string text, byte[] bytes) { m_Text = text; m_Bytes = bytes; }

        public string text { get { return m_Text; } }
        public byte[] bytes { get { return m_Bytes; } }
        public long dataSize { get { return m_Bytes.Length; } }
        public override string ToString() { return m_Text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// Loads from EngineHost.ResourcesRoot by path without extension: "&lt;path&gt;.prefab" is a prefab (a GameObject
    /// not in the scene), "&lt;path&gt;.json/.txt/.bytes/..." a TextAsset; Sprite, Material, AudioClip, Texture and other
    /// art never fail: a blank placeholder named after the file.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".yml", ".md", ".fnt" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { lock (s_Cache) s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim().TrimStart('/');
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            lock (s_Cache)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            }
            Object result = LoadUncached(path, type);
            if (result != null) lock (s_Cache) s_Cache[key] = result;
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string name = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (IsArt(type)) return Placeholder(type, name);
            string full = Path.Combine(EngineHost.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
            bool wantsPrefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface;
            if (wantsPrefab && File.Exists(full + ".prefab"))
            {
                GameObject root = Prefabs.LoadAsset(full + ".prefab", name);
                if (type == typeof(Object) || type == typeof(GameObject)) return root;
                return root.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in s_TextExtensions)
                {
                    if (!File.Exists(full + ext)) continue;
                    byte[] bytes = File.ReadAllBytes(full + ext);
                    string text = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
                    return new TextAsset(text, bytes) { name = name };
                }
            }
            return null;
        }

        internal static bool IsArt(Type type)
        {
            return typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type)
                || typeof(AudioClip).IsAssignableFrom(type) || typeof(Font).IsAssignableFrom(type) || typeof(Shader).IsAssignableFrom(type)
                || typeof(Mesh).IsAssignableFrom(type) || typeof(RuntimeAnimatorController).IsAssignableFrom(type);
        }

        private static Object Placeholder(Type type, string name)
        {
            if (typeof(Sprite).IsAssignableFrom(type)) return Sprite.Placeholder(name);
            if (typeof(Material).IsAssignableFrom(type)) return new Material(Shader.Find("Standard")) { name = name };
            if (typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
            if (typeof(AudioClip).IsAssignableFrom(type)) return AudioClip.Create(name, 44100, 1, 44100, false);
            if (typeof(Font).IsAssignableFrom(type)) return new Font(name);
            if (typeof(Shader).IsAssignableFrom(type)) return Shader.Find(name);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        /// <summary>Every file of the folder that loads as the type (art has no files here, so none is listed).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            path = (path ?? "").Replace('\\', '/').Trim('/');
            string dir = Path.Combine(EngineHost.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(dir) || IsArt(systemTypeInstance)) return list.ToArray();
            SortedSet<string> names = new SortedSet<string>(StringComparer.Ordinal);
            foreach (string f in Directory.GetFiles(dir)) names.Add(Path.GetFileNameWithoutExtension(f));
            foreach (string n in names)
            {
                Object o = Load(path.Length == 0 ? n : path + "/" + n, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(true); }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>Builds prefab files and clones live objects (internal).</summary>
    internal static class Prefabs
    {
        internal sealed class PrefabSource
        {
            public string File;
            public string Name;
            public JsonElement Root;
        }

        private static readonly JsonDocumentOptions s_JsonOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- loading ----
        internal static GameObject LoadAsset(string file, string name)
        {
            PrefabSource src = new PrefabSource { File = file, Name = name };
            using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), s_JsonOptions))
                src.Root = doc.RootElement.Clone();
            Engine.s_BuildDepth++;
            try
            {
                GameObject root = Build(src);
                root.m_PrefabSource = src;
                return root;
            }
            finally
            {
                Engine.s_BuildDepth--;
            }
        }

        /// <summary>The whole tree and its components, then the fields, then the blank objects for unset references. Called with s_BuildDepth raised.</summary>
        private static GameObject Build(PrefabSource src)
        {
            List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
            GameObject root = BuildNode(src.Root, null, src.Name, pending, src.File);
            foreach (KeyValuePair<object, JsonElement> p in pending) ApplyFields(p.Key, p.Value, root, src.File);
            FillUnsetReferences(root);
            return root;
        }

        private static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, List<KeyValuePair<object, JsonElement>> pending, string file)
        {
            JsonElement v;
            string name = node.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultName;
            GameObject go = new GameObject(name);
            if (node.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (node.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement spec in v.EnumerateArray())
                {
                    JsonElement tv;
                    string typeName = spec.TryGetProperty("type", out tv) ? tv.GetString() : null;
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Prefab " + file + ": no component type '" + typeName + "'.");
                        continue;
                    }
                    Component c = typeof(Transform).IsAssignableFrom(type) ? go.m_Transform : go.AddComponent(type);
                    JsonElement fields;
                    if (c != null && spec.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object)
                        pending.Add(new KeyValuePair<object, JsonElement>(c, fields));
                }
            }
            if (node.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
                foreach (JsonElement child in v.EnumerateArray())
                    BuildNode(child, go.m_Transform, "GameObject", pending, file);
            return go;
        }

        /// <summary>A component type by its simple (or full) class name in the loaded assemblies, the game's first.</summary>
        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                Type found;
                if (s_Types.TryGetValue(name, out found)) return found;
                found = Scan(name);
                if (found == null)
                {
                    foreach (string asm in new[] { "Game", "Plugins" })
                    {
                        try { Assembly.Load(asm); } catch (Exception) { }
                    }
                    found = Scan(name);
                }
                if (found != null) s_Types[name] = found;
                return found;
            }
        }

        private static Type Scan(string name)
        {
            Type engine = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.Name != name && t.FullName != name) continue;
                    if (asm == typeof(Object).Assembly) engine = t;
                    else return t;
                }
            }
            return engine;
        }

        // ---- fields ----
        private static void ApplyFields(object target, JsonElement fields, GameObject root, string file)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                Type memberType;
                Action<object> setter = FindSetter(target, p.Name, out memberType);
                if (setter == null)
                {
                    Debug.LogError("Prefab " + file + ": " + target.GetType().Name + " has no field '" + p.Name + "'.");
                    continue;
                }
                try
                {
                    setter(ConvertValue(p.Value, memberType, root, file));
                }
                catch (Exception e)
                {
                    Debug.LogError("Prefab " + file + ": " + target.GetType().Name + "." + p.Name + ": " + e.Message);
                }
            }
        }

        private static Action<object> FindSetter(object target, string name, out Type memberType)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AllInstance);
                if (f != null && !f.IsInitOnly)
                {
                    memberType = f.FieldType;
                    return v => f.SetValue(target, v);
                }
                PropertyInfo pi = t.GetProperty(name, AllInstance);
                if (pi != null && pi.GetIndexParameters().Length == 0)
                {
                    MethodInfo set = pi.GetSetMethod(true);
                    if (set != null)
                    {
                        memberType = pi.PropertyType;
                        return v => pi.SetValue(target, v);
                    }
                }
            }
            memberType = null;
            return null;
        }

        private static object ConvertValue(JsonElement v, Type type, GameObject root, string file)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null) type = nullable;
            if (type == typeof(GameObject)) return ResolvePath(root, v.GetString());
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface && v.ValueKind == JsonValueKind.String)
            {
                GameObject go = ResolvePath(root, v.GetString());
                if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
                Component c = go.GetComponent(type);
                if (c == null && !type.IsInterface) c = go.AddComponent(type);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type == typeof(TextAsset) || Resources.IsArt(type)) return Resources.Load(v.GetString(), type);
                throw new InvalidOperationException("cannot set a " + type.Name + " from a prefab file");
            }
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(type, v.GetInt64());
                return Enum.Parse(type, v.GetString(), true);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Color) || type == typeof(Rect))
                return ConvertStruct(v, type);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<object> items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray()) items.Add(ConvertValue(e, et, root, file));
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(ConvertValue(e, et, root, file));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && !type.IsAbstract)
            {
                object obj = Activator.CreateInstance(type, true);
                ApplyFields(obj, v, root, file);
                return obj;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }

        private static object ConvertStruct(JsonElement v, Type type)
        {
            float[] f = new float[4];
            bool isColor = type == typeof(Color);
            if (isColor) f[3] = 1f;
            if (type == typeof(Quaternion)) f[3] = 1f;
            if (v.ValueKind == JsonValueKind.Array)
            {
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) if (i < 4) f[i++] = (float)e.GetDouble();
            }
            else
            {
                string[][] names = { new[] { "x", "r" }, new[] { "y", "g" }, new[] { "z", "b", "width" }, new[] { "w", "a", "height" } };
                for (int i = 0; i < 4; i++)
                    foreach (string n in names[i])
                    {
                        JsonElement e;
                        if (v.TryGetProperty(n, out e)) f[i] = (float)e.GetDouble();
                    }
            }
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
            if (type == typeof(Quaternion)) return v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3 ? Quaternion.Euler(f[0], f[1], f[2]) : new Quaternion(f[0], f[1], f[2], f[3]);
            if (type == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
            return new Color(f[0], f[1], f[2], f[3]);
        }

        /// <summary>An object by path from the prefab root ("" = the root); missing objects on the way are made (empty).</summary>
        private static GameObject ResolvePath(GameObject root, string path)
        {
            Transform t = root.m_Transform;
            foreach (string part in (path ?? "").Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Find(part);
                if (next == null)
                {
                    GameObject made = new GameObject(part);
                    made.m_Transform.m_Parent = t;
                    t.m_Children.Add(made.m_Transform);
                    next = made.m_Transform;
                }
                t = next;
            }
            return t.m_GameObject;
        }

        // ---- blank objects for unset references ----
        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || t == typeof(object)) return false;
            if (t.IsGenericType && !typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Fields declared by the game's (non-engine) classes of a component, bases included.</summary>
        internal static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    yield return f;
        }

        private static void FillUnsetReferences(GameObject root)
        {
            Queue<KeyValuePair<Component, HashSet<Type>>> queue = new Queue<KeyValuePair<Component, HashSet<Type>>>();
            foreach (GameObject go in Engine.Subtree(root, true))
                foreach (Component c in go.m_Components.ToArray())
                    queue.Enqueue(new KeyValuePair<Component, HashSet<Type>>(c, new HashSet<Type>()));
            while (queue.Count > 0)
            {
                KeyValuePair<Component, HashSet<Type>> item = queue.Dequeue();
                Component owner = item.Key;
                HashSet<Type> chain = new HashSet<Type>(item.Value) { owner.GetType() };
                foreach (FieldInfo f in ScriptFields(owner.GetType()))
                {
                    if (!IsSerializedField(f)) continue;
                    object value = f.GetValue(owner);
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        if (value != null) continue;
                        if (ft != typeof(GameObject) && (ft.IsAbstract || chain.Contains(ft))) continue;
                        Transform child = owner.transform.Find(f.Name);
                        GameObject go = child != null ? child.m_GameObject : null;
                        if (go == null)
                        {
                            go = new GameObject(f.Name);
                            go.m_Transform.m_Parent = owner.transform;
                            owner.transform.m_Children.Add(go.m_Transform);
                        }
                        object target;
                        if (ft == typeof(GameObject)) target = go;
                        else if (typeof(Transform).IsAssignableFrom(ft)) target = go.m_Transform;
                        else
                        {
                            Component existing = go.GetComponent(ft);
                            if (existing == null)
                            {
                                existing = go.AddComponent(ft);
                                foreach (Component added in go.m_Components)
                                    if (!(added is Transform)) queue.Enqueue(new KeyValuePair<Component, HashSet<Type>>(added, chain));
                            }
                            target = existing;
                        }
                        f.SetValue(owner, target);
                    }
                    else if (value == null)
                    {
                        f.SetValue(owner, BlankValue(ft, 0));
                    }
                    else if (!(value is Object) && !ft.IsValueType && ft != typeof(string) && !ft.IsArray && !(value is IList))
                    {
                        FillPlain(value, 1);
                    }
                }
            }
        }

        /// <summary>The value the engine gives an unset serialized field: "" for strings, empty arrays and lists, new plain objects.</summary>
        private static object BlankValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || depth > 4) return null;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            object o = Activator.CreateInstance(t, true);
            FillPlain(o, depth + 1);
            return o;
        }

        private static void FillPlain(object o, int depth)
        {
            if (depth > 4) return;
            for (Type t = o.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (!IsSerializedField(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (f.GetValue(o) == null) f.SetValue(o, BlankValue(f.FieldType, depth));
                }
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            Engine.s_BuildDepth++;
            try
            {
                clone = srcGo.m_PrefabSource != null ? Build(srcGo.m_PrefabSource) : CloneTree(srcGo);
            }
            finally
            {
                Engine.s_BuildDepth--;
            }
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.m_Transform;
            Vector3 worldPos = srcGo.m_Transform.position;
            Quaternion worldRot = srcGo.m_Transform.rotation;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null && worldPositionStays)
            {
                t.position = worldPos;
                t.rotation = worldRot;
            }
            foreach (GameObject go in Engine.Subtree(clone, true)) go.m_Dormant = false;
            if (clone.activeInHierarchy) Engine.Activate(clone);
            if (original is Component) return Corresponding((Component)original, srcGo, clone);
            return clone;
        }

        /// <summary>The component in the copy at the same place (child indices, then index among its type) as in the original.</summary>
        private static Component Corresponding(Component original, GameObject srcRoot, GameObject cloneRoot)
        {
            List<int> indices = new List<int>();
            for (Transform t = original.transform; t != srcRoot.m_Transform && t != null; t = t.m_Parent)
                indices.Insert(0, t.GetSiblingIndex());
            Transform target = cloneRoot.m_Transform;
            foreach (int i in indices)
            {
                if (i >= target.childCount) return null;
                target = target.GetChild(i);
            }
            int n = 0;
            foreach (Component c in original.m_GameObject.m_Components)
            {
                if (c == original) break;
                if (c.GetType() == original.GetType()) n++;
            }
            foreach (Component c in target.m_GameObject.m_Components)
                if (c.GetType() == original.GetType() && n-- == 0) return c;
            return null;
        }

        /// <summary>Copies a live tree; references to objects inside the tree point at their copies, others stay as they are.</summary>
        private static GameObject CloneTree(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneNode(src, null, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            return clone;
        }

        private static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.m_Name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, go.m_Transform));
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                nc.m_Name = go.m_Name;
                go.m_Components.Add(nc);
                if (nc is MonoBehaviour) Engine.s_Behaviours.Add((MonoBehaviour)nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.m_Transform.m_Children)
                if (!child.m_Destroyed) CloneNode(child.m_GameObject, go.m_Transform, map, pairs);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                Transform a = (Transform)from, b = (Transform)to;
                b.m_LocalPosition = a.m_LocalPosition;
                b.m_LocalRotation = a.m_LocalRotation;
                b.m_LocalScale = a.m_LocalScale;
                b.m_EulerHint = a.m_EulerHint;
                RectTransform ra = a as RectTransform, rb = b as RectTransform;
                if (ra != null && rb != null)
                {
                    rb.m_SizeDelta = ra.m_SizeDelta;
                    rb.m_AnchorMin = ra.m_AnchorMin;
                    rb.m_AnchorMax = ra.m_AnchorMax;
                    rb.m_Pivot = ra.m_Pivot;
                }
                return;
            }
            if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!engineType && !IsSerializedField(f)) continue;
                    object value = f.GetValue(from);
                    if (value is Events.UnityEventBase && engineType) continue;
                    f.SetValue(to, CopyValue(value, map, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || depth > 4) return value;
            if (value is Array)
            {
                Array src = (Array)value;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (value is ICollection && t.GetConstructor(new[] { t }) != null) return Activator.CreateInstance(t, value);
            foreach (Type i in t.GetInterfaces())
                if (i.IsGenericType && t.GetConstructor(new[] { i }) != null && (i.GetGenericTypeDefinition() == typeof(IEnumerable<>) || i.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
                    return Activator.CreateInstance(t, value);
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(t, true);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(AllInstance))
                        if (!f.IsStatic && !f.IsLiteral) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
