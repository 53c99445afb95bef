using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using RentaBex.WelviNor.Plugin.Domain.GameState;

using RentaBex.WelviNor.Plugin.Domain;
using allalor.screenmanager;


public class ApplicationManager : MonoSingleton<ApplicationManager>
{

    #region Singleton-Like Service Methods

    /// <summary>
    /// Event launched when we have intialised all parameter to
    /// load the first screen.
    /// </summary>
    public event Action ApplicationReady;

    /// <summary>
    /// Event launched when the application enter in PAUSE
    /// </summary>
    public event Action ApplicationPaused;

    /// <summary>
    /// Event launched when the application leave the PAUSE.
    /// </summary>
    public event Action ApplicationResumed;

    /// <summary>
    /// Tells when the manager is ready to work with.
    /// </summary>
    public bool IsReady { get; private set; }

    /// <summary>
    /// True from the start until the first menu is shown; screens skip boot-only work after it.
    /// </summary>
    public bool IsAppBoot { get; private set; }

    /// <summary>
    /// True once the managers (the localization module among them) are loaded.
    /// </summary>
    public bool IsLocalizationReady { get; private set; }

    #endregion

    #region Enumerators & Static Variables

    /// <summary>
    /// Whether the game writes its debug logs; taken from the configuration at start.
    /// </summary>
    public static bool useDebugLog = false;

    /// <summary>
    /// Version of the application.
    /// </summary>
    public string AppVersion
    {
        get
        {
            return "1";
        }
    }

    #endregion

    #region Editor Fields

    /// <summary>
    /// The project-wide settings asset.
    /// </summary>
    public ApplicationConfiguration Configuration;

    /// <summary>
    /// REFERENCES.
    /// </summary>
    public GameObject InitialScreenToDestroy;

    /// <summary>
    /// FIELDS.
    /// </summary>
    public int TargetFps
    {
        get
        {
            return 30;
        }
    }
    public string FirstSceneToLoad = "FirstSceneToLoad";

    #endregion

    #region Local Variables

    /// <summary>
    /// Contains the list of all managers that need to
    /// be instantiated when the application starts.
    /// </summary>
    [HideInInspector]
    public GameObject ManagerContainers;
    [HideInInspector]
    public GameObject SingletonContainer;

    public List<GameObject> Managers;
    public List<GameObject> DevelopmentManagers;
    #endregion

    #region Base Functions

    protected void OnDestroy()
    {
        ApplicationReady = null;
        ApplicationPaused = null;
        ApplicationResumed = null;
        StopAllCoroutines();
        base.OnDestroy();
    }

    protected override void Init()
    {
        IsAppBoot = true;
        useDebugLog = Configuration != null && Configuration.UseDebugLog;
        StartCoroutine(InitializeGameCoroutine());
    }

    #endregion

    #region Initialisation

