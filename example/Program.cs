/*
 * Builds the scene root, steps the engine until loading is finished, then reads one command a line
 * from standard input and writes each command's output, or an error line, to standard output. Host
 * resolves targets written as "Type.member" by reflection. It uses the first component of that
 * type whose object is active, and it can reach only public instance members. Most commands step
 * one frame after acting. Drag and wait step their own frames, and screen prints the panel stack
 * and the active hierarchy under every canvas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene root, runs frames at a fixed 1/30 s and acts as the player's
/// hand and the phone, one command a line from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every engine step uses this fixed length of about 0.0333 s, so simulated time depends only
    /// on the number of steps, not on the wall clock.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static int Main()
    {
        UIManager uiManager = SceneRoot.Build();
        // 加载页让位（主界面出现）之后才读命令
        for (int i = 0; i < 300 && !(uiManager.isLoadComplete && GameObject.Find("LoadingPage") == null); i++)
        {
            // At most 300 frames (10 s at 30 fps) are stepped. The loop stops early once UIManager
            // reports loading complete and no object named LoadingPage exists; if loading never
            // finishes, commands are read anyway.
            EngineHost.Step(Program.FrameTime);
        }
        string line;
        // QuitRequested is tested before ReadLine, so once the game asks to quit no further line
        // is consumed.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without stepping any frame.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            try
            {
                Console.Write(Host.Run(line));
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps the game's exceptions, so the inner exception is
                // reported when present; an error never stops the loop.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        return 0;
    }
}

/// <summary>
/// 场景根：UIManager 与它的 8 个画布，以及 GameMaterialsController
/// </summary>
public static class SceneRoot
{
    public static UIManager Build()
    {
        GameObject root = new GameObject("UIManager");
        UIManager uiManager = root.AddComponent<UIManager>();
        // Canvas i is named after (CanvasType)i, so canvasList indexes line up with the enum
        // values 0 to 7.
        uiManager.canvasList = new Transform[8];
        for (int i = 0; i < uiManager.canvasList.Length; i++)
        {
            Transform canvas = new GameObject(((UIManager.CanvasType)i).ToString()).transform;
            canvas.SetParent(root.transform);
            uiManager.canvasList[i] = canvas;
        }
        new GameObject("GameMaterialsController").AddComponent<GameMaterialsController>();
        return uiManager;
    }
}

/// <summary>
/// 玩家与手机的操作：每条命令一行
/// </summary>
public static class Host
{
    public static string Run(string line)
    {
        // The split makes at most three parts, so the third keeps its spaces: "type
        // NickNameSettingPanel.nickName Tom Lee" gives the arg "Tom Lee".
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 2 ? parts[2] : null;
        switch (parts[0])
        {
            case "click":
                Click(parts[1], arg);
                break;
            case "type":
                // An InputField, or the Text that shows what was typed (NickNameSettingPanel.nickName)
                Component typed = Member<Component>(parts[1]);
                // Any member that is not an InputField is cast to Text, and a member of another
                // type throws, which is printed as an error. A missing arg types an empty string.
                if (typed is InputField input)
                {
                    input.text = arg ?? "";
                }
                else
                {
                    ((Text)typed).text = arg ?? "";
                }
                break;
            case "toggle":
                // Only the exact word "on" turns the toggle on; any other arg, or none, turns it
                // off.
                Member<Toggle>(parts[1]).isOn = arg == "on";
                break;
            case "key":
                // Enum.Parse without ignoreCase is case-sensitive, so the name must match a
                // KeyCode exactly, as in "key Escape".
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                break;
            case "drag":
                // dx comes from the second word and dy from the arg; Drag steps its own frames, so
                // no extra frame is added.
                Drag(Number(parts[1]), Number(arg));
                return "";
            case "send":
                // "send Target Method payload" splits into the method name and an optional
                // payload, which is null when absent.
                string[] message = arg.Split(new[] { ' ' }, 2);
                EngineHost.SendMessage(parts[1], message[0], message.Length > 1 ? message[1] : null);
                break;
            case "wait":
                Wait(Number(parts[1]));
                return "";
            case "screen":
                return Screen();
            default:
                throw new ArgumentException("unknown command " + parts[0]);
        }
        // One frame after the action lets its effects, such as a panel opening, show before the
        // next command reads the screen.
        Wait(Program.FrameTime);
        return "";
    }

    /// <summary>
    /// 按固定帧长运行指定秒数
    /// </summary>
    public static void Wait(float seconds)
    {
        // The 0.0001 margin absorbs float drift: "wait 0.1" stops when t is about 0.1 after three
        // steps, not four. A wait of zero or less steps nothing, and a quit request stops the wait
        // early.
        for (float t = 0; t < seconds - 0.0001f && !EngineHost.QuitRequested; t += Program.FrameTime)
        {
            EngineHost.Step(Program.FrameTime);
        }
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 按下、移动、松开，用几帧完成一次滑动
    /// </summary>
    static void Drag(float dx, float dy)
    {
        // The drag starts at the screen centre. The mouse is pressed for a frame, moved in thirds
        // (drag 90 0 goes to +30, +60 and +90 px), then released, which takes five frames in all.
        Vector3 start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        EngineHost.SetMousePosition(start);
        EngineHost.SetMouseButton(0, true);
        Wait(Program.FrameTime);
        for (int i = 1; i <= 3; i++)
        {
            EngineHost.SetMousePosition(start + new Vector3(dx, dy, 0) * (i / 3f));
            Wait(Program.FrameTime);
        }
        EngineHost.SetMouseButton(0, false);
        Wait(Program.FrameTime);
    }

    /// <summary>
    /// 按钮的公开方法，或 GameObject 字段上的点击（EventTriggerListener 收到按下与点击）
    /// </summary>
    static void Click(string target, string arg)
    {
        MonoBehaviour owner = Owner(target, out string name);
        MemberInfo member = Public(owner, name);
        // A public method is called directly. Each GameObject parameter receives the owner's own
        // object, and every other parameter receives the same text arg, converted to its type.
        if (member is MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select(p => p.ParameterType == typeof(GameObject) ? owner.gameObject
                : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(owner, values);
            return;
        }
        // Otherwise the member's value must be a GameObject or a Component. Pointer-down handlers
        // on that object run before click handlers, in the order of a real press, with an event
        // that has no EventSystem.
        GameObject button = Value(owner, member) as GameObject ?? (Value(owner, member) as Component).gameObject;
        PointerEventData eventData = new PointerEventData(null);
        foreach (IPointerDownHandler handler in button.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(eventData);
        }
        foreach (IPointerClickHandler handler in button.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(eventData);
        }
    }

    static T Member<T>(string target) where T : Component
    {
        MonoBehaviour owner = Owner(target, out string name);
        return (T)Value(owner, Public(owner, name));
    }

    /// <summary>
    /// 只能碰到公开成员，按钮与手机也是这样
    /// </summary>
    static MemberInfo Public(MonoBehaviour owner, string name)
    {
        // Only public instance members match, so statics such as Instance cannot be targets; for
        // overloaded names the first match is used.
        return owner.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault()
            ?? throw new ArgumentException(owner.GetType().Name + " has no public member " + name);
    }

    static object Value(object owner, MemberInfo member)
    {
        // Any member that is not a field is read as a property.
        return member is FieldInfo field ? field.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
    }

    /// <summary>
    /// "Component.member"：场景中活动的该类组件
    /// </summary>
    static MonoBehaviour Owner(string target, out string member)
    {
        // The string is split at the last dot, so "A.B.c" names the type "A.B" and the member "c".
        // The type is looked up by full name in UIManager's assembly.
        int dot = target.LastIndexOf('.');
        member = target.Substring(dot + 1);
        string typeName = target.Substring(0, dot);
        Type type = typeof(UIManager).Assembly.GetType(typeName) ?? throw new ArgumentException("no component " + typeName);
        // Of all components of the type, the first whose object is active in the hierarchy is
        // used; if none is, the command fails with "is not active".
        MonoBehaviour owner = UnityEngine.Object.FindObjectsOfType(type).OfType<MonoBehaviour>().FirstOrDefault(m => m.gameObject.activeInHierarchy);
        return owner ?? throw new ArgumentException(typeName + " is not active");
    }

    /// <summary>
    /// 界面栈（栈顶在前），然后画布下每个活动的物体，一行一个路径，有 Text 的带上文字
    /// </summary>
    static string Screen()
    {
        List<string> lines = new List<string>();
        // The first line lists the panel stack, top first, with entries separated by spaces.
        lines.Add("panels: " + string.Join(" ", UIManager.Instance.panelStack));
        foreach (Transform canvas in UIManager.Instance.canvasList)
        {
            List(canvas, canvas.name, lines);
        }
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    static void List(Transform parent, string path, List<string> lines)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // An inactive child is skipped together with its whole subtree. Lines read like
            // "Canvas/Panel/Title: text" when the object has a Text.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string childPath = path + "/" + child.name;
            Text text = child.GetComponent<Text>();
            lines.Add(text != null ? childPath + ": " + text.text : childPath);
            List(child, childPath, lines);
        }
    }
}
