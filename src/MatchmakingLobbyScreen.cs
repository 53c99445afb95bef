/*
 * Runs a matchmaking lobby screen with two panels: the seats of the current game, and player lists
 * for friends, ignores and the main lobby that the tabs switch between. Start registers global
 * event listeners and fills the seats from GameInfo.PlayersBySlotIndex. It then creates one shared
 * detail panel and either loads the game at once, if a start event already exists, or waits for
 * OnLoadGameNow. Friend, ignore and main-lobby events rebuild the matching lists from GameInfo,
 * and the search text filters the current tab's list. When the lobby fills, the client whose
 * connected player id is 1 assigns colours and sends the start; LoadOnlineGame then shows a
 * countdown whose end loads the game. UnregisterEvents removes all nine listeners this screen can
 * add.
 */
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine;
using com.zenmerix;
using TMPro;
using System;
using com.zenmerix.@async;
using UnityEngine.UI;

/// <summary>
/// SetIsChat must be called before Start runs, because Start reads m_IsChatScreen once to choose
/// the title and the opening tab.
/// </summary>
public class MatchmakingLobbyScreen : BaseScreen
{
    public GameObject m_PlayerListParent;
    public Transform m_PlayerObjParent;
    public GameObject m_PlayerObj;
    public GameObject m_PlayerDetailInfoObj;
    public Transform m_PlayerDetailInfoParent;
    /// <summary>
    /// Indexed by the int value of EMatchmakingLobbyTab in SetTab, so the array order must follow
    /// the enum: Friend 0, Ignore 1, MainLobby 2, GameLobby 3.
    /// </summary>
    public Animator[] m_TabAnimator;
    public GameObject m_LobbyParent;
    /// <summary>
    /// Seat objects: seat i is filled from the i-th entry of PlayersBySlotIndex, and
    /// SortLobbyPlayerList then reorders them on screen.
    /// </summary>
    public MatchmakingLobbyPlayer[] m_LobbyPlayerObj;
    public TextMeshProUGUI m_PlayerConnectedText;
    /// <summary>
    /// The search reads this text, not m_FriendSearchInput, and both are cleared together when a
    /// search is cancelled.
    /// </summary>
    public TextMeshProUGUI m_FriendSearch;
    public TMP_InputField m_FriendSearchInput;
    /// <summary>
    /// Handed unchanged to every PlayerInfoElement in AddPlayer.
    /// </summary>
    public Vector3 m_Offset;
    public GameObject m_MatchmakingTab;
    public AutoLocalizationTMP m_ScreenTitle;

    /// <summary>
    /// A single detail panel shared by every list entry; it is created in Start before the first
    /// SetTab or list rebuild, since both use it.
    /// </summary>
    private PlayerDetailInfoElement m_PlayerDetailInfoScript;

    /// <summary>
    /// Each list holds the entries of one tab, and GetPlayerList maps a tab to its list; GameLobby
    /// has no list.
    /// </summary>
    private List<PlayerInfoElement> m_IgnorePlayers = new List<PlayerInfoElement>();
    private List<PlayerInfoElement> m_FriendPlayers = new List<PlayerInfoElement>();
    private List<PlayerInfoElement> m_LobbyPlayers = new List<PlayerInfoElement>();

    /// <summary>
    /// Starting on GameLobby makes the SetTab(GameLobby) call in Start return right after the
    /// animators, with no search reset or list toggling.
    /// </summary>
    private EMatchmakingLobbyTab m_CurrentTab = EMatchmakingLobbyTab.GameLobby;

    /// <summary>
    /// While true, every list rebuild re-runs the name filter so new entries respect the search.
    /// </summary>
    private bool m_SearchOn;
    private bool m_IsChatScreen;
    /// <summary>
    /// Last online count written to the label, so Update touches the text only when the count
    /// changes.
    /// </summary>
    private int m_PlayerConnected;

    public Button m_BackButton;

    [SerializeField]
    private RectTransform m_DummyPosPlayerDetail;

    [SerializeField]
    private GameObject m_NoResultSearch;

    /// <summary>
    /// Maps a private game owner's w_w_w_id to the Time.time when the owner was first found missing
    /// from the main lobby list.
    /// </summary>
    private Dictionary<int, float> mPrivateGameUsersTimeout;

