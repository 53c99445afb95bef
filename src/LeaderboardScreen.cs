/*
 * Shows the online leaderboard by chaining two server requests through the global event manager.
 * Awake asks for the user's own rank when the user is connected. Its success handler fills the
 * user's row and then asks for the game ranks using the user's ranking. That handler builds one
 * pooled row for each other player. Each request registers a success and a fail listener, and both
 * handlers remove both, so only the first answer is handled. The friends and general tabs switch
 * row visibility by each row's friend flag, and a server disconnect shows a popup that leads back
 * to the main menu.
 */
using System.Collections.Generic;
using TorsaNixUtils;
using RentaBex.Common.Plugin.Network;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;
using allalor.screenmanager;

[UsedImplicitly]
public class LeaderboardScreen : BaseScreen
{
    /// <summary>
    /// Parent of every pooled leaderboard row.
    /// </summary>
    public RectTransform m_ScrollContent;
    /// <summary>
    /// The user's own row; it stays hidden until the game ranks arrive.
    /// </summary>
    public LeaderboardPlayerInfo m_MyInfo;
    /// <summary>
    /// The tooltip opened by OnLeaderboardInfoClick is anchored at this button, shifted by
    /// m_ToolTipOffset.
    /// </summary>
    [UnityEngine.SerializeField] private UnityEngine.GameObject m_InfoButton;
    [UnityEngine.SerializeField] private UnityEngine.Vector3 m_ToolTipOffset;

    /// <summary>
    /// Applied to each pooled row after reparenting, so the parent's scale does not carry over.
    /// </summary>
    private Vector3 m_Scale = new Vector3(1, 1, 1);
    static System.Action<GenericPopup.EPopupResult> bck = null;
    /// <summary>
    /// Every row built by SetRankEntry; the tab filters walk this list.
    /// </summary>
    public List<LeaderboardPlayerInfo> m_PlayerInfoList = new List<LeaderboardPlayerInfo>();
    private OnlineRankData m_OnlineRankData;
    /// <summary>
    /// Stays null until OnUserRankSuccess runs; OnLeaderboardInfoClick checks for that, and
    /// GetGameRanksData reads its ranking.
    /// </summary>
    private OnlineRankData.PlayerRank m_Me;

    protected override void Awake()
    {
        base.Awake();

        // Hidden first, so no half-filled row appears when the user is offline or a request fails.
        m_MyInfo.gameObject.SetActive(false);

        // With no connected user, no request is sent and the list stays empty.
        if (MonoSingleton<NordadexManager>.Instance.UserConnected)
        {
            GetUserRankData();
        }
        // The disconnect listener stays for the screen's whole life and is removed in OnDestroy.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
        // Also removes any rank listeners still waiting, in case the screen closes before a
        // response.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData.PlayerRank>(EGlobalEvent.OnUserRankSuccess, OnUserRankSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnUserRankFail, OnUserRankFail);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData>(EGlobalEvent.OnGameRanksSuccess, OnGameRanksSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGameRanksFail, OnGameRanksFail);
    }

