/*
 * Lists resumable games as rows under m_GameListParent, in two views toggled by the online and
 * offline buttons: local saves and in-progress online games. Start loads local saves at once,
 * keeping the ones that fail validation for a popup that then deletes them. It picks the online
 * view unless there are no online games and at least one save exists. Two frames later it
 * subscribes to the user game list event and forces a refresh; each arrival rebuilds the online
 * rows and forfeits games past their forfeit timeout. Update shows the no-result text whenever no
 * active row exists.
 */
using allalor.screenmanager;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;

public class ResumeGameScreen : BaseScreen
{
    public GameObject m_GameListExpansionPrefab;
    public GameObject m_GameListOfflinePrefab;
    public GameObject m_GameListOnlinePrefab;
    public Transform m_GameListParent;
    public GameObject m_NoResultText;

    public Animator m_OnlineBtnAnimator;
    public Animator m_OfflineBtnAnimator;

    private bool m_IsOnlineDisplayed;

    /// <summary>
    /// Every row created, local and online; RefreshGameListDisplay shows only those matching the
    /// current view, and online rows are replaced on each list update.
    /// </summary>
    private List<ResumeListGame> m_GameListObj = new List<ResumeListGame>();
    /// <summary>
    /// Saves that failed validation in SetLocalSaveGame; they get no row and are deleted from
    /// storage in the popup callback in Start.
    /// </summary>
    private List<SaveGameDataManager.SaveGameStruct> m_SaverGameCorrupted = new List<SaveGameDataManager.SaveGameStruct>();
    /// <summary>
    /// Buffer filled by Update each frame so the active-row count is taken without allocating a new
    /// list.
    /// </summary>
    private List<ResumeListGame> m_ActiveResumeSlot = new List<ResumeListGame>();

    private void Start()
    {
        EventSystem.current.pixelDragThreshold = DragThresholdUtility.GetOptimalDragThreshold();
        if (ApplicationManager.useDebugLog)
        { 
            Debug.Log("ResumeGameScreen :: Awake : Optimal drag threshold = " + EventSystem.current.pixelDragThreshold + ", current screen dpi = " + UnityEngine.Screen.dpi);
        }

        bool isOnline = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentInProgressUserGameList.Count > 0;
        bool isOffline = SetLocalSaveGame();

        // Example: no online games and two saves gives false, so the local view; no online games
        // and no saves gives true, so the online view.
        m_IsOnlineDisplayed = (isOnline || !isOffline) ? true : false;

        StartCoroutine(Wait_ForInitListener());
        StartCoroutine(Wait_CleanScreen());

        //if we have corrupted saves we inform the user and delete the file
        if(m_SaverGameCorrupted.Count > 0)
        {
            GenericPopup.Show("CARC_ERROR_CORRUPTED_SAVES", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, delegate (GenericPopup.EPopupResult result)
            {
                // Runs for any popup result and deletes each corrupted save by its storage file
                // name.
                for(int i = 0; i < m_SaverGameCorrupted.Count; i++)
                {
                    MonoSingleton<IglooSaveGameManager>.Instance.DeleteSaveGame(m_SaverGameCorrupted[i].m_StorageFile.FileName);
                }
            });
        }
    }