    /// <summary>
    /// Stops a second leave confirmation from opening while one is shown; only a No answer sets it
    /// back to false.
    /// </summary>
    private bool m_IsShowingLobbyLeaveConfirmPopup = false;

    public void SetIsChat()
    {
        m_IsChatScreen = true;
    }

    /// <summary>
    /// Orders the seats on screen in three groups: active seats holding a player with an id other
    /// than -1, sorted by LocalPlayerID; active seats that are empty or have id -1; then inactive
    /// seats. Example: A inactive, B with id -1, C with LocalPlayerID 2 and D with LocalPlayerID 1
    /// get sibling indices D 0, C 1, B 2, A 3.
    /// </summary>
    private void SortLobbyPlayerList()
    {
        var pList = new List<MatchmakingLobbyPlayer>();
        var nList = new List<MatchmakingLobbyPlayer>();
        var hList = new List<MatchmakingLobbyPlayer>();

        for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
        {
            if (!m_LobbyPlayerObj[i].gameObject.activeSelf)
            {
                hList.Add(m_LobbyPlayerObj[i]);
                continue;
            }

            var player = m_LobbyPlayerObj[i].GetPlayer();

            if(player == null || player.VELSAVIKPlayer == null || player.VELSAVIKPlayer.id == -1)
            {
                nList.Add(m_LobbyPlayerObj[i]);
            }
            else
            {
                pList.Add(m_LobbyPlayerObj[i]);
            }
        }

        // GetPlayer() is dereferenced without a check here because pList only receives seats that
        // passed the null and id tests above.
        pList.Sort((MatchmakingLobbyPlayer p1, MatchmakingLobbyPlayer p2) => { return p1.GetPlayer().LocalPlayerID.CompareTo(p2.GetPlayer().LocalPlayerID); });

        List<MatchmakingLobbyPlayer> finalList = new List<MatchmakingLobbyPlayer>();
        finalList.AddRange(pList);
        finalList.AddRange(nList);
        finalList.AddRange(hList);

        for (int i = 0; i < finalList.Count; i++)
        {
            // Setting the sibling index in list order is what moves the seat in the parent's
            // layout.
            finalList[i].GetComponent<RectTransform>().SetSiblingIndex(i);
        }

        return;
    }

