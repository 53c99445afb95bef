/*
 * Holds the project-wide settings asset: logging and debug switches, version numbers, and one
 * nested serializable block per feature area, edited in the inspector. LoadVersion and
 * GetBuildInfo fill runtime values from text assets in a Resources folder. GetBuildInfo must run
 * before any VersionX method, because those methods format their strings from m_BuildInfos. The
 * nested blocks are plain data, and the few lookups they need live in their own methods.
 */
using System;
using UnityEngine;

using RentaBex.Common.Plugin.Utils;

public class ApplicationConfiguration : ScriptableObject
{
	[Tooltip("see the Northwind log on the editor or txt file")]
	public bool UseDebugLogVelsavikManager = false;
	public bool UseDebugLogGameState = false;
	public bool UseDebugLogDeep = false;
	public bool UseDebugLogAI = false;
	public bool UseDebugLogRegion = false;
	public bool UseDebugLogStateMachine = false;
	public bool HideStatsConsoleInDebug = false;
	public AsmoLogger.Severity NordadexLogger;
	[Tooltip("see the construction of game when loading the game")]
	public bool DisplayBoardConstruction = false;
	public bool DoBenchmarkOnIos = false;

	[Header("General")]
	[Tooltip("Defines of the name of the File that stores the Version of the Game.")]
	public string VersionFileName;
	[Tooltip("Defines whether the Offline Mode is active for the next play session.")]
	public bool IsUsingOfflineMode = false;
	[Tooltip("Defines of the name of the File that stores the Version of the Game.")]
	public string m_BuildInfoPathFile;

	/// <summary>
	/// Filled by GetBuildInfo at runtime, either from the JSON resource or from DefaultValues.
	/// VersionIOS, VersionAndroid and VersionWindows read it.
	/// </summary>
	public BuildInfo m_BuildInfos;

	[Header("Online Version")]
    [Tooltip("Security Online Version Number To synchronyze all application")]
	public int OnlineApplicationVersion = 0;

	[Header("Event Version")]
	[Tooltip("Security Event Version Number To manage all new event")]
	public int EventVersion = 0;

	/// <summary>
	/// Stays null until LoadVersion has run.
	/// </summary>
	public string AppVersion { get; private set; }

	public void LoadVersion()
	{
		// The asset named by VersionFileName must exist. Its text must contain a newline, because
		// only the part before the first "\n" is kept.
		TextAsset versionTxtAsset = Resources.Load<TextAsset>(VersionFileName);
		string Version = versionTxtAsset.text.Substring(0, versionTxtAsset.text.IndexOf("\n", StringComparison.Ordinal));
		// A first line of "Version = 1.4.2" gives AppVersion "1.4.2". A line without that label is
		// kept whole.
		AppVersion = Version.Replace("Version = ", string.Empty);
	}

	public void GetBuildInfo()
	{
		string path = m_BuildInfoPathFile;

		TextAsset jsonTextFile = (TextAsset)Resources.Load(path);
		string JsonToClass;
		// A missing resource and an empty file both fall through to DefaultValues, so either case
		// still yields a BuildInfo object.
		if (jsonTextFile != null && !string.IsNullOrEmpty(jsonTextFile.text))
		{
			JsonToClass = jsonTextFile.text;
			m_BuildInfos = JsonSerializer.Deserialize<BuildInfo>(JsonToClass);
		}
		else
		{
			m_BuildInfos = new BuildInfo();
			m_BuildInfos.DefaultValues();
		}
	}

	public string VersionIOS()
	{
		// With Version "2.1", SvnRevision 830 and IOSBuild 12, this returns "version : 2.1 r830
		// (12)".
		return VersionCode() + " (" + m_BuildInfos.IOSBuild + ")";
	}

	public string VersionAndroid()
	{
		return VersionCode()  + " (" + m_BuildInfos.AndroidVersionCode + ")";
	}

	public string VersionWindows()
	{
		return VersionCode();
	}

	string VersionCode()
	{
		return "version : " + m_BuildInfos.Version + " r" + m_BuildInfos.SvnRevision + "";
	}

	public string GetBuildVersion()
	{
		// Always returns the Android-formatted string, whatever platform is running.
		return VersionAndroid();
	}

	[Header("Leaderboard")]
    public LeaderboardConfiguration Leaderboard;

	[Header("URL Configuration")]
	public URLConfiguration URLConfig;

	[Header("Account")]
	public AccountConfiguration AccountConfig;

    [Header("RankScore")]
    public GameOptionRankConfiguration GameOptionRankConfig;

    [Header("Karma")]
    public GameOptionKarmaConfiguration GameOptionKarmaConfig;

	[Header("Expansion")]
	public GameExpansionConfiguration GameExpansionConfig;

	[Header("Store")]
	public StoreConfiguration StoreConfig;

	[Header("CustomOrder")]
	public DebugCustomOrderTile CustomOrderTiles;

	[Header("InGame View")]
	public InGameViewConfiguration InGameViewConfig;

	[Header("Resolution")]
	public ResolutionConfiguration ResolutionConfig;

  	[Header("Rate My App")]
	public RateMyAppConfiguration RateMyAppConfig;

  	[Header("Meeple Animation")]
	public MeepleAnimationConfiguration MeepleAnimationConfig;

	#region old variable
	// ******** Debug ********
	[Tooltip("see the log on the editor or txt file")]
	[Header("********** Debug **********")]
	public bool UseDebugLog = true;
	public bool IsUsingCheatConsole = true;
	[Tooltip("display previus move at the player, camera wait")]
	public float WaitBeforeNextTurn_LocalGame = 1.0f;
	public float WaitBeforeNextTurn_OnlineGame = 1.0f;
	[Tooltip("frequency refresh resume game list")]
	public float FrequencyWhatsNewPussycat = 15.0f;

	// ******** Benchmark ********
	[Header("Benchmark")]
	public bool DoBenchmarkOnWin = true;
	public bool DoBenchmarkOnAndroid = true;

	/// <summary>
	/// Sets the easy AI level.
	/// </summary>
	[Tooltip("Sets the easy AI level")]
	public float EasyAiLevel = 75;

	/// <summary>
	/// Defines the Target FPS of the Applicaiton.
	/// </summary>
	[Tooltip("Defines the target FPS of the Application.")]
	[Range(12, 120)]
	public int TargetFps = 60;

	/// <summary>
	/// Separate frame-rate target for mobile, held in the inspector to 12-120 like TargetFps.
	/// </summary>
	[Tooltip("Defines the target FPS for the mobile of the Application.")]
	[Range(12, 120)]
	public int MobileTargetFps = 30;

	/// <summary>
	/// Defines whether the Sleep Mode is active while the Application is running or not.
	/// </summary>
	[Tooltip("Defines whether the Sleep Mode is active while the Application is running or not.")]
	public bool IsUsingSleepMode = true;

	[Tooltip("Active FTUE popup on boot")]
	public bool UseFTUEPopup = true;

	/// <summary>
	/// The inspector keeps this value between 0.01 and 0.99. The default is 0.05.
	/// </summary>
	[Tooltip("Percent of low clock")]
	[Range(0.01f, 0.99f)]
	public float m_PercentLowClock = 0.05f;
	#endregion
}
