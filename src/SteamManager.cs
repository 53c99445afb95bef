/*
 * Starts the Steamworks API once per process on non-mobile platforms, keeps its GameObject alive
 * across scene loads, pumps Steam callbacks every frame, and shuts the API down when the
 * registered object is destroyed. Awake runs the checks and initialization. OnEnable then installs
 * the warning hook and reads the app ID if initialization succeeded. Update calls RunCallbacks,
 * and OnDestroy shuts down only for the registered instance. Other code reads Initialized to know
 * whether Steam calls can be made; after a failed init the component stays alive but idle.
 */
using System;
using System.Text;
using UnityEngine;
using Steamworks;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    #region Callbacks
    /// <summary>
    /// Kept as a field so the overlay registration lives as long as this component.
    /// </summary>
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    #endregion

    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDestroy; OnDestroy compares against it so a
    /// duplicate object never shuts the API down.
    /// </summary>
    private static SteamManager s_instance;
    private static SteamManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// Static and set only after SteamAPI.Init succeeds, so it outlives this object and makes any
    /// later SteamManager Awake in the same process throw; after a failed init it stays false.
    /// </summary>
    private static bool s_EverInialized = false;

    /// <summary>
    /// Static so Initialized can be queried without a reference; it stays false on mobile, after a
    /// failed init, or when the game is being relaunched through Steam.
    /// </summary>
    private static bool m_bInitialized = false;
    public static bool Initialized
    {
        get
        {
            return m_bInitialized;
        }
    }

    /// <summary>
    /// The delegate is held in a field so it stays alive while Steam keeps the hook, and its null
    /// check installs the hook only once.
    /// </summary>
    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
    /// <summary>
    /// Forwards Steam's debug text to the Unity log as a warning; nSeverity is ignored.
    /// </summary>
    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }

    #region GameData
    private CGameID m_GameID;
    public CGameID GameID
    {
        get
        {
            return m_GameID;
        }
    }
    #endregion

    private void Awake()
    {
        // On mobile the object removes itself and returns before any Steam call, leaving
        // Initialized false.
        if (Application.isMobilePlatform)
        {
            Destroy(gameObject);
            return;
        }
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;

        if (s_EverInialized)
        {
            // This is almost always an error.
            // The most common case where this happens is when SteamManager gets destroyed because of Application.Quit(),
            // and then some Steamworks code in some other OnDestroy gets called afterwards, creating a new SteamManager.
            // You should never call Steamworks functions in OnDestroy, always prefer OnDisable if you need such a function.
            throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
        }

        // Kept across scene loads because the API must stay up for the whole session and is shut
        // down only in OnDestroy.
        DontDestroyOnLoad(gameObject);

        // Both checks only log; initialization continues even when they fail.
        if (!Packsize.Test())
        {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
        }

        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
        }

        try
        {
            // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
            // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

            // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
            // remove steam_appid.txt from the game depot.
            
			if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
			{
				// A true result means Steam will relaunch the game, so this copy quits without
				// setting Initialized.
				Application.Quit();
				return;
			}
        }
        catch (DllNotFoundException e)
        { 
            // We catch this exception here, as it will be the first occurrence of it.
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

			// Without the native library no Steam call can work, so the game quits before
			// attempting Init.
			Application.Quit(); 
			return;
        }

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        // Valve's documentation for this is located here:
        // https://partner.steamgames.com/doc/sdk/api#initialization_and_shutdown
        m_bInitialized = SteamAPI.Init();
        // On failure s_EverInialized stays false and Update, OnEnable and OnDestroy skip their
        // Steam calls.
        if (!m_bInitialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
            return;
        }

        // The overlay callback is registered only after a successful Init.
        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);

        Debug.Log("SteamManager :: Initialization completed!");

        s_EverInialized = true;
    }

    // This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
    private void OnEnable()
    {
        // Restores the static reference when it is empty on enable, such as after an assembly
        // reload resets static fields.
        if (s_instance == null)
        {
            s_instance = this;
        }

        if (!m_bInitialized)
        {
            return;
        }

        // The null check keeps the hook and overlay callback from being set up again on every
        // later enable.
        if (m_SteamAPIWarningMessageHook == null)
        {
            // Set up our callback to recieve warning messages from Steam.
            // You must launch with "-debug_steamapi" in the launch args to recieve warnings.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            if (m_GameOverlayActivated == null)
            {
                m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            }
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }

        // Get basic data about this app.
        m_GameID = new CGameID(SteamUtils.GetAppID());
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log("[" + GameOverlayActivated_t.k_iCallback + " - GameOverlayActivated] - " + pCallback.m_bActive);
        }

        // m_bActive is nonzero when the overlay opens and zero when it closes; every log here
        // depends on ApplicationManager.useDebugLog.
        if (pCallback.m_bActive != 0)
        {
            if(ApplicationManager.useDebugLog)
            {
                Debug.Log("Steam Overlay has been activated");
            }
        }
        else
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("Steam Overlay has been closed");
            }
        }
    }
    // OnApplicationQuit gets called too early to shutdown the SteamAPI.
    // Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
    // Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
    private void OnDestroy()
    {
        // Only the registered instance shuts the API down, so destroying a stray duplicate leaves
        // Steam running.
        if (s_instance != this)
        {
            return;
        }

        s_instance = null;

        if (!m_bInitialized)
        {
            return;
        }

        // Reached only when Init succeeded, so Shutdown is always paired with a successful Init.
        SteamAPI.Shutdown();
    }

    private void Update()
    {
        // Nothing is pumped before a successful Init; registered callbacks such as the overlay
        // handler fire only from this per-frame call.
        if (!m_bInitialized)
        {
            return;
        }

        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }
}