    // Use this for initialization
    void Start()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " MatchmakingLobbyScreen::Start");

        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnMatchMakingLobbyFull, OnMatchMakingLobbyFull);
        MonoSingleton<GenericEventManager>.Instance.AddListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite, OnDeclineInvite);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnFriendChanged, UpdateFriendIgnoreList);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnIgnoreChanged, UpdateFriendIgnoreList);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnUpdateMainLobbyPlayerList, UpdateMainLobbyPlayerList);
        MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedLobby);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);

        // Created before UpdateMainLobbyPlayerList runs further down, which reads and writes this
        // map.
        mPrivateGameUsersTimeout = new Dictionary<int, float>();
        
        // The local game info is reset first, and only then marked online, so the reset cannot
        // undo the flag.
        MonoSingleton<GameManager>.Instance.ResetLocalGameInfo();
        MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = true;

        ShowLobby();

        // Copies the dictionary values in enumeration order; seat i takes the i-th value, and
        // seats past the player count are hidden.
        List<NordadexPlayer> players = new List<NordadexPlayer>();
        foreach (KeyValuePair<int, NordadexPlayer> kvp in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
        {
            players.Add(kvp.Value);
        }

        for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
        {
            if (i < players.Count)
            {
                m_LobbyPlayerObj[i].gameObject.SetActive(true);
                m_LobbyPlayerObj[i].SetPlayer((CarcPlayer)players[i]);
            }
            else
            {
                m_LobbyPlayerObj[i].gameObject.SetActive(false);
            }
        }

        SortLobbyPlayerList();

        // The detail panel must exist before SetTab, which hides it, and before the list rebuilds,
        // which pass it to each entry.
        GameObject obj = Instantiate(m_PlayerDetailInfoObj);
        obj.transform.SetParent(m_PlayerDetailInfoParent);
        m_PlayerDetailInfoScript = obj.GetComponent<PlayerDetailInfoElement>();

        if (m_IsChatScreen)
        {
            // Chat mode hides the matchmaking tab and opens the main lobby list. Because
            // m_CurrentTab starts as GameLobby, this SetTab runs its full switch.
            m_ScreenTitle.SetNewKey("CARC_UI_CHAT_INGAME_POPUP_TITLE", ELocalizationSections.ESections.UI_HUD);
            m_MatchmakingTab.SetActive(false);
            SetTab(EMatchmakingLobbyTab.MainLobby);
        }
        else
        {
            m_ScreenTitle.SetNewKey("CARC_UI_MATCHMAKING_LOBBY_TITLE", ELocalizationSections.ESections.UI_HUD);
            SetTab(EMatchmakingLobbyTab.GameLobby);
        }

        // Lists are built after the tab is chosen so that AddPlayer shows only the entries of the
        // current tab.
        UpdateMainLobbyPlayerList();
        
        UpdateFriendIgnoreList();

        // A start event can already be present when the screen opens; in that case the countdown
        // and load start right away instead of waiting for OnLoadGameNow.
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetStartGameEvent() != null)
        {
            if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_PRIVATE_LOBBY MatchmakingLobbyScreen::Start : Game has already been started, load game now!");
            LoadOnlineGame();
        }
        else
        {
            if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_PRIVATE_LOBBY MatchmakingLobbyScreen::Start AddListener");
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnLoadGameNow, LoadOnlineGame);
            // Private games also listen for the user game list and request it for the current
            // game_id, so OnReceiveUserGameList can update seat presence.
            if (MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate)
            {
                MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveUserGameList);
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.ServerConnection.WhatsNewPussycat(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id);
            }
        }

        StartCoroutine(Wait_CleanScreen());
    }

    /// <summary>
    /// BackGround is attached first so that it exists when RemoveAllScreen runs with a list naming
    /// it together with this lobby, the loading, generic and countdown popups.
    /// </summary>
    protected override void CleanScreen() {

        base.CleanScreen();

        if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.BackGround))
        {
            MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.BackGround);
        }
        
        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen(new List<EScreen>{ EScreen.BackGround, EScreen.MatchMakingScreen, EScreen.LoadingPopup, EScreen.PopUpScreen, EScreen.CountdownPopup });
    }

    /// <summary>
    /// Clears the waiting-for-private-start flag and removes a countdown popup still on screen;
    /// each singleton Instance is null-checked before use.
    /// </summary>
    protected override void OnDestroy()
    {
        if (ApplicationManager.useDebugLog) Debug.Log("DEV_PRIVATE_START MatchmakingLobbyScreen::OnDestroy");
        if (MonoSingleton<NordadexManager>.Instance != null)
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsWaitingForStartPrivateGame = false;
        }

        if (MonoSingleton<ScreenManager>.Instance != null && MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.CountdownPopup))
        {
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(EScreen.CountdownPopup);
        }

        base.OnDestroy();
    }

    protected override void UnregisterEvents()
    {
        base.UnregisterEvents();

        if (MonoSingleton<GenericEventManager>.Instance != null)
        {
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnMatchMakingLobbyFull, OnMatchMakingLobbyFull);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite, OnDeclineInvite);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnFriendChanged, UpdateFriendIgnoreList);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnIgnoreChanged, UpdateFriendIgnoreList);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnLoadGameNow, LoadOnlineGame);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnUpdateMainLobbyPlayerList, UpdateMainLobbyPlayerList);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedLobby);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnDisconnectedFromServerEvent, OnDisconnectedFromServerEvent);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveUserGameList);
        }
    }

    /// <summary>
    /// For a private game outside chat mode, leaving needs a Yes/No confirmation; in every other
    /// case the screen goes back at once.
    /// </summary>
    public void OnBackClick()
    {
        if (!m_IsChatScreen && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.configuration.@private)
        {

            if (!m_IsShowingLobbyLeaveConfirmPopup)
            {
                m_IsShowingLobbyLeaveConfirmPopup = true;
                GenericPopup.Show("CARC_UI_MATCHMAKING_LOBBY_CONFIRM_LEAVE_POPUP", ELocalizationSection.UI_HUD, string.Empty, ELocalizationSection.UI_HUD,
                    GenericPopup.EPopupButtons.YesNo, (GenericPopup.EPopupResult result) =>
                    {
                        if (result == GenericPopup.EPopupResult.Yes)
                        {
                            // The back button is made non-interactable once the lobby is full or
                            // the game is loading, so a Yes given after that does nothing.
                            if (m_BackButton.interactable)
                            {
                                DoBack();
                            }
                        }
                        else
                        {
                            m_IsShowingLobbyLeaveConfirmPopup = false;
                        }
                    });
            }
        }
        else
        {
            DoBack();
        }
    }

    /// <summary>
    /// Inside OnSecureClick: quits the lobby or game and resets GameInfo, then returns to the
    /// previous screen if possible, else to the main menu, reporting the navigation in either case.
    /// </summary>
    private void DoBack()
    {
        OnSecureClick(() =>
        {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
            MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");

            if (CanComeBackToLastScreen())
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MatchMakingScreen, GetLastScreen(), AmplitudeNavAction.back);
                ShowLastScreenAndCloseCurrent();
            }
            else
            {
                MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.MatchMakingScreen, EScreen.MainMenuScreen, AmplitudeNavAction.back);
                ShowScreenAndCloseCurrent(EScreen.MainMenuScreen);
            }
        });
    }

    /// <summary>
    /// Each tab handler reports the navigation, shows the matching panel and then calls SetTab. The
    /// explicit panel switch still matters when SetTab returns early for a tab that is already
    /// selected.
    /// </summary>
    public void OnIgnoreListClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow : AmplitudeScreen.not_applicable, m_ScreenHide : EScreen.MatchMakingScreen, AmplitudeNavAction.ignores_filter_list, AmplitudeOtherAction.not_applicable);
        ShowPlayerList();
        SetTab(EMatchmakingLobbyTab.Ignore);
    }

    public void OnFavoriteListClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow: AmplitudeScreen.not_applicable, m_ScreenHide: EScreen.MatchMakingScreen, AmplitudeNavAction.favorites_filter_list, AmplitudeOtherAction.not_applicable);
        ShowPlayerList();
        SetTab(EMatchmakingLobbyTab.Friend);
    }

    public void OnAllPlayerListClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow: AmplitudeScreen.not_applicable, m_ScreenHide: EScreen.MatchMakingScreen, AmplitudeNavAction.players_filter_list, AmplitudeOtherAction.not_applicable);
        ShowPlayerList();
        SetTab(EMatchmakingLobbyTab.MainLobby);
    }

    public void OnLobbyClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow: AmplitudeScreen.not_applicable, m_ScreenHide: EScreen.MatchMakingScreen, AmplitudeNavAction.lobby_tab, AmplitudeOtherAction.not_applicable);
        ShowLobby();
        SetTab(EMatchmakingLobbyTab.GameLobby);
    }

    /// <summary>
    /// Filters the current tab with the typed text and sets m_SearchOn, so later rebuilds keep the
    /// filter.
    /// </summary>
    public void OnSearchPlayerClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow: AmplitudeScreen.not_applicable, m_ScreenHide: EScreen.MatchMakingScreen, AmplitudeNavAction.chat_search_player, AmplitudeOtherAction.not_applicable);
        m_NoResultSearch.SetActive(false);
        InternalSearch(false);
        m_SearchOn = true;
    }

    public void OnCancelSearchPlayerClick()
    {
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, m_ScreenShow: AmplitudeScreen.not_applicable, m_ScreenHide: EScreen.MatchMakingScreen, AmplitudeNavAction.chat_cancel_search_player, AmplitudeOtherAction.not_applicable);
        CancelSearchPlayerClick();
    }

    /// <summary>
    /// Clears both search fields and re-runs the filter: an empty query is contained in every name,
    /// so every entry of the current tab is shown again.
    /// </summary>
    private void CancelSearchPlayerClick()
    {
        m_FriendSearchInput.text = string.Empty;
        m_FriendSearch.text = string.Empty;
        InternalSearch(true);
        m_SearchOn = false;
        m_NoResultSearch.SetActive(false);
    }

    /// <summary>
    /// Acts only when the declined invitation's game_id matches the current game. It shows the
    /// error popup, clears the waiting flag, resets GameInfo and moves to the online menu.
    /// </summary>
    private void OnDeclineInvite(InvitationAnsweredRequest aInvitationAnsweredRequest)
    {
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence != null
         && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null
         && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id == aInvitationAnsweredRequest.game_id)
        {
            string text = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_GENERIC_DECLINE_INVITE"));
            GenericPopup.Show(text, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, null);
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsWaitingForStartPrivateGame = false;
            MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
            ShowScreenAndCloseCurrent(EScreen.OnlineMenuScreen, false, null, true);
        }
    }

    /// <summary>
    /// Does nothing for GameLobby, whose list is null. Matching ignores case and trims the query,
    /// so "Bo " matches "Bob".
    /// </summary>
    private void InternalSearch(bool aCancelSearch)
    {
        List<PlayerInfoElement> playerList = GetPlayerList(m_CurrentTab);

        if (playerList == null)
        {
            return;
        }

        // A query of zero or one character still filters, but it is treated as a cancel so the
        // no-result panel stays hidden. For example, "z" with no match hides every entry without
        // showing that panel.
        if (m_FriendSearch.text.Length <= 1 && !aCancelSearch)
        {
            aCancelSearch = true;
        }

        bool findSomeone = false;
        bool contain = false;
        PlayerInfoElement obj = null;

        for (int i = 0; i < playerList.Count; i++)
        {
            obj = playerList[i];
            contain = obj.Player.Name.ToLower().Contains(m_FriendSearch.text.ToLower().Trim());

            // Each entry is told whether it matched and is shown only if it did.
            obj.UpdateDisplay(contain);
            obj.gameObject.SetActive(contain);

            if (contain)
            {
                findSomeone = true;
            }
        }

        if (!aCancelSearch && !findSomeone)
        {
            m_NoResultSearch.SetActive(true);
        }
        else
        {
            m_NoResultSearch.SetActive(false);
        }
    }

    private void ShowLobby()
    {
        m_PlayerListParent.SetActive(false);
        m_LobbyParent.SetActive(true);
    }

    private void ShowPlayerList()
    {
        m_PlayerListParent.SetActive(true);
        m_LobbyParent.SetActive(false);
    }

    /// <summary>
    /// The listener is removed first so the handler runs at most once per screen. If
    /// ConnectedPlayer is set, the back button is disabled and each seat receives its slot's
    /// VELSAVIKPlayer.
    /// </summary>
    private void OnMatchMakingLobbyFull()
    {
        if (ApplicationManager.useDebugLog) Debug.Log("DEV_PRIVATE_START MatchmakingLobbyScreen::OnMatchMakingLobbyFull");
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnMatchMakingLobbyFull, OnMatchMakingLobbyFull);
        
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            m_BackButton.interactable = false;

            List<NordadexPlayer> players = new List<NordadexPlayer>();
            foreach (KeyValuePair<int, NordadexPlayer> kvp in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
            {
                players.Add(kvp.Value);
            }

            for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
            {
                if (i < players.Count)
                {
                    m_LobbyPlayerObj[i].PlayerJoinedLobby(players[i].VELSAVIKPlayer);
                }
            }

            // Only the client whose connected player has id 1 builds the start events; other
            // clients only update their seats here.
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.id == 1)
            {
                MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.MakeEventVersion();

                int choosenColor = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_FavoriteColor;
                int color = -1;
                // Colours 0 to 5 without the favourite form the pool for the other players. Each
                // draw removes its colour, so no two players share one. Example: favourite 2
                // leaves {0,1,3,4,5}, and three other players take three distinct colours, leaving
                // two.
                List<int> colorsList = new List<int> { 0, 1, 2, 3, 4, 5 };
                colorsList.Remove(choosenColor);
                colorsList.ShuffleWithSeed(-1);
                
                for (int i = 0; i < MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.players.Count; i++)
                {
                    com.zenmerix.Player p = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[i];

                    // The player with id 1 always gets the favourite colour, which was removed
                    // from the pool above.
                    if (p.id == 1)
                        color = choosenColor;
                    else
                    {
                        color = colorsList[UnityEngine.Random.Range(0, colorsList.Count)];
                        colorsList.Remove(color);
                    }

                    MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AddPickColorEvent(p.id, color);
                    CarcPlayer pl = MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerByLocalId(p.id) as CarcPlayer;
                    // The colour number indexes GameManager.m_PlayerColor, so the player's visible
                    // colour matches the pick-colour event just added.
                    pl.PlayerColor = MonoSingleton<GameManager>.Instance.m_PlayerColor[color];
                }

                (MonoSingleton<NordadexManager>.Instance.GameInfo.GameState as CarcGameState).AddFirstPlayerEvent(1);
                // Sent after the pick-colour events and the first-player event naming id 1, so the
                // start goes out with every colour already assigned.
                MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.SendStartGame();
            }
        }
        else
        {
            Debug.LogError("MatchmakingLobbyScreen::OnMatchMakingLobbyFull ConnectedPlayer is null");
        }
    }

    /// <summary>
    /// Refreshes the seats, clears the waiting flag and disables back. It then removes its own
    /// listener so the countdown is attached only once, and that countdown calls
    /// OnCountdownCompleted when it closes.
    /// </summary>
    private void LoadOnlineGame()
    {
        if (ApplicationManager.useDebugLog) Debug.Log("DEV_PRIVATE_START MatchmakingLobbyScreen::LoadOnlineGame");
        List<NordadexPlayer> players = new List<NordadexPlayer>();
        foreach (KeyValuePair<int, NordadexPlayer> kvp in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
        {
            players.Add(kvp.Value);
        }
        for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
        {
            if (i < players.Count)
            {
                m_LobbyPlayerObj[i].PlayerJoinedLobby(players[i].VELSAVIKPlayer);
            }
        }
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsWaitingForStartPrivateGame = false;
        m_BackButton.interactable = false;

        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnLoadGameNow, LoadOnlineGame);

        CountdownPopup.SCountdownPopupConfig lConfig;
        lConfig.mClosureCallback = OnCountdownCompleted;
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.CountdownPopup, EScreen.None, lConfig);
    }

    /// <summary>
    /// This screen is removed before the game loads.
    /// </summary>
    private void OnCountdownCompleted()
    {
        MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(this);
        MonoSingleton<GameManager>.Instance.LoadGame();
    }

    /// <summary>
    /// Polls the online count every frame. Because m_PlayerConnected starts at 0, a count of 0
    /// leaves the label text untouched until the count changes.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (m_PlayerConnected != MonoSingleton<NordadexManager>.Instance.AmountOnlinePlayers)
        {
            m_PlayerConnected = MonoSingleton<NordadexManager>.Instance.AmountOnlinePlayers;
            m_PlayerConnectedText.text = MonoSingleton<NordadexManager>.Instance.AmountOnlinePlayers.ToString();
        }
    }

    /// <summary>
    /// Rebuilds both the friend and the ignore list on either change event, so both stay current.
    /// </summary>
    private void UpdateFriendIgnoreList()
    {
        UpdatePlayerList(MonoSingleton<GameManager>.Instance.GameInfo.Friends, ref m_FriendPlayers, EMatchmakingLobbyTab.Friend);
        UpdatePlayerList(MonoSingleton<GameManager>.Instance.GameInfo.Ignores, ref m_IgnorePlayers, EMatchmakingLobbyTab.Ignore);
    }

    /// <summary>
    /// Rebuilds the main lobby list, then checks whether a private game's owner is still in it.
    /// </summary>
    private void UpdateMainLobbyPlayerList()
    {
        UpdatePlayerList(MonoSingleton<GameManager>.Instance.GameInfo.MainLobbyPlayers, ref m_LobbyPlayers, EMatchmakingLobbyTab.MainLobby);
        UpdatePlayerLobby(MonoSingleton<GameManager>.Instance.GameInfo.MainLobbyPlayers);
    }

    /// <summary>
    /// Destroys every old entry, clears the list and creates one entry per player. If a search is
    /// on, the filter is then re-applied to the current tab with the no-result panel kept hidden.
    /// </summary>
    private void UpdatePlayerList(List<NordadexPlayer> aPlayerList, ref List<PlayerInfoElement> aObjList, EMatchmakingLobbyTab aTab)
    {
        for (int i = 0; i < aObjList.Count; i++)
        {
            // Unity's overloaded comparison also counts a destroyed object as null, so an entry
            // destroyed elsewhere reaches the warning instead of Destroy.
            if (aObjList[i].gameObject != null)
            {
                Destroy(aObjList[i].gameObject);
            }
            else
            {
                Debug.LogWarning("MatchmakingLobbyScreen::UpdatePlayerList -> try to destroy object null");
            }
        }

        aObjList.Clear();

        for (int i = 0; i < aPlayerList.Count; i++)
        {
            AddPlayer(aPlayerList[i], ref aObjList, aTab);
        }

        if (m_SearchOn)
        {
            InternalSearch(true);
        }
    }

    /// <summary>
    /// Runs only when the main lobby list is updated, not every frame. For a private game joined by
    /// someone other than players[0], it tracks whether the owner is still in the main lobby list;
    /// for a non-private game it clears the map.
    /// </summary>
    private void UpdatePlayerLobby(List<NordadexPlayer> aPlayerList)
    {
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.configuration.@private)
            {
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id != MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[0].w_w_w_id
                    && m_BackButton.interactable == true)  // this test is to check we are in lobby and not in lobby we quit
                {
                    Debug.Log("ONLINE MatchmakingLobbyScreen::UpdatePlayerLobby on private game, check owner is already connect");
                    int ownerId = MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[0].w_w_w_id;
                    for (int i = 0; i < aPlayerList.Count; i++)
                    {
                        if (aPlayerList[i].VELSAVIKPlayer.w_w_w_id == ownerId)
                        {
                            // The owner is present, so any pending absence time is dropped and the
                            // countdown starts over the next time the owner goes missing.
                            if (mPrivateGameUsersTimeout.ContainsKey(ownerId))
                            {
                                mPrivateGameUsersTimeout.Remove(ownerId);
                            }
                            return;
                        }
                    }

                    // The first update that finds the owner missing records the time, and a later
                    // update at least 3 seconds after that leaves the lobby. Example: missing at
                    // 10.0, an update at 12.0 does nothing, and one at 13.5 calls
                    // OwnerPrivateGameLeftLobby.
                    if (mPrivateGameUsersTimeout.ContainsKey(ownerId))
                    {
                        if (Time.time - mPrivateGameUsersTimeout[ownerId] >= 3f)
                        {
                            OwnerPrivateGameLeftLobby(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[0]);
                        }
                    }
                    else
                    {
                        mPrivateGameUsersTimeout.Add(ownerId, Time.time);
                    }
                }
            }
            else
            {
                mPrivateGameUsersTimeout.Clear();
            }
        }
        else
        {
            Debug.LogError("MatchmakingLobbyScreen::UpdatePlayerLobby ConnectedPlayer == null");
        }
    }

    /// <summary>
    /// Skips the local player. Each entry is parented under m_PlayerObjParent with its scale and
    /// position reset, gets true as the fourth SetPlayer argument for the friend and ignore tabs,
    /// and is visible only if its tab is current.
    /// </summary>
    private void AddPlayer(NordadexPlayer aPlayer, ref List<PlayerInfoElement> aList, EMatchmakingLobbyTab aTab)
    {
        if (aPlayer.IsMe())
        {
            return;
        }

        GameObject obj = Instantiate(m_PlayerObj);
        obj.transform.SetParent(m_PlayerObjParent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        PlayerInfoElement infoObj = obj.GetComponent<PlayerInfoElement>();
        aList.Add(infoObj);
        infoObj.SetPlayer(m_PlayerDetailInfoScript, aPlayer, m_Offset, aTab == EMatchmakingLobbyTab.MainLobby ? false : true, m_DummyPosPlayerDetail);
        infoObj.gameObject.SetActive(m_CurrentTab == aTab);
    }

    /// <summary>
    /// Updates the tab animators even when the tab is unchanged, then returns early.
    /// </summary>
    private void SetTab(EMatchmakingLobbyTab aTab)
    {
        for (int i = 0; i < m_TabAnimator.Length; i++)
        {
            m_TabAnimator[i].SetBool("Selected", i == (int)aTab);
        }

        if (m_CurrentTab == aTab)
        {
            return;
        }

        // The search is cancelled while m_CurrentTab is still the old tab, so the old list is
        // unfiltered just before it is hidden.
        CancelSearchPlayerClick();

        m_PlayerDetailInfoScript.gameObject.SetActive(false);
        // Example: going from Friend to GameLobby hides the friend entries;
        // GetPlayerList(GameLobby) returns null, so nothing is shown from a list, and the lobby
        // panel is switched on.
        ActivatePlayerList(GetPlayerList(m_CurrentTab), false);
        m_CurrentTab = aTab;
        ActivatePlayerList(GetPlayerList(m_CurrentTab), true);

        if (m_CurrentTab == EMatchmakingLobbyTab.GameLobby)
        {
            ShowLobby();
        }
        else
        {
            ShowPlayerList();
        }
    }

    /// <summary>
    /// Accepts null so that the GameLobby tab, which has no list, can pass through SetTab.
    /// </summary>
    private void ActivatePlayerList(List<PlayerInfoElement> aPlayerList, bool aActivate)
    {
        if (aPlayerList == null)
        {
            return;
        }

        for (int i = 0; i < aPlayerList.Count; i++)
        {
            aPlayerList[i].gameObject.SetActive(aActivate);
        }
    }

    private List<PlayerInfoElement> GetPlayerList(EMatchmakingLobbyTab aTab)
    {
        switch (aTab)
        {
            case EMatchmakingLobbyTab.Friend:
                return m_FriendPlayers;
            case EMatchmakingLobbyTab.Ignore:
                return m_IgnorePlayers;
            case EMatchmakingLobbyTab.MainLobby:
                return m_LobbyPlayers;
            default:
                return null;
        }
    }

    /// <summary>
    /// In a private game the joining player is passed to every seat object. The seats are re-sorted
    /// for every game, so a seat that gains a valid player moves into the first group.
    /// </summary>
    private void OnPlayerJoinedLobby(com.zenmerix.Player aPlayer)
    {
        if (MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate)
        {
            for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
            {
                m_LobbyPlayerObj[i].PlayerJoinedLobby(aPlayer);
            }
        }
        SortLobbyPlayerList();
    }

    /// <summary>
    /// Formats the decline message with the owner's name, shows it, resets GameInfo and moves to
    /// the online menu.
    /// </summary>
    private void OwnerPrivateGameLeftLobby(com.zenmerix.Player aPlayer)
    {
        string text = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.Error_msg, "CARC_ERROR_GENERIC_DECLINE_INVITE"), aPlayer.name);
        GenericPopup.Show(text, ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, (GenericPopup.EPopupResult result) => { });

        MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
        ShowScreenAndCloseCurrent(EScreen.OnlineMenuScreen, false, null, true);
    }

    private void OnDisconnectedFromServerEvent()
    {
        LostConnection();
    }

    /// <summary>
    /// Private games only. Each seat gets presence data from the player in the same slot, and seats
    /// whose slot has no player or no VELSAVIKPlayer are left unchanged.
    /// </summary>
    private void OnReceiveUserGameList()
    {
        if (MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate)
        {
            List<NordadexPlayer> players = new List<NordadexPlayer>();
            foreach (KeyValuePair<int, NordadexPlayer> kvp in MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex)
            {
                players.Add(kvp.Value);
            }
            if(m_LobbyPlayerObj != null)
            {
                for (int i = 0; i < m_LobbyPlayerObj.Length; i++)
                {
                    if (i < players.Count && players[i] != null && players[i].VELSAVIKPlayer != null)
                    {
                        m_LobbyPlayerObj[i].UpdatePresence(players[i].VELSAVIKPlayer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// All listeners are removed before the popup so no lobby event can run after the connection is
    /// lost. The OK button opens the main menu only if it does not already exist.
    /// </summary>
    public override void LostConnection()
    {
        base.LostConnection();

        UnregisterEvents();

        GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION", ELocalizationSection.Error_msg, GenericPopup.EPopupButtons.Ok,
          (GenericPopup.EPopupResult result) =>
          {
              MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, EScreen.ConnectionLostPopup, EScreen.MainMenuScreen, AmplitudeNavAction.back);
              if (!MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.MainMenuScreen))
              {
                  ShowScreenAndCloseCurrent(EScreen.MainMenuScreen);
              }
          });
    }

    /// <summary>
    /// The declaration order gives the int values that index m_TabAnimator in SetTab.
    /// </summary>
    private enum EMatchmakingLobbyTab
    {
        Friend,
        Ignore,
        MainLobby,
        /// <summary>
        /// The only tab with no PlayerInfoElement list; it shows the seat panel instead.
        /// </summary>
        GameLobby,
    }
}
