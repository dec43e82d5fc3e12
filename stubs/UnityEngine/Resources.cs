// Part of the stand-in for the Unity engine: Resources.Load (text files, JSON prefab files, art placeholders) and Instantiate (prefab build).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A text file read from the Resources folder.</summary>
    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>
    /// Loads from EngineHost.ResourcesRoot by path without extension: "&lt;path&gt;.prefab" is a prefab (a GameObject
    /// not in the scene), "&lt;path&gt;.json/.txt/.bytes" a TextAsset; Sprite, Material and AudioClip never fail:
    /// a blank placeholder named after the file.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { lock (s_Cache) s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        private static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim().TrimStart('/');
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
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Sprite, Material and AudioClip loads return a new blank object named after the last
            // path segment whether or not any file exists, while Unity's Resources.Load returns
            // null for an asset that is not there.
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            string full = Path.Combine(EngineHost.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
            // A prefab here is a JSON file of nodes with name, active, components with their
            // fields, and children, which Prefabs builds. It is not Unity's serialized prefab
            // asset format.
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(full + ".prefab"))
                return Prefabs.LoadAsset(full + ".prefab", name);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in s_TextExtensions)
                    if (File.Exists(full + ext)) return new TextAsset(File.ReadAllText(full + ext)) { name = name };
            }
            return null;
        }
    }

    /// <summary>Builds prefab files (internal).</summary>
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
            if (parent != null) Attach(go, parent);
            if (node.TryGetProperty("components", out v))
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
                    Component c = go.AddComponent(type);
                    JsonElement fields;
                    if (spec.TryGetProperty("fields", out fields)) pending.Add(new KeyValuePair<object, JsonElement>(c, fields));
                }
            }
            if (node.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray())
                    BuildNode(child, go.m_Transform, "GameObject", pending, file);
            return go;
        }

        private static void Attach(GameObject go, Transform parent)
        {
            go.m_Transform.m_Parent = parent;
            parent.m_Children.Add(go.m_Transform);
        }

        /// <summary>A component type by its simple class name in the loaded assemblies, the game's first.</summary>
        private static Type FindComponentType(string name)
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
                    if (t == null || t.Name != name || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t)) continue;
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
                    setter(ConvertValue(p.Value, memberType, root));
                }
                catch (Exception e)
                {
                    Debug.LogError("Prefab " + file + ": " + target.GetType().Name + "." + p.Name + ": " + e.Message);
                }
            }
        }

        /// <summary>A field, or a property with a setter, by name on the type or its bases.</summary>
        private static Action<object> FindSetter(object target, string name, out Type memberType)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AllInstance);
                if (f != null && !f.IsInitOnly)
                {
                    memberType = f.FieldType;
                    return v => f.SetValue(target, v);
                }
                PropertyInfo pi = t.GetProperty(name, AllInstance);
                if (pi != null && pi.GetSetMethod(true) != null)
                {
                    memberType = pi.PropertyType;
                    return v => pi.SetValue(target, v);
                }
            }
            memberType = null;
            return null;
        }

        /// <summary>A path for a GameObject or component, a JSON array for arrays and lists, a name for an enum, else a plain value.</summary>
        private static object ConvertValue(JsonElement v, Type type, GameObject root)
        {
            if (type == typeof(GameObject)) return ResolvePath(root, v.GetString());
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = ResolvePath(root, v.GetString());
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (type.IsEnum) return Enum.Parse(type, v.GetString(), true);
            Type et = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;
            if (et != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement e in v.EnumerateArray()) list.Add(ConvertValue(e, et, root));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>An object by path from the prefab root ("" = the root); missing objects on the way are made (empty).</summary>
        private static GameObject ResolvePath(GameObject root, string path)
        {
            Transform t = root.m_Transform;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Find(part);
                if (next == null)
                {
                    GameObject made = new GameObject(part);
                    Attach(made, t);
                    next = made.m_Transform;
                }
                t = next;
            }
            return t.m_GameObject;
        }

        // ---- blank objects for unset references ----
        /// <summary>Public or [SerializeField] fields the game's (non-engine) classes of a component declare, bases included.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        /// <summary>Unset GameObject/component fields get a blank child named after the field (with the component);
        /// unset strings become "", unset arrays and lists empty, as the engine gives them.</summary>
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
                foreach (FieldInfo f in SerializedFields(owner.GetType()))
                {
                    if (f.GetValue(owner) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(owner, "");
                    else if (ft.IsArray) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (IsList(ft)) f.SetValue(owner, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !chain.Contains(ft))
                    {
                        // Unity leaves an unassigned GameObject or component reference null. Here
                        // such a field gets a child named after the field, reusing a child of that
                        // name if one exists, and the component is added to it. Each new
                        // component's own unset fields are then filled in turn. The chain of types
                        // already on the way stops a type from filling itself again.
                        Transform child = owner.transform.Find(f.Name);
                        GameObject go = child != null ? child.m_GameObject : null;
                        if (go == null)
                        {
                            go = new GameObject(f.Name);
                            Attach(go, owner.transform);
                        }
                        if (ft == typeof(GameObject))
                        {
                            f.SetValue(owner, go);
                            continue;
                        }
                        Component target = go.GetComponent(ft);
                        if (target == null)
                        {
                            target = go.AddComponent(ft);
                            foreach (Component added in go.m_Components)
                                if (!(added is Transform)) queue.Enqueue(new KeyValuePair<Component, HashSet<Type>>(added, chain));
                        }
                        f.SetValue(owner, target);
                    }
                }
            }
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject;
            // Only a GameObject that Resources.Load built from a prefab file can be cloned here,
            // and anything else throws ArgumentException. Unity's Instantiate copies any Object.
            if (src == null || src.m_PrefabSource == null) throw new ArgumentException("Instantiate takes a prefab loaded with Resources.Load.");
            GameObject clone;
            Engine.s_BuildDepth++;
            try
            {
                // The clone is rebuilt from the prefab's parsed JSON, so changes made to the
                // loaded prefab object after loading do not reach the clone. Unity instead copies
                // the original's current state.
                clone = Build(src.m_PrefabSource);
            }
            finally
            {
                Engine.s_BuildDepth--;
            }
            clone.name = src.name + "(Clone)";
            foreach (GameObject go in Engine.Subtree(clone, true)) go.m_Dormant = false;
            if (clone.activeInHierarchy) Engine.Activate(clone);
            return clone;
        }
    }
}
