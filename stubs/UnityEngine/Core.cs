// Part of the stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour, life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every engine object: a name, and "== null" once destroyed.</summary>
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        public override bool Equals(object other) { return other is Object && this == (Object)other || other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        /// <summary>A new copy of a prefab loaded by Resources.Load, in the scene.</summary>
        public static Object Instantiate(Object original) { return Prefabs.Instantiate(original); }

        /// <summary>Destroyed at the end of the current frame (at once when called outside a frame).</summary>
        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            // Outside EngineHost.Step the object is destroyed on the spot, unlike Unity, where
            // Destroy always waits until after the current Update loop.
            if (Engine.s_InStep) Engine.s_PendingDestroy.Add(obj);
            else Engine.DestroyNow(obj);
        }

        /// <summary>The components of the type on active objects of the scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.s_GameObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    /// <summary>An object of the scene: a name, a Transform, components, active state.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>Part of a prefab asset or of a tree still being built: not in the scene, never wakes.</summary>
        internal bool m_Dormant;
        /// <summary>On a prefab asset's root: where it was read from, so Instantiate builds it anew.</summary>
        internal Prefabs.PrefabSource m_PrefabSource;

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Dormant = Engine.s_BuildDepth > 0;
            // Each new object gets a RectTransform as its Transform here, unlike Unity, where new
            // GameObject(name) gets a plain Transform.
            m_Transform = new RectTransform { m_GameObject = this };
            m_Components.Add(m_Transform);
            Engine.s_GameObjects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    GameObject g = t.m_GameObject;
                    if (g.m_Destroyed || !g.m_ActiveSelf || g.m_Dormant) return false;
                }
                return true;
            }
        }

        /// <summary>Active as far as its own tree says, ignoring whether the tree is in the scene (for prefab assets).</summary>
        internal bool ActiveIgnoringDormant()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (!t.m_GameObject.m_ActiveSelf) return false;
            return true;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (!before && after) Engine.Activate(this);
            else if (before && !after) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the component (and those its RequireComponent attributes name); a script wakes at once on an active object.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Engine.s_Behaviours.Add(mb);
                if (activeInHierarchy) Engine.WakeBehaviour(mb);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>The object's and its descendants' components, parents first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (!includeInactive && !ActiveIgnoringDormant()) return list.ToArray();
            foreach (GameObject go in Engine.Subtree(this, includeInactive))
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

        /// <summary>The first active object of the scene with this name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>The first such component on this object or the nearest of its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                // Objects on the way up are searched whether active or not here, unlike Unity,
                // where GetComponentInParent without includeInactive skips inactive objects.
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    /// <summary>Position, rotation, scale and place in the tree. World position = parent's world position + local position.</summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        /// <summary>The Euler angles last set, returned as set while the rotation is not changed another way.</summary>
        internal Vector3? m_EulerHint;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here. For example, a parent at (10,0,0)
            // turned 90° about y with scale 2 puts local (1,0,0) at (11,0,0), where Unity would
            // rotate and scale the offset to (10,0,-2).
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; m_EulerHint = null; }
        }

        public Vector3 localEulerAngles
        {
            get
            {
                if (m_EulerHint.HasValue) return m_EulerHint.Value;
                Vector3 e = m_LocalRotation.eulerAngles;
                return new Vector3(Tidy(e.x), Tidy(e.y), Tidy(e.z));
            }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                m_EulerHint = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
            }
        }

        private static float Tidy(float angle)
        {
            // Angles are rounded to three decimals here, so 89.99999 reads as 90 and 359.9999 as
            // 0, unlike Unity, which returns the unrounded value.
            float r = (float)Math.Round(angle, 3);
            return r >= 360f ? r - 360f : r;
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        /// <summary>Turns about the object's own axes by the Euler angles.</summary>
        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
            m_EulerHint = null;
        }

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }

        /// <summary>Moves under the new parent keeping the world position, rotation and scale.</summary>
        public void SetParent(Transform p)
        {
            if ((object)p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this)
                {
                    Debug.LogError("SetParent: '" + name + "' cannot become a child of its own child '" + p.name + "'.");
                    return;
                }
            GameObject go = m_GameObject;
            bool before = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            Vector3? hint = m_EulerHint;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            position = worldPos;
            rotation = worldRot;
            if (p == null) m_EulerHint = hint;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(ps.x != 0 ? worldScale.x / ps.x : worldScale.x,
                ps.y != 0 ? worldScale.y / ps.y : worldScale.y, ps.z != 0 ? worldScale.z / ps.z : worldScale.z);
            bool after = go.activeInHierarchy;
            if (!before && after) Engine.Activate(go);
            else if (before && !after) Engine.Deactivate(go);
        }

        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>Child by name, or by path "a/b" (inactive children are found too).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (!c.m_Destroyed && c.m_GameObject.m_Name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// A root object always reports 0 here, unlike Unity, which gives its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Root objects are left unmoved here, unlike Unity, which reorders them among the
            // scene's root objects.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    /// <summary>A Transform with the UI size (kept, not laid out).</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Engine.EnabledChanged(mb);
            }
        }
    }

    /// <summary>A script: its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy are found by name and called by the frame loop.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        /// <summary>Starts the script's IEnumerator method of this name (StopCoroutine with the name stops it).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, Engine.Arguments(m, null)), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.s_Coroutines.ToArray())
                if (c.m_Owner == this && c.m_MethodName == methodName) c.m_Done = true;
        }

        /// <summary>Calls the script's method of this name after the delay (in game time, at the earliest next frame).</summary>
        public void Invoke(string methodName, float time)
        {
            if (Engine.FindMethod(GetType(), methodName, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.s_Invokes.Add(new Engine.InvokeEntry { Owner = this, Method = methodName, Time = Engine.s_Time + Math.Max(0f, time), Frame = Engine.s_FrameCount + 1 });
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal IEnumerator m_Routine;
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_ResumeFrame;
        internal bool m_Done;
    }

    /// <summary>Waits the given seconds of game time; one instance may be yielded many times.</summary>
    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped here, unlike Unity, whose HeaderAttribute keeps it in its header
    /// field for the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The height is dropped here, unlike Unity, whose SpaceAttribute keeps it in its height field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>AddComponent adds the named component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    /// <summary>Game time, advanced by EngineHost.Step.</summary>
    public static class Time
    {
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Log to the console (errors and warnings to standard error) and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
            string trace = message is Exception e ? e.StackTrace ?? "" : "";
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, trace, type);
        }
    }

    /// <summary>The scene, the frame loop and the life cycle (internal; the host drives it through EngineHost).</summary>
    internal static class Engine
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public int Frame;
            public bool Done;
        }

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();

        internal static bool s_InStep;
        internal static int s_BuildDepth;
        internal static int s_FrameCount;
        internal static double s_Time;
        internal static float s_DeltaTime;

        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_MethodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>A method by name on the type or its bases (private ones too): with one parameter if wanted and present, else with none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            (Type, string, bool) key = (type, name, withArgument);
            lock (s_MethodCache)
            {
                MethodInfo found;
                if (s_MethodCache.TryGetValue(key, out found)) return found;
                MethodInfo none = null, one = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AllInstance))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n == 0 && none == null) none = m;
                        else if (n == 1 && one == null) one = m;
                    }
                    if (none != null || one != null) break;
                }
                found = withArgument ? (one ?? none) : (none ?? (one != null && one.GetParameters()[0].IsOptional ? one : null));
                s_MethodCache[key] = found;
                return found;
            }
        }

        /// <summary>Arguments for a method of zero or one parameter; a string is converted to the parameter's type.</summary>
        internal static object[] Arguments(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type pt = ps[0].ParameterType;
            if (value == null) return new[] { ps[0].IsOptional ? ps[0].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            if (pt.IsInstanceOfType(value)) return new[] { value };
            if (pt.IsEnum) return new[] { value is string s ? Enum.Parse(pt, s, true) : Enum.ToObject(pt, value) };
            return new[] { Convert.ChangeType(value, pt, CultureInfo.InvariantCulture) };
        }

        /// <summary>Calls a script method; an exception is logged, as the engine does, and does not stop the frame.</summary>
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m != null) Call(mb, m, null);
        }

        // ---- life cycle ----
        internal static void WakeBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        /// <summary>The object became active in the hierarchy: Awake and OnEnable down its active subtree.</summary>
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Subtree(root, false))
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) WakeBehaviour(mb);
                }
        }

        /// <summary>The object stopped being active in the hierarchy: OnDisable and coroutines stopped down its subtree.</summary>
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Subtree(root, false))
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    Disable(mb);
                    StopCoroutines(mb);
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (mb.m_Enabled)
            {
                if (mb.m_GameObject.activeInHierarchy) WakeBehaviour(mb);
            }
            else Disable(mb);
        }

        /// <summary>The object and its descendants, parents first; with includeInactive false, inactive child branches are skipped.</summary>
        internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.m_Transform, includeInactive, list);
            return list;
        }

        private static void AddSubtree(Transform t, bool includeInactive, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray())
                if (!c.m_Destroyed && (includeInactive || c.m_GameObject.m_ActiveSelf)) AddSubtree(c, includeInactive, list);
        }

        // ---- messages ----
        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), methodName, hasValue);
                if (m == null) continue;
                any = true;
                Call(mb, m, Arguments(m, value));
            }
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == owner) c.m_Done = true;
        }

        /// <summary>Runs the coroutine until it yields (null, WaitForSeconds or WWW) or ends.</summary>
        private static void Advance(Coroutine co)
        {
            bool moved;
            try
            {
                moved = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                moved = false;
            }
            if (!moved)
            {
                co.m_Done = true;
                return;
            }
            object y = co.m_Routine.Current;
            co.m_Wait = y;
            co.m_ResumeFrame = s_FrameCount + 1;
            if (y is WaitForSeconds w) co.m_WaitUntil = s_Time + w.m_Seconds;
        }

        private static bool Ready(Coroutine co)
        {
            if (s_FrameCount < co.m_ResumeFrame) return false;
            if (co.m_Wait is WaitForSeconds) return s_Time + 1e-5 >= co.m_WaitUntil;
            if (co.m_Wait is WWW www) return www.isDone;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) co.m_Done = true;
                else if (Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Owner.m_Destroyed) { e.Done = true; continue; }
                if (s_FrameCount < e.Frame || s_Time + 1e-5 < e.Time) continue;
                e.Done = true;
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, false);
                if (m != null) Call(e.Owner, m, Arguments(m, null));
            }
            s_Invokes.RemoveAll(e => e.Done);
        }

        // ---- destroy ----
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            MonoBehaviour mb = obj as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                StopCoroutines(mb);
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
            }
            obj.m_Destroyed = true;
            Component c = obj as Component;
            if (c != null) c.m_GameObject.m_Components.Remove(c);
        }

        private static void DestroyGameObject(GameObject root)
        {
            if (root.activeInHierarchy) Deactivate(root);
            List<GameObject> all = Subtree(root, true);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        StopCoroutines(mb);
                        CallMessage(mb, "OnDestroy");
                    }
                }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            Transform t = root.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
        }

        private static void RunDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // ---- the frame ----
        internal static void Step(float deltaTime)
        {
            s_InStep = true;
            try
            {
                s_FrameCount++;
                s_DeltaTime = deltaTime;
                s_Time += deltaTime;
                RunStarts();
                RunMessage("Update");
                RunInvokes();
                RunCoroutines();
                RunMessage("LateUpdate");
                RunDestroys();
            }
            finally
            {
                s_InStep = false;
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_OnEnableCalled) continue;
                    mb.m_Started = true;
                    any = true;
                    CallMessage(mb, "Start");
                }
                if (!any) return;
            }
        }

        private static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.m_OnEnableCalled) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, false);
                if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
            }
        }

        internal static void Reset()
        {
            // Again while any is left: an OnDisable that looks up a destroyed singleton makes a new object.
            for (int pass = 0; pass < 5 && s_GameObjects.Exists(g => !g.m_Destroyed); pass++)
            {
                foreach (GameObject go in s_GameObjects.ToArray())
                {
                    if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
                    try { DestroyNow(go); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_InStep = false;
            s_BuildDepth = 0;
            s_FrameCount = 0;
            s_Time = 0;
            s_DeltaTime = 0;
        }
    }
}
