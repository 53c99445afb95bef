/*
 * Keeps the game's persistent local data (settings, login, profile, achievements, store purchases
 * and game preferences), each as an in-memory data object backed by its own StorageFile. It also
 * forwards save-game slot operations to a SaveGameDataManager and cloud posts to a SaveGameCloud.
 * Init creates the data objects, builds the storage files with per-type load, save and reset
 * callbacks, applies the encryption flag and passkey, then loads each file or resets it when
 * absent. Public Save and Add methods change fields on the held objects and then write the
 * matching file, and profile counters also post their new totals to the cloud. Once all managers
 * are ready, the stored credentials go to NordadexManager, and cloud data is fetched after the
 * REST connection event arrives and the user is connected.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Allalor.Igloo.SaveGame;
using Allalor.Igloo.SaveGame.Security;
using System.IO;
using System.Collections;
using RentaBex.Common.Plugin.Network;
using Boardgame.Achievement;

public class IglooSaveGameManager : MonoSingleton<IglooSaveGameManager> 
{
	/// <summary>
	/// These public fields are copied onto every storage file once in Init, so changing them after
	/// Init does not reach the files already built.
	/// </summary>
	public bool m_IsEncrypted;
	public string m_Passkey;
	
	/// <summary>
	/// Every storage file and the save-game data manager are given this same sub path, so all six
	/// data files are created under it.
	/// </summary>
	const string	SUB_PATH					= "Default";
    const string	SAVE_LOGIN_FILENAME			= "carcassonneLogin.data";
	const string	SAVE_PROFILE_FILENAME		= "carcassonneProfile.data";
	const string	SAVE_SETTINGS_FILENAME		= "carcassonneSettings.data";
    const string	SAVE_ACHIEVEMENT_FILENAME	= "carcassonneAchievements.data";
    const string	SAVE_IAPSTORE_FILENAME		= "carcassonneStore.data";
    const string 	SAVE_GAME_PREFS_FILENAME	= "carcassonneGamePrefs.data";
	
	SaveGameDataManager m_SaveGameDataManager;
	
	// File save
	StorageFile m_LoginStorageFile;
    StorageFile m_SettingsStorageFile;
    StorageFile m_ProfileStorageFile;
    StorageFile m_AchievementsStorageFile;
    StorageFile m_IAPStoreStorageFile;
    StorageFile m_GamePrefsStorageFile;

    // Data
    SettingsData		m_SettingData ;
    /// <summary>
    /// There is one in-memory object per storage file. The file callbacks read into, write from and
    /// reset these fields, and the public Data properties hand them out directly, so callers can
    /// edit them in place and then call a Save method.
    /// </summary>
    LoginData           m_LoginData;
    ProfileData         m_ProfileData;
    AchievementsData    m_AchievementsData;
    IAPStoreData        m_IAPStoreData;
    GamePrefsData       m_GamePrefsData;

	// Cloud save
	SaveGameCloud		m_SaveGameCloud;
 
	// Use this for initialization
	override protected void Init()
	{
		m_SaveGameCloud = new SaveGameCloud();

		// Initialisation of core save engine and save files
		m_SaveGameDataManager = new SaveGameDataManager();
		m_SaveGameDataManager.Init(SUB_PATH);
		
		// Initialize data
		m_SettingData	  	= new SettingsData();
        // The data objects must exist before MakeStorageFile runs, because it reads CurVersion
        // from each one; reversing the order would dereference null fields.
        m_LoginData         = new LoginData();
        m_ProfileData       = new ProfileData();
        m_AchievementsData  = new AchievementsData();
        m_IAPStoreData      = new IAPStoreData();
        m_GamePrefsData     = new GamePrefsData();

		// Build our save files
		MakeStorageFile();
		
		// Mark save files to be encrypted
		m_SettingsStorageFile.Encrypted = m_IsEncrypted;
		// The encryption flag and passkey are assigned to every file before the load phase below,
		// so the Load and Reset calls already see the final values.
		m_SettingsStorageFile.Passkey	= m_Passkey;

        m_LoginStorageFile.Encrypted = m_IsEncrypted;
		m_LoginStorageFile.Passkey	= m_Passkey;

        m_ProfileStorageFile.Encrypted = m_IsEncrypted;
		m_ProfileStorageFile.Passkey	= m_Passkey;

        m_AchievementsStorageFile.Encrypted = m_IsEncrypted;
        m_AchievementsStorageFile.Passkey   = m_Passkey;

        m_IAPStoreStorageFile.Encrypted = m_IsEncrypted;
        m_IAPStoreStorageFile.Passkey = m_Passkey;

        m_GamePrefsStorageFile.Encrypted = m_IsEncrypted;
        m_GamePrefsStorageFile.Passkey = m_Passkey;
		
		//------------
		// Load phase
		//------------
		
        // Settings
		LoadStorageFile(m_SettingsStorageFile);

        // Login
        LoadStorageFile(m_LoginStorageFile);

        //profile
        LoadStorageFile(m_ProfileStorageFile);

        LoadStorageFile(m_AchievementsStorageFile);

        LoadStorageFile(m_IAPStoreStorageFile);

        LoadStorageFile(m_GamePrefsStorageFile);

        // Cloud work is deferred to a coroutine so that it starts only after the other managers
        // are ready. Init itself returns as soon as the local files are loaded or reset.
        StartCoroutine(WaitAllManagerIsReady());
	}

    /// <summary>
    /// The base readiness wait completes first. The listener is then added before SetUserInfos is
    /// called, so the handler is already registered when the stored login and password reach
    /// NordadexManager.
    /// </summary>
    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();

        MonoSingleton<GenericEventManager>.Instance.AddListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);
        MonoSingleton<NordadexManager>.Instance.SetUserInfos(m_LoginData.m_Login, m_LoginData.m_Password);
    }

    /// <summary>
    /// The handler removes itself on the first OnConnectedToRestAPI event, so only one
    /// wait-and-fetch is started per subscription. The tokens argument is not read here.
    /// </summary>
    private void OnConnectedToRestAPI(AuthenticationTokens aTokensRestAPI)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<AuthenticationTokens>(EGlobalEvent.OnConnectedToRestAPI, OnConnectedToRestAPI);

        StartCoroutine(WaitPlayerIsConnected());
    }

    /// <summary>
    /// Polls UserConnected once per frame for at most 500 frames, which is about 8 seconds at 60
    /// fps. When it turns true, cloud data is requested once and i is set to 500 so the loop ends.
    /// If the user never connects within the limit, the coroutine ends without a fetch.
    /// </summary>
    private IEnumerator WaitPlayerIsConnected()
    {
        int wait = 500;
        for (int i = 0; i < wait; i++)
        {
            if (!MonoSingleton<NordadexManager>.Instance.UserConnected)
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                m_SaveGameCloud.GetCloudData(false);
                i = wait;
            }
        }
    }

	/// <summary>
	/// A missing file is not treated as an error. Reset runs the type's reset callback registered
	/// in MakeStorageFile, which fills in defaults and writes them through a BinaryWriter, while
	/// Load goes with the loading callback that receives the stored version.
	/// </summary>
	void LoadStorageFile(StorageFile aStorageFile)
	{
        if (aStorageFile.Exists())
            aStorageFile.Load();
        else
            aStorageFile.Reset();
	}

	/// <summary>
	/// Binds each file name to the current version of its data type and to three callbacks, passed
	/// in the order loading, saving, resetting. Each version is read from the live data object,
	/// which is why the objects are created earlier in Init.
	/// </summary>
	void MakeStorageFile()
	{
		// Save settings
        m_SettingsStorageFile = new StorageFile(SUB_PATH, SAVE_SETTINGS_FILENAME, m_SettingData.CurVersion,
		                                        	SettingsDataLoading, SettingsDataSaving, SettingsDataReseting);

        // Login data
        m_LoginStorageFile = new StorageFile(SUB_PATH, SAVE_LOGIN_FILENAME, m_LoginData.CurVersion,
                                                 LoginDataLoading, LoginDataSaving, LoginDataReseting);

        // Profile data
        m_ProfileStorageFile = new StorageFile(SUB_PATH, SAVE_PROFILE_FILENAME, m_ProfileData.CurVersion,
                                                 ProfileDataLoading, ProfileDataSaving, ProfileDataReseting);

        m_AchievementsStorageFile = new StorageFile(SUB_PATH, SAVE_ACHIEVEMENT_FILENAME, m_AchievementsData.CurVersion,
                                                 AchievementsDataLoading, AchievementsDataSaving, AchievementsDataReseting);

        m_IAPStoreStorageFile = new StorageFile(SUB_PATH, SAVE_IAPSTORE_FILENAME, m_IAPStoreData.CurVersion,
                                                 IAPStoreDataLoading, IAPStoreDataSaving, IAPStoreDataReseting);

        m_GamePrefsStorageFile = new StorageFile(SUB_PATH, SAVE_GAME_PREFS_FILENAME, m_GamePrefsData.CurVersion,
                                                 GamePrefsDataLoading, GamePrefsDataSaving, GamePrefsDataReseting);
	}

    /// <summary>
    /// ReadBinary's return value is assigned back to the field, so the held object may be replaced.
    /// A reference obtained earlier through DataGamePrefs may then point at a different instance.
    /// The other Loading callbacks below behave the same way.
    /// </summary>
    public void GamePrefsDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
    {
     	m_GamePrefsData = m_GamePrefsData.ReadBinary(binReader, version);
    }

    public void GamePrefsDataSaving(StorageFile storageFile, BinaryWriter binWriter)
    {
		m_GamePrefsData.WriteBinary(binWriter);
    }

    /// <summary>
    /// Defaults for a fresh preferences file: the three rule toggles are on, no expansions are
    /// selected, there is one local human and a single AI entry of level 2, two online humans, and
    /// online duration 1500 with karma 0 and rank 1. These defaults are written straight away
    /// through binWriter.
    /// </summary>
    public void GamePrefsDataReseting(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_GamePrefsData.m_DeadTileActivated = true;
        m_GamePrefsData.m_FieldsActivated = true;
        m_GamePrefsData.m_RemainingTileListActivated = true;
        m_GamePrefsData.m_ExpansionsSelected = new List<int>();
        m_GamePrefsData.m_NbLocalHumanPlayers = 1;
        m_GamePrefsData.m_NbOnlineHumanPlayers = 2;
        m_GamePrefsData.m_AILevel = new List<int>();
        m_GamePrefsData.m_AILevel.Add(2);
		m_GamePrefsData.m_2DCameraActivated = false;

		m_GamePrefsData.m_OnlineAutoPlayActivated = false;
		m_GamePrefsData.m_OnlineGameDuration = 1500;
		m_GamePrefsData.m_OnlineKarmaLevel = 0;
		m_GamePrefsData.m_OnlineRankLevel = 1;
		
        m_GamePrefsData.WriteBinary(binWriter);
    }

    /// <summary>
    /// The caller's list reference is stored rather than copied, so later changes the caller makes
    /// to that list appear in the next save.
    /// </summary>
    public void SaveGamePrefs(bool aIsDeadTileActivated, bool aAreFieldsActivated, bool aIsTileListActivated, List<int> aExpansions)
    {
        m_GamePrefsData.m_DeadTileActivated         = aIsDeadTileActivated;
        m_GamePrefsData.m_FieldsActivated           = aAreFieldsActivated;
        m_GamePrefsData.m_RemainingTileListActivated = aIsTileListActivated;
        m_GamePrefsData.m_ExpansionsSelected        = aExpansions;

        m_GamePrefsStorageFile.Save();
    }

    /// <summary>
    /// aAILevels is also kept by reference, replacing the list created by the reset defaults.
    /// </summary>
    public void SaveLocalGamePrefs(int aNbHumanPlayers, List<int> aAILevels)
    {
        m_GamePrefsData.m_NbLocalHumanPlayers = aNbHumanPlayers;
        m_GamePrefsData.m_AILevel             = aAILevels;

        m_GamePrefsStorageFile.Save();
    }

	public void SaveCameraSetting(bool aIs2DCameraActivated)
	{
		m_GamePrefsData.m_2DCameraActivated = aIs2DCameraActivated;
		
		m_GamePrefsStorageFile.Save();
	}
	
	public void SaveOnlineGamePrefs(int aNbHumanPlayers, bool aIsAutoPlayActivated, int aGameDuration, int aKarmaLevel, int aRankLevel)
	{
		m_GamePrefsData.m_NbOnlineHumanPlayers = aNbHumanPlayers;
		m_GamePrefsData.m_OnlineAutoPlayActivated = aIsAutoPlayActivated;
		m_GamePrefsData.m_OnlineGameDuration = aGameDuration;
		m_GamePrefsData.m_OnlineKarmaLevel = aKarmaLevel;
		m_GamePrefsData.m_OnlineRankLevel = aRankLevel;
		
		m_GamePrefsStorageFile.Save();
	}

	/// <summary>
	/// Writes whatever DataGamePrefs currently holds, for callers that edited the object directly.
	/// </summary>
	public void SaveGamePrefs()
	{
		m_GamePrefsStorageFile.Save();
	}

	public GamePrefsData DataGamePrefs { get{ return m_GamePrefsData; } }

	void SettingsDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
	{
		m_SettingData = m_SettingData.ReadBinary(binReader, version);
	}
	
	void SettingsDataSaving(StorageFile storageFile, BinaryWriter binWriter)
	{
		m_SettingData.WriteBinary(binWriter);	
	}
	
	/// <summary>
	/// Defaults: both volumes at 1.0, animation, meeple bounce and notifications on, quality 0, and
	/// FTUE false. The language index is mapped from the system language as English 0, French 1,
	/// Italian 2, German 3, Spanish 4. For example, a Japanese system hits the default case and
	/// gets 0, the same as English.
	/// </summary>
	void SettingsDataReseting(StorageFile storageFile, BinaryWriter binWriter)
	{
        m_SettingData.m_MusicVolume         = 1.0f;
        m_SettingData.m_SFXVolume           = 1.0f;
        m_SettingData.m_FullInGameAnim      = true;
        m_SettingData.m_MeepleBounce        = true;
        m_SettingData.m_Notification        = true;

		m_SettingData.m_Quality				= 0;		// Default quality
		m_SettingData.m_HasManualChangedQuality = false;

		m_SettingData.m_FTUE				= false;
		
		int languageID = 0;
		switch(Application.systemLanguage)
		{
		case SystemLanguage.English:
			languageID = 0;
			break;
		case SystemLanguage.French:
			languageID = 1;
			break;
		case SystemLanguage.Italian:
			languageID = 2;
			break;
		case SystemLanguage.German:
			languageID = 3;
			break;
		case SystemLanguage.Spanish:
			languageID = 4;
			break;
		default:
			languageID = 0;
			break;
		}
		m_SettingData.m_Language		= languageID;
		
		m_SettingData.WriteBinary(binWriter);	
	}
	
	/// <summary>
	/// This short overload changes only the two volumes, leaves every other setting as it is, and
	/// then writes the file.
	/// </summary>
	public void SaveSettings(float aMusicVolume, float aSFXVolume)
	{
        m_SettingData.m_MusicVolume = aMusicVolume;
		m_SettingData.m_SFXVolume	= aSFXVolume;

		m_SettingsStorageFile.Save();
	}

    /// <summary>
    /// Overwrites every user-facing setting except FTUE and the manual-quality flag, then writes
    /// the settings file once.
    /// </summary>
    public void SaveSettings(float aMusicVolume, float aSFXVolume, bool aSpeedUpAnim, bool aNotification, int aLanguage, int aQuality, bool aMeepleBounce)
    {
        m_SettingData.m_MusicVolume     = aMusicVolume;
		m_SettingData.m_SFXVolume		= aSFXVolume;
        m_SettingData.m_FullInGameAnim  = aSpeedUpAnim;
        m_SettingData.m_Notification    = aNotification;
		m_SettingData.m_Language		= aLanguage;
		m_SettingData.m_Quality			= aQuality;
		m_SettingData.m_MeepleBounce	= aMeepleBounce;

        m_SettingsStorageFile.Save();
    }

	public void SaveFTUE(bool aFTUE)
	{
		m_SettingData.m_FTUE	= aFTUE;
		
		m_SettingsStorageFile.Save();
	}

	/// <summary>
	/// The value and whether the user chose it are stored together, so both are written by the same
	/// save.
	/// </summary>
	public void SaveQuality(int aQuality, bool aHasManualChangedQuality)
	{
		m_SettingData.m_HasManualChangedQuality = aHasManualChangedQuality;
		m_SettingData.m_Quality	= aQuality;
		
		m_SettingsStorageFile.Save();
	}
	 
    public void SaveSettings()
    {
        m_SettingsStorageFile.Save();
    }
	
	public SettingsData DataSettings{ get{ return m_SettingData; } }

    #region Login Data Storage
    void LoginDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
    {
        m_LoginData = m_LoginData.ReadBinary(binReader, version);
    }

    void LoginDataSaving(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_LoginData.WriteBinary(binWriter);
    }

    /// <summary>
    /// Empty strings and id 0 mark a fresh file. SaveLoginPassword treats a stored id of 0 as no
    /// previous account.
    /// </summary>
    void LoginDataReseting(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_LoginData.m_Login     = string.Empty;
        m_LoginData.m_Password  = string.Empty;
        m_LoginData.m_WWW_Id    = 0;

        m_LoginData.WriteBinary(binWriter);
    }

    /// <summary>
    /// Nothing is stored unless NordadexManager reports a connected player. If a different nonzero
    /// id was stored, the local profile and achievement files are reset before the new credentials
    /// are kept, so the earlier account's stats do not carry over. For example, stored id 12 and
    /// connected id 40 trigger both resets, while a stored id of 0 triggers none. The cloud fetch
    /// is requested before the login fields are updated and saved.
    /// </summary>
    public void SaveLoginPassword(string aLogin, string aPassword)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("IglooSaveGameManager::SaveLoginPassword for:" + aLogin);

        // Get the ID of the connected accounr, if there is one.
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
			int WwwId = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id;
			if (m_LoginData.m_WWW_Id != 0 && m_LoginData.m_WWW_Id != WwwId)
			{
				// Reset local profile for win/lost ratio
				m_ProfileStorageFile.Reset();
				
				// Reset local notification
				m_AchievementsStorageFile.Reset();
			}
	        m_SaveGameCloud.GetCloudData(true);
	        m_LoginData.m_Login  = aLogin;
	        m_LoginData.m_Password = aPassword;
	        m_LoginData.m_WWW_Id   = WwwId;
			
	        m_LoginStorageFile.Save();
        }
    }

    /// <summary>
    /// Clears only the password, keeps the login and id, and writes the login file.
    /// </summary>
    public void ResetPassword()
    {
        m_LoginData.m_Password = string.Empty;
        m_LoginStorageFile.Save();
    }
    
	public void SaveAccesToken(string aAccesToken, string aRefreshToken, string aScope)
    {
        m_LoginStorageFile.Save();
    }

    public void SaveLoginStorageFile()
    {
        m_LoginStorageFile.Save();
    }

    public LoginData DataLogin { get { return m_LoginData; } }
    #endregion
	
	#region Profile Data Storage
    void ProfileDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
    {
        m_ProfileData = m_ProfileData.ReadBinary(binReader, version);        
    }

    void ProfileDataSaving(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_ProfileData.WriteBinary(binWriter);
    }

    /// <summary>
    /// A fresh profile starts with every counter and the rate-popup bookkeeping at zero, no offline
    /// name, and the last game marked as not won. The rate popup is still allowed, with
    /// should-be-shown true and later false.
    /// </summary>
    void ProfileDataReseting(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_ProfileData.m_GameWon     = 0;
        m_ProfileData.m_GamePlayed  = 0;
		m_ProfileData.m_LifeTimePts = 0;

		m_ProfileData.m_TotalAbbeys = 0;
		m_ProfileData.m_TotalCastles = 0;
		m_ProfileData.m_TotalRoads = 0;

        m_ProfileData.m_FavoriteColor = 0;
        m_ProfileData.m_OfflinePlayerName = string.Empty;
        m_ProfileData.m_IsLastGameWon = false;
		
		m_ProfileData.m_ShouldRatePopupBeShown = true;
		m_ProfileData.m_ShouldRatePopupBeShownLater = false;
		m_ProfileData.m_NbGamesPlayedLastTimeRatePopupShown = 0;
		m_ProfileData.m_LastTimeRatePopupDisplayed = 0;

        m_ProfileData.WriteBinary(binWriter);
    }

    public ProfileData DataProfile{ get{ return m_ProfileData; } }

    /// <summary>
    /// Increments games played, plus games won on a win, then lifts played to at least won. For
    /// example, stored played 3 and won 5 become 4 and 6 after a win, and played is then raised to
    /// 6. The file is saved before posting, and the posted values are the new totals, not the
    /// increments.
    /// </summary>
    public void AddProfileGamePlayed(bool aIsAWin)
    {
        m_ProfileData.m_GamePlayed ++;

        if(aIsAWin)
            m_ProfileData.m_GameWon ++;

        if(m_ProfileData.m_GamePlayed < m_ProfileData.m_GameWon)
            m_ProfileData.m_GamePlayed = m_ProfileData.m_GameWon;

        m_ProfileData.m_IsLastGameWon = aIsAWin;

        m_ProfileStorageFile.Save();

		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_PLAYED, m_ProfileData.m_GamePlayed);
		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_WON, m_ProfileData.m_GameWon);
	}

    /// <summary>
    /// The argument is added to the running total, so a negative value lowers it. The new total is
    /// then saved and posted.
    /// </summary>
    public void AddProfileLifeTimePts(int aLifeTimePts)
    {
        m_ProfileData.m_LifeTimePts += aLifeTimePts;

        m_ProfileStorageFile.Save();

		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_LIFE_TIME_PTS, m_ProfileData.m_LifeTimePts);
    }

	/// <summary>
	/// This counter and the two below follow the same pattern: add one, save the profile file, then
	/// post the new count under its own cloud key.
	/// </summary>
	public void AddProfileTotalRoads()
	{
	    m_ProfileData.m_TotalRoads++;
	
	    m_ProfileStorageFile.Save();
	
		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ROADS, m_ProfileData.m_TotalRoads);
	}

	public void AddProfileTotalCastles()
	{
	    m_ProfileData.m_TotalCastles++;
	
	    m_ProfileStorageFile.Save();
	
		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_CASTLES, m_ProfileData.m_TotalCastles);
	}

	public void AddProfileAbbeys()
	{
	    m_ProfileData.m_TotalAbbeys++;
	
	    m_ProfileStorageFile.Save();
	
		m_SaveGameCloud.PostSingleData(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ABBEYS, m_ProfileData.m_TotalAbbeys);
	}

    /// <summary>
    /// Returns early when the colour index is unchanged, so repeated selections do not rewrite the
    /// file.
    /// </summary>
    public void SaveFavoriteColor(int aColorsIndex)
    {
        if(m_ProfileData.m_FavoriteColor == aColorsIndex) 
            return;

        m_ProfileData.m_FavoriteColor = aColorsIndex;
        m_ProfileStorageFile.Save();
    }

    public void SaveOfflinePlayerName(string aOfflinePlayerName)
    {
        m_ProfileData.m_OfflinePlayerName = aOfflinePlayerName;
        m_ProfileStorageFile.Save();
    }

	public void SaveProfile()
	{
        m_ProfileStorageFile.Save();
    }
	
    /// <summary>
    /// Only posts to the cloud; no local file is written here.
    /// </summary>
    public void SaveProfileCloudData()
    {
		m_SaveGameCloud.PostProfileData();
    }
	
	public void PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey aCloudKey, int aData)
	{
		m_SaveGameCloud.PostSingleData(aCloudKey, aData);
	}
	
	/// <summary>
	/// Answering "later" records the current games-played count and the local time as
	/// DateTime.ToBinary, a long that DateTime.FromBinary can restore. Answering "never" only
	/// clears m_ShouldRatePopupBeShown and leaves the other fields unchanged. In both cases the
	/// profile is saved.
	/// </summary>
	public void SaveRateMyAppPopupResult(bool aShouldWeShowAgain)
	{
		if (aShouldWeShowAgain)
		{
			m_ProfileData.m_ShouldRatePopupBeShownLater = true;
			m_ProfileData.m_NbGamesPlayedLastTimeRatePopupShown = m_ProfileData.m_GamePlayed;
			m_ProfileData.m_LastTimeRatePopupDisplayed = System.DateTime.Now.ToBinary();
		}
		else
		{
			m_ProfileData.m_ShouldRatePopupBeShown = false;
		}
		
		m_ProfileStorageFile.Save();
	}
	#endregion	
    #region SaveGame
    public int LocalSaveGameCount { get { return m_SaveGameDataManager.LocalSaveGameCount; } }
	
    // Dictionnaire contenant les informations et leurs contenus associés dans la liste des sauvegardes
    public Dictionary<string, SaveGameDataManager.SaveGameStruct> SaveGameList { get {return m_SaveGameDataManager.SaveGameList; } } 
    public void CreateSaveGame(int aPlayerCount, string aGameName)
    {
        m_SaveGameDataManager.CreateSaveGame(aPlayerCount, aGameName);
    }

    // aFileName : Nom de la sauvegarde à créer ou à remplacer, si elle existe
    // aData : données de la sauvegarde en JSon
	public void SaveGame(string aFileName, string aData, bool aResetSaveGamePath = true)
	{
		// After writing, CurrentSaveGame is cleared by default. Passing false for
		// aResetSaveGamePath keeps the name of the loaded save.
		m_SaveGameDataManager.SaveGame(aFileName, aData);

		if(aResetSaveGamePath)
			m_SaveGameDataManager.CurrentSaveGame = string.Empty;
	}
	
	public void DeleteSaveGame(string aFileName)
	{
		m_SaveGameDataManager.DeleteSaveGame(aFileName);
	}

	// Nom de la sauvegarde actuellement loadée par le jeu
	public string CurrentSaveGame
	{
		get
		{
			return m_SaveGameDataManager.CurrentSaveGame;
		}
		set
		{
			m_SaveGameDataManager.CurrentSaveGame = value;
		}
	}

	// Retourne les infos d'une sauvegarde spécifique
	public SaveGameDataManager.SaveGameStruct GetSaveGameStructInfo(string aFileName)
	{
		// The lookup is done entirely by FindSaveGameInfo, and this wrapper adds no checks of its
		// own.
		return m_SaveGameDataManager.FindSaveGameInfo(aFileName);
	}
    #endregion

    #region AchievementData
    void AchievementsDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
    {
        m_AchievementsData = m_AchievementsData.ReadBinary(binReader, version);
    }

    void AchievementsDataSaving(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_AchievementsData.WriteBinary(binWriter);
    }

    /// <summary>
    /// All 25 achievement progress fields start at 0 before the defaults are written.
    /// </summary>
    void AchievementsDataReseting(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_AchievementsData.m_WelcomeWagon = 0;
        m_AchievementsData.m_TheVillageMeeple = 0;
        m_AchievementsData.m_LoyalSubject = 0;
        m_AchievementsData.m_WellMet = 0;
        m_AchievementsData.m_HearYeHearYe = 0;
        m_AchievementsData.m_KnightInShiningArmor = 0;
        m_AchievementsData.m_NobleOfTheCourt = 0;
        m_AchievementsData.m_TileProdigy = 0;
        m_AchievementsData.m_FarmerFrenzy = 0;
        m_AchievementsData.m_UnderConstruction = 0;
        m_AchievementsData.m_MakingConnections = 0;
        m_AchievementsData.m_AHigherCalling = 0;
        m_AchievementsData.m_RoyalRumble = 0;
        m_AchievementsData.m_TheLongandWindingRoad = 0;
        m_AchievementsData.m_Metropolis = 0;
        m_AchievementsData.m_SmellTheRoses = 0;
        m_AchievementsData.m_YouAreAWhizArd = 0;
        m_AchievementsData.m_HostileTakeover = 0;
        m_AchievementsData.m_HatchingAPlot = 0;
        m_AchievementsData.m_JustAroundTheRiverBend = 0;
        m_AchievementsData.m_Pious = 0;
        m_AchievementsData.m_BedAndBreakfast = 0;
        m_AchievementsData.m_ChurchSndState = 0;
        m_AchievementsData.m_SizeMatters = 0;
        m_AchievementsData.m_ShieldsUp = 0;
		
        m_AchievementsData.WriteBinary(binWriter);
    }

    public AchievementsData DataAchievements { get { return m_AchievementsData; } }

	public void SaveAchievement()
    {
        m_AchievementsStorageFile.Save();
	}

	/// <summary>
	/// Reset runs AchievementsDataReseting through the storage file, which zeroes progress and
	/// writes the file.
	/// </summary>
	public void ResetAchievementData()
	{
		m_AchievementsStorageFile.Reset();
	}

	/// <summary>
	/// SetAchievementGoal updates the held data, and the file is saved right after each call.
	/// </summary>
	public void SetAchievementData(AchievementList aAward, int aValue)
	{
        m_AchievementsData.SetAchievementGoal(aAward, aValue);
		
		m_AchievementsStorageFile.Save();
	}
    #endregion

    #region IAPStoreData
    void IAPStoreDataLoading(StorageFile storageFile, BinaryReader binReader, int version)
    {
        m_IAPStoreData = m_IAPStoreData.ReadBinary(binReader, version);
    }

    void IAPStoreDataSaving(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_IAPStoreData.WriteBinary(binWriter);
    }

    /// <summary>
    /// A fresh store file is written with its purchase flags set to false.
    /// </summary>
    void IAPStoreDataReseting(StorageFile storageFile, BinaryWriter binWriter)
    {
        m_IAPStoreData.m_Android_Buy_Abbot               = false;
        m_IAPStoreData.m_IOS_Buy_Abbot                   = false;
        m_IAPStoreData.m_Android_Buy_River               = false;
        m_IAPStoreData.m_IOS_Buy_River                   = false;
        m_IAPStoreData.m_Android_Buy_InnsNCath           = false;
        m_IAPStoreData.m_IOS_Buy_InnsNCath               = false;
        m_IAPStoreData.m_Android_Buy_TradersNBuilders    = false;
        m_IAPStoreData.m_IOS_Buy_TradersNBuilders        = false;
        m_IAPStoreData.m_Android_Buy_PrincessNDrangon    = false;
        m_IAPStoreData.m_IOS_Buy_PrincessNDrangon        = false;
        m_IAPStoreData.m_Steam_Buy_Abbot                 = false;
        m_IAPStoreData.m_Steam_Buy_River                 = false;
        m_IAPStoreData.m_Steam_Buy_InnsNCath             = false;
        m_IAPStoreData.m_IOS_Buy_TradersNBuilders        = false;
        m_IAPStoreData.m_Steam_Buy_PrincessNDrangon      = false;

        m_IAPStoreData.WriteBinary(binWriter);
    }
    public IAPStoreData DataIAPStore { get { return m_IAPStoreData; } }

    public void SaveIAPStore()
    {
        m_IAPStoreStorageFile.Save();
    }
    #endregion

    #region Cloud Data

	/// <summary>
	/// The local profile and achievement files are reset to defaults first, and only then are all
	/// data posted with PostCloudDataCallback as the completion handler.
	/// </summary>
	public void ResetCloudData()
    {
        m_ProfileStorageFile.Reset();
        m_AchievementsStorageFile.Reset();
        m_SaveGameCloud.PostAllData(PostCloudDataCallback);
    }

    /// <summary>
    /// Only a successful post triggers AchievementManager.UpdateAchievement; on failure this
    /// callback does nothing.
    /// </summary>
    public void PostCloudDataCallback(bool aSuccess)
    {
        if (aSuccess)
        {
            MonoSingleton<AchievementManager>.Instance.UpdateAchievement();
        }
    }

    /// <summary>
    /// Posts achievement data to the cloud without writing the local achievements file.
    /// </summary>
    public void SaveAchievementCloudData()
    {
        m_SaveGameCloud.PostAchievementData();
    }
    #endregion
}