    /// <Summary>
    /// Coroutine fot the initialization process.
    /// </Summary>
    private IEnumerator InitializeGameCoroutine()
    {
        DontDestroyOnLoad(gameObject);
        CreateGameObjectStructure();
        InitializeLogs();
        InitializeSnowstorm();
        Initialize3RdParty();

        yield return LoadManagersCoroutine();
        IsLocalizationReady = true;

        yield return CompleteCreation();

        // The menu, as GameManager.QuitGameCoroutine returns to it; the boot ends once the menu has started.
        yield return StartCoroutine(MonoSingleton<GameSceneManager>.Instance.ChangeSceneWithoutTransitionAsync(EScene.MenuScene));
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FriendListScreen);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen);
        yield return WaitFrame(2);
        IsAppBoot = false;
    }

    private IEnumerator CompleteCreation()
    {
        IsReady = true;
        if (ApplicationReady != null)
        {
            ApplicationReady();
        }
              
        yield return null;

        Destroy(InitialScreenToDestroy);
    }

    #endregion

    #region GameObject loading

    /// <summary>
    /// Create the game object structure
    /// </summary>
    private void CreateGameObjectStructure()
    {
        ManagerContainers = new GameObject("Managers");
        ManagerContainers.transform.SetParent(this.transform);
        SingletonContainer = new GameObject("Singletons");
        SingletonContainer.transform.SetParent(this.transform);
    }

    private static void InitializeLogs()
    {
        EnableTestingDetailedLogs();
        DisplayDebuggingConsole();
    }

    [System.Diagnostics.Conditional("QA")]
    private static void EnableTestingDetailedLogs()
    {
    }

    [System.Diagnostics.Conditional("CONSOLE")]
    private static void DisplayDebuggingConsole()
    {
    }

    private void Initialize3RdParty()
    {
    }


    public static void InitializeSnowstorm()
    {
    }
    private void InitializeApplication()
    {
    }

    IEnumerator LoadManagersCoroutine()
    {
        foreach (GameObject managerObj in Managers)
        {
            if (managerObj != null)
            {
                Instantiate(managerObj);
            }
            yield return new WaitForEndOfFrame();
        }
        // A development build (the engine's debug build) also loads the development tools (the cheat console).
        if (Debug.isDebugBuild)
        {
            foreach (GameObject managerObj in DevelopmentManagers)
            {
                Instantiate(managerObj);
                yield return new WaitForEndOfFrame();
            }
        }
    }


    #endregion

    #region Execute function after one frame

    /// <summary>
    /// Wait for one frame before calling aMethod.
    /// </summary>
    /// <param name="aMethod">The method to call.</param>
    public void DelayCall(Action aMethod)
    {
        StartCoroutine(DelayCallByOneFrameCoroutine(aMethod));
    }

    /// <summary>
    /// Wait for a given amount of seconds before calling the specified function.
    /// </summary>
    /// <param name="aMethod">The method to call.</param>
    /// <param name="aDelayInSeconds">The amount of seconds.</param>
    public void DelayCall(Action aMethod, float aDelayInSeconds)
    {
        if (aDelayInSeconds <= 0)
        {
            aMethod();
        }
        else
        {
            StartCoroutine(DelayCallCoroutine(aMethod, aDelayInSeconds));
        }
    }

    /// <summary>
    /// Wait for a given number of frames before calling aMethod.
    /// </summary>
    public void DelayCallFrame(Action aMethod, int aFrameCount)
    {
        StartCoroutine(DelayCallFrameCoroutine(aMethod, aFrameCount));
    }

    /// <summary>
    /// Yieldable wait of a given number of frames.
    /// </summary>
    public IEnumerator WaitFrame(int aFrameCount)
    {
        for (int i = 0; i < aFrameCount; i++)
        {
            yield return null;
        }
    }

    private IEnumerator DelayCallFrameCoroutine(Action aMethod, int aFrameCount)
    {
        yield return WaitFrame(aFrameCount);
        aMethod();
    }

    private static IEnumerator DelayCallByOneFrameCoroutine(Action aMethod)
    {
        yield return null;
        aMethod();
    }

    private static IEnumerator DelayCallCoroutine(Action aMethod, float aDelayInSeconds)
    {
        yield return new WaitForSeconds(aDelayInSeconds);
        aMethod();
    }

    #endregion


    #region Unity Pause & Exit

    /// <summary>
    /// Event called on application pause.
    /// </summary>
    /// <param name="aIsPaused">Is the application currently paused.</param>
    protected void OnApplicationPause(bool aIsPaused)
    {
        if (aIsPaused)
        {
            if (ApplicationPaused != null)
            {
                ApplicationPaused();
            }
        }
        else if (ApplicationResumed != null)
        {
            ApplicationResumed();
        }
    }

    protected void OnApplicationQuit()
    {
    }

    #endregion

    #region EDITOR PURPOSE

    /// <summary>
    /// Logs out the compiler variables regarding application mode(cheat on, production, staging ...)
    /// </summary>
    static void OutputCompilerVariables()
    {
        string variables = string.Empty;

#if CHEATON
        variables += "CHEATON ";
#endif
#if DEVELOPMENT
        variables += "DEVELOPMENT ";
#endif
#if STAGING
        variables += "STAGING ";
#endif
#if PRODUCTION
        variables += "PRODUCTION ";
#endif
#if SERVER
        variables += "SERVER ";
#endif
        Debug.Log("Compiler Variables: " + variables);
    }

    #endregion
}