    /// <summary>
    /// Waits two frames, then registers both handlers on the same event; local rows are shown right
    /// away, while online rows come when the forced refresh raises the event.
    /// </summary>
    IEnumerator Wait_ForInitListener()
    {
        yield return null;
        yield return null;
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveOnlineGameList);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnCheckOnlineGameForfeitTimeOut);

        RefreshGameListDisplay();
        MonoSingleton<NordadexManager>.Instance.ForceRefreshResumeGameList();
    }

    protected override void CleanScreen()
    {
        base.CleanScreen();
        // Attaches the background screen if it is missing, then removes every screen except the
        // four listed.
        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround, EScreen.StartPopUpHandler);
        }
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>() { EScreen.BackGround, EScreen.Overlay, EScreen.ResumeGame, EScreen.SettingsMenu});
    }

    protected override void OnDestroy()
    {
        // Handlers are removed only when the event manager instance exists.
        if (MonoSingleton<GenericEventManager>.IsInstantiated)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveOnlineGameList);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnCheckOnlineGameForfeitTimeOut);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Returns true when any save exists, even if all of them fail validation, so the offline view
    /// can be chosen with no local row to show.
    /// </summary>
    private bool SetLocalSaveGame()
    {
        bool isGameFound = false;

        //add save File data
        Dictionary<string, SaveGameDataManager.SaveGameStruct> saveList = MonoSingleton<IglooSaveGameManager>.Instance.SaveGameList;
        if(saveList.Count > 0)
        {
            isGameFound = true;
            for(int i = 0; i < saveList.Count; i++)
            {
                // Walks the dictionary by position through ElementAt on its keys, validating each
                // save against the current game state.
                SaveGameDataManager.SaveGameStruct info = saveList[saveList.Keys.ElementAt(i)];
                if(MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.ValidateSaveGame(info))
                {
                    AddElement(info);
                }
                else
                {
                    m_SaverGameCorrupted.Add(info);
                }
            }
        }
        return isGameFound;
    }

    public void OnBackClick()
    {
        OnSecureClick( () =>
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ResumeGame, EScreen.Start, AmplitudeNavAction.back);
            ShowScreenAndCloseCurrent(EScreen.Start);
        });
    }

    public void OnOnlineGameClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.ResumeGame, AmplitudeNavAction.resume_game_online_filter);
        m_IsOnlineDisplayed = true;
        RefreshGameListDisplay();
    }
    
    public void OnOfflineGameClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.ResumeGame, AmplitudeNavAction.resume_game_local_filter);
        m_IsOnlineDisplayed = false;
        RefreshGameListDisplay();
    }

    /// <summary>
    /// Animator triggers highlight the active filter button; each row is shown only when its
    /// IsOnline matches the view, and null rows are skipped.
    /// </summary>
    private void RefreshGameListDisplay()
    {
        if(m_IsOnlineDisplayed)
        {
            m_OfflineBtnAnimator.SetTrigger("Normal");
            m_OnlineBtnAnimator.SetTrigger("Highlighted");
        }
        else
        {
            m_OfflineBtnAnimator.SetTrigger("Highlighted");
            m_OnlineBtnAnimator.SetTrigger("Normal");
        }

        for(int i = 0; i < m_GameListObj.Count; i++)
        {
            ResumeListGame game = m_GameListObj[i];
            if (game != null)
            {
                game.Show(m_IsOnlineDisplayed == game.IsOnline);
            }
        }
    }

    private void OnReceiveOnlineGameList()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ResumeGameScreen::OnReceiveGameList");
        }
        // Removing at i and stepping i back keeps the next row from being skipped, e.g. with
        // online rows at 0 and 1, removing row 0 shifts row 1 to index 0, which i-- revisits.
        for(int i = 0; i < m_GameListObj.Count; i++)
        {
            if(m_GameListObj[i] != null && m_GameListObj[i].IsOnline)
            {
                Destroy(m_GameListObj[i].gameObject);
                m_GameListObj.RemoveAt(i);
                i--;
            }
        }

        // Each in-progress online game gets a new row through the StatusReport overload, after the
        // previous online rows were destroyed above.
        var test = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentInProgressUserGameList;
        for(int i = 0; i < test.Count; i++)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " HudResumeGame::OnReceiveGameList GameID:" + test[i].game_id);
            }
            AddElement(test[i]);
        }
        RefreshGameListDisplay();
    }

    protected override void Update()
    {
        base.Update();

        // includeInactive is false, so only rows on active objects are counted; the no-result text
        // is shown when that count is zero.
        m_GameListParent.GetComponentsInChildren(false, m_ActiveResumeSlot);
        m_NoResultText.SetActive(m_ActiveResumeSlot.Count == 0);
    }

    private void OnCheckOnlineGameForfeitTimeOut()
    {
        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ResumeGameScreen::OnCheckOnlineGameForfeitTimeOut");
        }
        // Each game reported as past its forfeit timeout is forfeited by id; an empty list does
        // nothing.
        List<com.zenmerix.async.StatusReport> test = MonoSingleton<NordadexManager>.Instance.GetOnlineGameForfeitTimeOut;
        if (test.Count > 0)
        {
            for (int i = 0; i < test.Count; i++)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("ResumeGameScreen::OnCheckOnlineGameForfeitTimeOut Forfeit:" + test[i].game_id);
                }
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.Forfeit(test[i].game_id);
            }
        }
    }

    private void AddElement(com.zenmerix.async.StatusReport aStatusReport)
    {
        // A null StatusReport selects the offline prefab and any other value the online prefab;
        // the report is then stored on the row.
        GameObject tGameListParent = Instantiate((aStatusReport == null ? m_GameListOfflinePrefab : m_GameListOnlinePrefab));
        tGameListParent.transform.SetParent(m_GameListParent);
        tGameListParent.transform.localScale = Vector3.one;
        tGameListParent.transform.localPosition = Vector3.zero;
        ResumeListGame tResumeListGame = tGameListParent.GetComponent<ResumeListGame>();
        tResumeListGame.StatusReport = aStatusReport;
        m_GameListObj.Add(tResumeListGame);
    }

    /// <summary>
    /// Local saves always use the offline prefab and pass the save data to the row instead of a
    /// status report.
    /// </summary>
    private void AddElement(SaveGameDataManager.SaveGameStruct aInfo)
    {
        GameObject tGameListParent = Instantiate(m_GameListOfflinePrefab);
        tGameListParent.transform.SetParent(m_GameListParent);
        tGameListParent.transform.localScale = Vector3.one;
        tGameListParent.transform.localPosition = Vector3.zero;
        ResumeListGame tResumeListGame = tGameListParent.GetComponent<ResumeListGame>();
        tResumeListGame.SetLocalSaveGameInfo(aInfo);
        m_GameListObj.Add(tResumeListGame);
    }
}
