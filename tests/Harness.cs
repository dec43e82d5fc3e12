using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from a fresh install or from a given save.
/// </summary>
public static class Harness
{
    /// <summary>Errors and exceptions the engine logged since the last start.</summary>
    public static readonly List<string> Errors = new List<string>();

    /// <summary>A save past the tutorial: every guide state set.</summary>
    public const string PastTutorial = "\"guide\":{\"isFirstEnterGame\":false,\"firstStarGame\":true,\"buildUpgrade\":true,"
        + "\"characterUpgrade\":true,\"enterTreasure\":true,\"openTreasure\":true,\"nowOpenTreasure\":true,\"ranking\":true}";

    /// <summary>Signed in today, so no sign-in panel pops when the main interface gets focus.</summary>
    public static readonly string Signed = ",\"sign\":{\"lastDate\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\"}";

    /// <summary>The one save folder of this test run, emptied at each fresh start and removed when the run ends.</summary>
    static readonly string Folder = Directory.CreateTempSubdirectory("runner-test").FullName;

    static Harness()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Folder, true);
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            Logs.Add(condition);
            if (type == LogType.Error || type == LogType.Exception)
            {
                Errors.Add(condition);
            }
        };
    }

    /// <summary>
    /// Clears the engine and the game's plain singletons, then lays the player's save: the given
    /// sections of the player data (JSON members, e.g. PastTutorial), or a fresh install when null;
    /// keepSave leaves the save folder as the last run left it.
    /// </summary>
    public static void Reset(string playerSections = null, bool keepSave = false)
    {
        EngineHost.Reset();
        Errors.Clear();
        Logs.Clear();
        EngineHost.PersistentDataPath = Folder;
        if (!keepSave)
        {
            Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
        }
        if (playerSections != null)
        {
            string player = MiniJSON.Json.Serialize("{" + playerSections + "}");
            File.WriteAllText(Path.Combine(Folder, "prefs.json"), "{\"Player\":" + player + "}");
        }
        foreach (Type type in typeof(UIManager).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(SingletonBase<>))
                {
                    t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }
    }

    /// <summary>
    /// Starts the game (the example's scene root) and runs frames until loading has given way.
    /// </summary>
    public static UIManager Start(string playerSections = null, bool keepSave = false)
    {
        Reset(playerSections, keepSave);
        UIManager uiManager = SceneRoot.Build();
        for (int i = 0; i < 300 && !(uiManager.isLoadComplete && GameObject.Find("LoadingPage") == null); i++)
        {
            EngineHost.Step(Program.FrameTime);
        }
        Assert.True(uiManager.isLoadComplete);
        Wait(0.5f);
        return uiManager;
    }

    public static void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    /// <summary>One of the example's commands, as a player types it.</summary>
    public static string Run(string command)
    {
        return Host.Run(command);
    }

    public static PanelType Top
    {
        get { return UIManager.Instance.panelStack.Peek(); }
    }

    public static T Panel<T>(PanelType type) where T : PanelBase
    {
        return (T)UIManager.Instance.m_PanelDict[type];
    }

    public static PlayerData Player
    {
        get { return SingletonBase<PlayerData>.Instance; }
    }

    /// <summary>Every message the engine logged since the last start.</summary>
    public static readonly List<string> Logs = new List<string>();

    /// <summary>What the game asked of the phone's activity since the last start.</summary>
    public static List<string> ActivityCalls()
    {
        return Logs.Where(l => l.StartsWith("[Activity]")).ToList();
    }
}
