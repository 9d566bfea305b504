// Test helper: a fresh world per test, the first scene as the start builds it, scene contents on load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameWorld
{
    private static readonly Dictionary<int, Action> s_sceneBuilders = new Dictionary<int, Action>();

    /// <summary>
    /// Resets the engine, the static Instance fields of the game's classes and the Steam client,
    /// and points the saves at a fresh folder.
    /// </summary>
    public static void Reset()
    {
        EngineHost.Reset();
        EngineHost.ThrowOnException = true;
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Steamworks.SteamAPI.Shutdown();
        FreshSteamStatics();
        foreach (Type type in typeof(MainManager).Assembly.GetTypes())
        {
            FieldInfo instance = type.GetField("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (instance != null && !instance.IsLiteral && !instance.IsInitOnly && !type.ContainsGenericParameters)
            {
                instance.SetValue(null, null);
            }
        }
        s_sceneBuilders.Clear();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (s_sceneBuilders.TryGetValue(scene.buildIndex, out Action build))
            {
                build();
            }
        };
    }

    /// <summary>
    /// SteamManagerDwarves keeps the boards' state in statics, which would survive from the last
    /// world: a second boot in one process would find the boards "ready" and _leaderboardInitID at 4
    /// (its threshold coroutine then asks for board 4 and throws), and a CallResult still waiting on
    /// an old call would, as call handles start again at 1, cancel another call's result. This puts
    /// them back to the values a new process starts with; the reflection stands in for a process
    /// restart and drives nothing.
    /// </summary>
    private static void FreshSteamStatics()
    {
        SteamManagerDwarves.leaderboardEntryThresholds = new List<int> { 10, 10, 10, 10 };
        SetSteamStatic("_leaderboardInitID", 0);
        SetSteamStatic("s_initialized", new List<bool> { false, false, false, false });
        for (int i = 0; i < 4; i++)
        {
            SetSteamStatic("m_findResult" + i, new Steamworks.CallResult<Steamworks.LeaderboardFindResult_t>());
        }
        SetSteamStatic("m_uploadResult", new Steamworks.CallResult<Steamworks.LeaderboardScoreUploaded_t>());
        SetSteamStatic("m_downloadResult", new Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t>());
    }

    private static void SetSteamStatic(string name, object value)
    {
        typeof(SteamManagerDwarves).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>
    /// A fresh program booted to the title with every scene's builder registered, and a new Glory clan
    /// started from the slot's buttons: the map is loaded.
    /// </summary>
    public static void StartClan(int slot = 1)
    {
        TitleScenes.Boot();
        TitleScenes.StartClan(slot);
    }

    /// <summary>
    /// What a scene holds: built by the host each time that build index is loaded.
    /// </summary>
    public static void OnSceneLoaded(int buildIndex, Action build)
    {
        s_sceneBuilders[buildIndex] = build;
    }

    /// <summary>
    /// Builds a scene object inactive, lets the caller wire its fields, then wakes it.
    /// </summary>
    public static T Component<T>(string name, Action<T> wire = null, Transform parent = null) where T : Component
    {
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }
        gameObject.SetActive(false);
        T component = gameObject.AddComponent<T>();
        wire?.Invoke(component);
        gameObject.SetActive(true);
        return component;
    }
}
