// Stand-in for the Steam wrapper's SteamManager helper script: initializes the Steam stand-in in Awake and runs its callbacks every Update.
using Steamworks;
using UnityEngine;

/// <summary>
/// One persistent instance (a second one destroys itself). Initialized is true while that instance
/// lives and SteamAPI.Init succeeded; it reads false once the instance is destroyed, e.g. when the
/// world is reset.
/// </summary>
public class SteamManager : MonoBehaviour
{
    protected static SteamManager s_instance;

    protected bool m_bInitialized;

    public static bool Initialized => s_instance != null && s_instance.m_bInitialized;

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);

        m_bInitialized = SteamAPI.Init();
    }

    protected virtual void OnDestroy()
    {
        if (s_instance != this)
            return;
        s_instance = null;
        if (!m_bInitialized)
            return;
        SteamAPI.Shutdown();
    }

    protected virtual void Update()
    {
        if (!m_bInitialized)
            return;
        SteamAPI.RunCallbacks();
    }
}