    public void OnBackClick()
    {
        LockInputs();

        // Returns to the previous screen when there is one, otherwise to the main menu; the
        // analytics call records the same target.
        if (CanComeBackToLastScreen())
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.OnlineMenuScreen, GetLastScreen());
            ShowLastScreenAndCloseCurrent();
        }
        else
        {
            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.OnlineMenuScreen, EScreen.MainMenuScreen);
            ShowScreenAndCloseCurrent(EScreen.MainMenuScreen);
        }
    }

    public void OnFriendsLabelClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.OnlineMenuScreen, AmplitudeNavAction.leaderboard_friends_filter_tab);
        // Only hides rows that are not friends; ShowAllEntry is what reactivates rows.
        ShowFriendsOnly();
    }

    public void OnGeneralLabelClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.OnlineMenuScreen, AmplitudeNavAction.leaderboard_general_filter_tab);
        ShowAllEntry();
    }

    private void ShowRankInfoPopup(int aNbRankGame)
    {
        string tmpLocalizedString = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, ELocalizationSections.UI_HUD.CARC_UI_LEADERBOARD_RANK_INFO_BUTTON_TEXT.ToString());
        // Fills the text's placeholder with the number of games still needed, for example 8 when
        // 12 have been played.
        tmpLocalizedString = string.Format(tmpLocalizedString, aNbRankGame);

        // The popup offers only Ok; its result is just logged.
        GenericPopup.Show(tmpLocalizedString, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, result =>
                                                                                                         {
                                                                                                             LogUtils.Log(MyLogType.Nordadex, "Handle GenericPopup result : " + result);
                                                                                                             if (result == GenericPopup.EPopupResult.Cancel)
                                                                                                             {
                                                                                                                 LogUtils.Log(MyLogType.Nordadex, "/!\\ GenericPopup Button Cancel clicked /!\\");
                                                                                                             }
                                                                                                         });
    }

    private void SetLeaderBoardEntry()
    {
        for (int i = 0; i < 99; i++)
        {
            GameObject newEntry = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ELeaderboardElement);
            newEntry.transform.SetParent(m_ScrollContent);
            newEntry.transform.localPosition = Vector3.zero;
            newEntry.transform.localEulerAngles = Vector3.zero;
            newEntry.transform.localScale = m_Scale;
            LeaderboardPlayerInfo playerInfo = newEntry.GetComponent<LeaderboardPlayerInfo>();
            m_PlayerInfoList.Add(playerInfo);
            NordadexPlayer friend = MonoSingleton<NordadexManager>.Instance.GameInfo.GetFriend(m_OnlineRankData.m_Players[i].m_wwwID);
            if (friend != null)
            {
                playerInfo.m_IsFriend = true;
            }
        }
    }

    private void SetRankEntry()
    {
        for (int i = 0; i < m_OnlineRankData.m_Players.Count; i++)
        {
            // The user's own entry is skipped because m_MyInfo already shows it.
            if (m_OnlineRankData.m_Players[i].m_wwwID == m_Me.m_wwwID)
            {
                continue;
            }
            GameObject newEntry = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.ELeaderboardElement);
            newEntry.transform.SetParent(m_ScrollContent);
            newEntry.transform.localPosition = Vector3.zero;
            newEntry.transform.localEulerAngles = Vector3.zero;
            newEntry.transform.localScale = m_Scale;
            LeaderboardPlayerInfo playerInfo = newEntry.GetComponent<LeaderboardPlayerInfo>();
            playerInfo.Init(m_OnlineRankData.m_Players[i]);
            m_PlayerInfoList.Add(playerInfo);
            // A row is flagged as a friend when GameInfo.GetFriend finds its web id.
            NordadexPlayer friend = MonoSingleton<NordadexManager>.Instance.GameInfo.GetFriend(m_OnlineRankData.m_Players[i].m_wwwID);
            if (friend != null)
            {
                playerInfo.m_IsFriend = true;
            }
        }
    }

    private void ShowFriendsOnly()
    {
        for (int i = 0; i < m_PlayerInfoList.Count; i++)
        {
            if (m_PlayerInfoList[i].m_IsFriend == false)
            {
                m_PlayerInfoList[i].gameObject.SetActive(false);
            }
        }
    }

    private void ShowAllEntry()
    {
        for (int i = 0; i < m_PlayerInfoList.Count; i++)
        {
                m_PlayerInfoList[i].gameObject.SetActive(true);
        }
    }

    private void GetLeaderboardData()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener<OnlineLeaderboardData>(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, OnGetScoreOnLeaderboardSucess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnGetScoreOnLeaderboardFail, OnGetScoreOnLeaderboardFail);

        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetAllScoreToLeaderboard();

    }

    private void OnGetScoreOnLeaderboardSucess(OnlineLeaderboardData aLeaderboardData)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineLeaderboardData>(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, OnGetScoreOnLeaderboardSucess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGetScoreOnLeaderboardFail, OnGetScoreOnLeaderboardFail);
    }

    private void OnGetScoreOnLeaderboardFail(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineLeaderboardData>(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, OnGetScoreOnLeaderboardSucess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGetScoreOnLeaderboardFail, OnGetScoreOnLeaderboardFail);
    }
    

    private void GetUserRankData()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener<OnlineRankData.PlayerRank>(EGlobalEvent.OnUserRankSuccess, OnUserRankSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnUserRankFail, OnUserRankFail);

        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetUserRank();
    }
    private void OnUserRankSuccess(OnlineRankData.PlayerRank aPlayerRankData)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData.PlayerRank>(EGlobalEvent.OnUserRankSuccess, OnUserRankSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnUserRankFail, OnUserRankFail);

        // Stored before GetGameRanksData, which reads m_Me.m_Ranking.
        m_Me = aPlayerRankData;


        m_MyInfo.Init(m_Me);

        // Under 20 games the popup gives the number still needed, so 12 games gives 8; at 20 or
        // more no popup appears. The game ranks request is sent either way.
        if (m_Me.m_NbGames < 20)
        {
            ShowRankInfoPopup(20 - m_Me.m_NbGames);
        }
        GetGameRanksData();
    }

    private void OnUserRankFail(string aMessage)
    {
        // After a failure no game ranks request is made, so the own row stays hidden and no rows
        // are built.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData.PlayerRank>(EGlobalEvent.OnUserRankSuccess, OnUserRankSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnUserRankFail, OnUserRankFail);
    }

    private void GetGameRanksData()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener<OnlineRankData>(EGlobalEvent.OnGameRanksSuccess, OnGameRanksSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnGameRanksFail, OnGameRanksFail);

        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetGameRanks(m_Me.m_Ranking);
    }

    private void OnGameRanksSuccess(OnlineRankData aRankData)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData>(EGlobalEvent.OnGameRanksSuccess, OnGameRanksSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGameRanksFail, OnGameRanksFail);

        m_OnlineRankData = aRankData;
        // The own row is shown only after both requests have succeeded.
        m_MyInfo.gameObject.SetActive(true);
        
        SetRankEntry();
    }

    private void OnGameRanksFail(string aMessage)
    {
        // The listeners are removed and nothing is built, so the list stays empty.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<OnlineRankData>(EGlobalEvent.OnGameRanksSuccess, OnGameRanksSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGameRanksFail, OnGameRanksFail);
    }

    public void OnLeaderboardInfoClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.OnlineMenuScreen, AmplitudeNavAction.leaderboard_info);
        var tooltipScreen = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.LeaderboardInfo) as TooltipScreen;
        string localizedString = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD,
            ELocalizationSections.UI_HUD.CARC_UI_LEADERBOARD_RANK_INFO_BUTTON_TEXT.ToString());
        // Before the user's rank arrives the full 20 is shown. After that the remaining count is
        // clamped at 0, so 25 games gives 0 rather than -5.
        if (m_Me == null)
        {
            localizedString = string.Format(localizedString, 20);
        }
        else
        {
            localizedString = string.Format(localizedString, Mathf.Max(0, 20 - m_Me.m_NbGames));
        }
        var title = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_LEADERBOARD_TITLE");
        // The tooltip is anchored at the info button, shifted by m_ToolTipOffset.
        tooltipScreen.SetInfo(this, m_InfoButton.transform, m_ToolTipOffset, title, localizedString);
    }

    private void OnDisconnectedFromServerEvent()
    {
        // Both a server disconnect event and a direct LostConnection call lead to the same popup.
        LostConnection();
    }

    public override void LostConnection()
    {
        base.LostConnection();

        // When the popup is closed, the analytics call records leaderboard to main menu, and the
        // main menu is opened only if it does not already exist.
        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok, (GenericPopup.EPopupResult result) => 
                                                                                                                                     {
                                                                                                                                         MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.LeaderboardScreen, EScreen.MainMenuScreen);
                                                                                                                                         if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
                                                                                                                                         {
                                                                                                                                             ShowScreenAndCloseCurrent(EScreen.MainMenuScreen);
                                                                                                                                         }
                                                                                                                                     });
    }
}
