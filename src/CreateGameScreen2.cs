using allalor.screenmanager;
using CreatePlayerType = ECreatePlayerType;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateGameScreen2 : BaseScreen
{
    #region public enum

    public enum EPanelSubMenu
    {
        Expansions,
        AdvancedOptions,
        Options,
    }

    #endregion

    #region serialize fields

    [Header( "PANELS" )]
    [Header( "CREATE_GAME_SCREEN" )]
    [SerializeField]
    private ButtonAnimator m_ExpansionPanelAnimator = null;
    [SerializeField]
    private ButtonAnimator m_OptionPanelAnimator = null;
    [SerializeField]
    private ButtonAnimator m_AdvancedOptionPanelAnimator = null;

    [Header( "SLIDERS OPTIONS" )]
    public Slider m_WithFieldOptionSlider = null;
    public Slider m_DeadTileOptionSlider = null;
    public Slider m_RemaningOptionSlider = null;

    [Header( "Canvas" )]
    [SerializeField]
    private CanvasGroup m_ExpansionsCanvas = null;
    [SerializeField]
    private CanvasGroup m_AdvancedOptionsCanvas = null;
    [SerializeField]
    private CanvasGroup m_OptionsCanvas = null;

    [Header( "Expansion" )]
    public Transform m_ExpansionParent = null;
    public GameObject m_PrefabExpansion = null;
    public TextMeshProUGUI m_ExpTitleText = null;
    public TextMeshProUGUI m_ExpDescText = null;


    [SerializeField]
    private ToggleGroup mExpansionListToggleGroup;

    public EGameVersion m_ExpansionSelected { get; protected set; }

    public bool IsPrivateGame { get; set; } // private online or local only

    public Vector3 m_ToolTipOffset = default;

    public Transform m_PlayerParent = null;
    public GameObject m_PrefabPlayer = null;
    public CreatePlayerData[] m_PlayerTypeData = null;
    public Image m_SquareImage = null;
    public Image m_ShieldImage = null;
    public GameObject m_LockObj = null;
    public Button m_GoBtn = null;
    public Button m_BuyBtn = null;
    public Button m_TutoBtn = null;
    public GameObject[] m_KarmaLevelObj;

    protected List<CreateGameExpansion> m_ExpansionScript = new List<CreateGameExpansion>();

    protected List<CreateGamePlayer2> m_PlayerScriptActive = new List<CreateGamePlayer2>();
    protected List<CreateGamePlayer2> m_PlayerScriptInactive = new List<CreateGamePlayer2>();

    protected List<int> m_KarmaLevel = null;
    protected int m_CurrentKarmaLevel = 2;

    protected bool m_IsOnInit = false;
    protected bool m_RulesIsDisplay = false;

    #endregion

    #region MonoBehaviour

    protected override void Awake()
    {
        m_IsOnInit = true;

        base.Awake();

#if UNITY_IOS || UNITY_ANDROID
        EventSystem.current.pixelDragThreshold = DragThresholdUtility.GetOptimalDragThreshold();
        Debug.Log($"CreateGameScreen2 :: Awake : Optimal drag threshold = " + EventSystem.current.pixelDragThreshold + 
                  ", current screen dpi = " + Screen.dpi);
#endif

        m_ExpansionSelected = EGameVersion.Abbot;

        OnShowExpansionPanelClick();
        m_ExpansionPanelAnimator.Selected = true;

        com.zenmerix.Player velsavikPlayer = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
        InitKarma(velsavikPlayer);

        IAPStoreData iapStoreData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;

        StoreItem storeItem = null;
        foreach ( EGameVersion gameVersion in Enum.GetValues(typeof(EGameVersion)) )
        {
            if ( gameVersion == EGameVersion.None || gameVersion == EGameVersion.Last )
            {
                continue;
            }

            storeItem = null;
            storeItem = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(gameVersion);
            if ( storeItem == null )
            {
                if ( ApplicationManager.useDebugLog )
                {
                    Debug.LogError( "CreateGameScreen2::Awake store item is null" );
                }
                continue;
            }

            if ( !storeItem.CanBePurchased || !storeItem.VisibleOnStore )
            {
                continue;
            }

            GameObject obj = Instantiate(m_PrefabExpansion);
            CreateGameExpansion createGameExpansion = obj.GetComponent<CreateGameExpansion>();
            createGameExpansion.SetScreenInfo(this, storeItem, mExpansionListToggleGroup);
            obj.transform.SetParent(m_ExpansionParent);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            m_ExpansionScript.Add(createGameExpansion);
        }

        UpdateVisual(m_ExpansionSelected);

        InitializeOptions();

        m_IsOnInit = false;
    }

    private void InitializeOptions()
    {
        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields) && MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_FieldsActivated )
        {
            m_WithFieldOptionSlider.value = 1;
        }
        else
        {
            m_WithFieldOptionSlider.value = 0;
        }

        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.DeadTile) && MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_DeadTileActivated )
        {
            m_DeadTileOptionSlider.value = 1;
        }
        else
        {
            m_DeadTileOptionSlider.value = 0;
        }

        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.TileRemainingList) && MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_RemainingTileListActivated )
        {
            m_RemaningOptionSlider.value = 1;
        }
        else
        {
            m_RemaningOptionSlider.value = 0;
        }
    }

    #endregion

    #region methods

    public List<int> GetFriendsIdList()
    {
        List<int> friendIdList = new List<int>();
        for ( int i = 0; i < m_PlayerScriptActive.Count; i++ )
        {
            if ( m_PlayerScriptActive[i].CurrentPlayer != null && m_PlayerScriptActive[i].CurrentPlayer.VELSAVIKPlayer != null )
            {
                friendIdList.Add(m_PlayerScriptActive[i].CurrentPlayer.VELSAVIKPlayer.w_w_w_id);
            }
        }

        return ( friendIdList );
    }

    public void AddSlot(int a_PlayerNumber)
    {
        if ( m_PlayerScriptActive.Count == 6 )
        {
            if ( m_PlayerScriptActive[5].CreatePlayerType != CreatePlayerType.None )
            {
                m_PlayerScriptActive[5].Reset(a_PlayerNumber - 1);
            }
        }
        else
        {
            CreateGamePlayer2 script = m_PlayerScriptInactive[0];
            m_PlayerScriptInactive.RemoveAt(0);
            script.gameObject.SetActive(true);
            script.transform.SetAsLastSibling();
            script.Reset(a_PlayerNumber + 1);
            m_PlayerScriptActive.Add(script);
        }
        UpdateNumberOrder();
    }

    public void RemoveSlot(CreateGamePlayer2 a_GamePlayer)
    {
        bool replaceByNone = false;
        if ( m_PlayerScriptActive.Count == 6 )
        {
            if ( a_GamePlayer.m_PlayerNumberDigit == 6 )
            {
                if ( m_PlayerScriptActive[5].CreatePlayerType != CreatePlayerType.None )
                {
                    m_PlayerScriptActive[5].Reset(6);
                }
                UpdateNumberOrder();
                return;
            }

            if ( m_PlayerScriptActive[5].CreatePlayerType != CreatePlayerType.None )
            {
                replaceByNone = true;
            }
        }

        a_GamePlayer.gameObject.SetActive(false);
        m_PlayerScriptActive.Remove(a_GamePlayer);
        m_PlayerScriptInactive.Add(a_GamePlayer);

        if ( replaceByNone )
        {
            AddSlot(6);
        }
        UpdateNumberOrder();
    }

    public void UpdateNumberOrder()
	{
        for ( int i = 0; i < m_PlayerScriptActive.Count; i++ )
		{
            m_PlayerScriptActive[i].SetPlayerNumber(i + 1);
            if ( m_PlayerScriptActive[i].CreatePlayerType == CreatePlayerType.None )
            {
                m_PlayerScriptActive[i].m_PlayerNumber.enabled = false;
            }
            else
            {
                m_PlayerScriptActive[i].m_PlayerNumber.enabled = true;
            }
		}
        UpdateGoBtnEnable();
    }

    public void OnSelectExpansionInfo(EGameVersion aExpansion)
    {
        SetAmplitude(AmplitudeNavAction.create_game_display_expansion_info);

        m_ExpansionSelected = aExpansion;
        UpdateVisual(m_ExpansionSelected);
        switch ( aExpansion )
        {
            case EGameVersion.Abbot:
                {
                    m_TutoBtn.gameObject.SetActive(true);
                }
                break;
            case EGameVersion.River:
                {
                    m_TutoBtn.gameObject.SetActive(false);
                }
                break;
            case EGameVersion.InnsAndCathedrals:
                {
                    m_TutoBtn.gameObject.SetActive(true);
                }
                break;
            case EGameVersion.TradersAndBuilders:
                {
                    m_TutoBtn.gameObject.SetActive(false);
                }
                break;
            default:
                {
                    m_TutoBtn.gameObject.SetActive(false);
                }
                break;
        }
    }

    public virtual void OnSelectExpansion(EGameVersion aExpansion, bool aSelected)
    {
    }

    public void UpdateGoBtnEnable()
	{
        if ( m_GoBtn == null )
		{
            return;
		}
        m_GoBtn.interactable = ( m_PlayerScriptActive.Count >= 3 ) && true;
	}

    #endregion

    #region karma management

    protected virtual void InitKarma(com.zenmerix.Player aVelsavikPlayer)
    {
        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOnline )
        {
            int karmaLevel = 0;

            if ( m_KarmaLevelObj.Length != 0 )
            {
                m_KarmaLevel = new List<int>(MonoSingleton<GameManager>.Instance.m_KarmaLevel);
                for ( int i = ( m_KarmaLevel.Count - 1 ); i >= 0; i-- )
                {
                    if ( aVelsavikPlayer.karma >= m_KarmaLevel[i] )
                    {
                        karmaLevel = i;
                        break;
                    }
                    else
                    {
                        m_KarmaLevel.RemoveAt(i);
                    }
                }
            }

            int aKarmaLevel = MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_OnlineKarmaLevel;
            if ( m_KarmaLevel == null || aKarmaLevel >= m_KarmaLevel.Count || m_KarmaLevel[aKarmaLevel] > aVelsavikPlayer.karma )
            {
                aKarmaLevel = karmaLevel;
            }

            // show levels options
            SetKarmaLevel(aKarmaLevel);
        }
    }

    #endregion

    #region rank management

    protected virtual void InitRank(com.zenmerix.Player aVelsavikPlayer)
    {
    }

    #endregion

    #region panels management

    public void OnShowExpansionPanelClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_expansion_tab);
        ShowPanel(EPanelSubMenu.Expansions);
    }

    public void OnShowOptionPanelClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_tab);
        ShowPanel(EPanelSubMenu.Options);
    }

    public void OnShowAdvancedOptionPanelClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_advanced_option_tab);
        ShowPanel(EPanelSubMenu.AdvancedOptions);
    }

    protected virtual void ShowPanel(EPanelSubMenu aPanel)
    {
        // deactivate all before activation
        if ( m_ExpansionsCanvas != null )
        {
            m_ExpansionsCanvas.alpha = 0;
            m_ExpansionsCanvas.interactable = false;
            m_ExpansionsCanvas.blocksRaycasts = false;
            m_ExpansionPanelAnimator.Selected = false;
        }
        else if ( ApplicationManager.useDebugLog )
        {
            Debug.LogError("CreateGameScreen::ShowPanel ExpansionsCanvas is null");
        }

        if ( m_AdvancedOptionsCanvas != null )
        {
            m_AdvancedOptionsCanvas.alpha = 0;
            m_AdvancedOptionsCanvas.interactable = false;
            m_AdvancedOptionsCanvas.blocksRaycasts = false;
            m_AdvancedOptionPanelAnimator.Selected = false;
        }
        else if ( ApplicationManager.useDebugLog )
        {
            Debug.LogError("CreateGameScreen::ShowPanel AdvancedOptionsCanvas is null");
        }

        if ( m_OptionsCanvas != null )
        {
            m_OptionsCanvas.alpha = 0;
            m_OptionsCanvas.interactable = false;
            m_OptionsCanvas.blocksRaycasts = false;
            m_OptionPanelAnimator.Selected = false;
        }
        else if ( ApplicationManager.useDebugLog )
        {
            Debug.Log("CreateGameScreen::ShowPanel OptionsCanvas is null, create local game screen maybe");
        }

        // activate panel given
        switch ( aPanel )
        {
            case EPanelSubMenu.Expansions:
                {
                    m_ExpansionsCanvas.alpha = 1;
                    m_ExpansionsCanvas.interactable = true;
                    m_ExpansionsCanvas.blocksRaycasts = true;
                    m_ExpansionPanelAnimator.Selected = true;
                }
                break;
            case EPanelSubMenu.AdvancedOptions:
                {
                    m_AdvancedOptionsCanvas.alpha = 1;
                    m_AdvancedOptionsCanvas.interactable = true;
                    m_AdvancedOptionsCanvas.blocksRaycasts = true;
                    m_AdvancedOptionPanelAnimator.Selected = true;
                }
                break;
            case EPanelSubMenu.Options:
                {
                    m_OptionsCanvas.alpha = 1;
                    m_OptionsCanvas.interactable = true;
                    m_OptionsCanvas.blocksRaycasts = true;
                    m_OptionPanelAnimator.Selected = true;
                }
                break;
        }
    }

    #endregion

    #region options manager

    public void OnWithFieldOptionClicked()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_no_field);
        if ( m_WithFieldOptionSlider.value == 0 )
        {
            MonoSingleton<GameManager>.Instance.GameInfo.RemoveOption(EGameOption.Fields);
        }
        else
        {
            MonoSingleton<GameManager>.Instance.GameInfo.AddOption(EGameOption.Fields);

            if ( MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_HasSeenPlayWithFieldPopupOnce == false )
            {
                OnNoFieldInfoClick();
            }
        }
    }

    public void OnNoFieldInfoClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_no_field_info);
        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.PlayWithFieldPopup, EScreen.None, null, true);

        // we show the popup only once
        MonoSingleton<IglooSaveGameManager>.Instance.DataGamePrefs.m_HasSeenPlayWithFieldPopupOnce = true;
        SaveGamePrefs();
    }

    public void OnNoDeadTileOptionClicked()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_no_dead_tile);
        if ( m_DeadTileOptionSlider.value == 1 )
        {
            MonoSingleton<GameManager>.Instance.GameInfo.AddOption(EGameOption.DeadTile);
        }
        else
        {
            MonoSingleton<GameManager>.Instance.GameInfo.RemoveOption(EGameOption.DeadTile);
        }
    }

    public void OnNoDeadTileInfoClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_no_dead_tile_info);
        TooltipScreen popup = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FloatingTooltip, EScreen.None, null, true) as TooltipScreen;
        popup.SetInfo(this, m_DeadTileOptionSlider.transform, 
            m_ToolTipOffset, 
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_HUD_CREATE_GAME_GAMEPLAY_OPTIONS_DEAD_TILES"), 
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_HUD_CREATE_GAME_GAMEPLAY_OPTIONS_DEAD_TILES_MESSAGE"));
    }

    public void OnRemaningTileOptionClicked()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_remaning_tile);
        if ( m_RemaningOptionSlider.value == 1 )
        {
            MonoSingleton<GameManager>.Instance.GameInfo.AddOption(EGameOption.TileRemainingList);
        }
        else
        {
            MonoSingleton<GameManager>.Instance.GameInfo.RemoveOption(EGameOption.TileRemainingList);
        }
    }

    public void OnRemaningTileInfoClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_remaning_tile_info);
        TooltipScreen popup = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.FloatingTooltip, EScreen.None, null, true) as TooltipScreen;
        popup.SetInfo(this, m_RemaningOptionSlider.transform,
            m_ToolTipOffset, 
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_HUD_CREATE_GAME_GAMEPLAY_OPTIONS_REMAINING_TILES_LIST"), 
            LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_HUD_CREATE_GAME_GAMEPLAY_OPTIONS_REMAINING_TILES_MESSAGE"));
    }

    #endregion

    #region advanced options 

    public void OnKarmaClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_option_minimum_karma);
        SetKarmaLevel((m_CurrentKarmaLevel + 1) % m_KarmaLevel.Count);

    }

    #endregion


    #region rules

    public void OnRulesClick()
    {
        SetAmplitude(AmplitudeNavAction.create_game_expansion_rules);
        RuleScreenInfos rsi = new RuleScreenInfos();

        switch ( m_ExpansionSelected )
        {
            case EGameVersion.Abbot:
                rsi.m_ExpansionOpen = ERulesType.AbbotRules;
                break;
            case EGameVersion.River:
                rsi.m_ExpansionOpen = ERulesType.RiverRules;
                break;
            case EGameVersion.InnsAndCathedrals:
                rsi.m_ExpansionOpen = ERulesType.InnsCathRules;
                break;
            case EGameVersion.TradersAndBuilders:
                rsi.m_ExpansionOpen = ERulesType.TradersBuildersRules;
                break;
            default:
                rsi.m_ExpansionOpen = ERulesType.MainRules;
                break;
        }

        rsi.m_JustCloseScreen = true;
        rsi.m_CallbackClose = delegate
        {
            EnableScreenCameras();
            m_RulesIsDisplay = false;
        };

        MonoSingleton<ScreenManager>.Instance.RemoveAllScreen( new List<EScreen>(){ EScreen.CreateLocalGame, EScreen.CreateOnlineGame });
        EScreen createGameScreen = EScreen.None;
        if ( MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.CreateLocalGame) )
        {
            createGameScreen = EScreen.CreateLocalGame;
        }
        else if ( MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.CreateOnlineGame) )
        {
            createGameScreen = EScreen.GameListScreen;
        }
        else if ( MonoSingleton<ScreenManager>.Instance.ScreenExist(EScreen.GameFilterScreen) )
        {
            createGameScreen = EScreen.GameFilterScreen;
        }

        MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.RulesScreen, createGameScreen, rsi, true);
        m_RulesIsDisplay = true;
        DisableScreenCameras();
    }
    #endregion

    #region secure

    public void OnTutorialClick()
    {
        OnSecureClick(delegate 
        {
            if ( ( m_ExpansionSelected == EGameVersion.Abbot ) || ( m_ExpansionSelected == EGameVersion.InnsAndCathedrals ) )
            {
                GenericPopup.Show("CARC_UI_GENERIC_TUTORIAL_POPUP_DESC", ELocalizationSection.UI_HUD,
                "CARC_UI_GENERIC_TUTORIAL_POPUP_TITLE", ELocalizationSection.UI_HUD,
                GenericPopup.EPopupButtons.YesNo,
                delegate (GenericPopup.EPopupResult result)
                {
                    if ( result == GenericPopup.EPopupResult.Yes )
                    {
                        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.CreateLocalGame, AmplitudeNavAction.yes, AmplitudeOtherAction.not_applicable);
                        if ( m_ExpansionSelected == EGameVersion.Abbot )
                        {
                            MonoSingleton<GameManager>.Instance.LoadTuto();
                        }
                        else
                        {
                            MonoSingleton<GameManager>.Instance.LoadLHTuto();
                        }
                    }
                    else
                    {
                        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.TutorialConfirmationPopup, EScreen.CreateOnlineGame, AmplitudeNavAction.no, AmplitudeOtherAction.not_applicable);
                        UnlockInputs();
                    }
                });
            }
        });
    }

    public void OnBuyClick()
    {
        OnSecureClick(delegate 
        {
            EScreen displayScreen = EScreen.CreateLocalGame;
            if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOnline )
            {
                displayScreen = EScreen.CreateOnlineGame;
            }

            MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, displayScreen, EScreen.ConfirmationBuyPopUp, AmplitudeNavAction.shop, AmplitudeOtherAction.not_applicable);
            MonoSingleton<AmplitudeManager>.Instance.ShopStart(AmplitudeShopEntryPoint.purchasable_item, m_ExpansionSelected);
            ShowScreenAndCloseCurrent(EScreen.ConfirmationBuyPopUp, true, new object[]{ m_ExpansionSelected, IsPrivateGame }, true);
        });
    }

    #endregion

    #region tools

    #region Level management

    protected void SetKarmaLevel(int aLevel)
    {
        if ( m_KarmaLevelObj == null )
        {
            return;
        }

        Color color = KarmaUtil.GetColorByKarmaLevel(aLevel);
        for ( int i = 0; i < m_KarmaLevelObj.Length; i++ )
        {
            m_KarmaLevelObj[i].SetActive(i <= aLevel);
            m_KarmaLevelObj[i].GetComponent<Image>().color = color;
        }

        m_CurrentKarmaLevel = aLevel;
    }

    #endregion

    private void UpdateVisual(EGameVersion aExpansion)
    {
        IAPStoreData iapStoreData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;
        StoreItem storeItem = MonoSingleton<CarcaStoreDataManager>.Instance.GetStoreItem(aExpansion);
        
        m_SquareImage.sprite = storeItem.Img;
        m_ShieldImage.sprite = storeItem.Logo;

        ( m_ExpTitleText.gameObject.GetComponent<AutoLocalizationTMP>() ).SetNewKey(storeItem.TitleKey, ELocalizationSections.ESections.UI_HUD);
        ( m_ExpDescText.gameObject.GetComponent<AutoLocalizationTMP>() ).SetNewKey(storeItem.DescKey, ELocalizationSections.ESections.UI_HUD);

        m_LockObj.SetActive(!iapStoreData.IsBuy(aExpansion));
        m_BuyBtn.interactable = !iapStoreData.IsBuy(aExpansion);
    }

    protected void MakeGameInfoPlayer()
    {
        if ( ApplicationManager.useDebugLog )
        {
            Debug.Log("ONLINE CreateGameScreen2::MakeGameInfoPlayer private:" + IsPrivateGame);
        }

        int playerStart = 0;

        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOnline && !IsPrivateGame )
        {
            playerStart = 1;
        }

        for ( int i = playerStart; i < m_PlayerScriptActive.Count; i++ )
        {
            if ( m_PlayerScriptActive[i].CreatePlayerType != CreatePlayerType.None )
            {
                if ( IsPrivateGame )
                {
                    MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(m_PlayerScriptActive[i].CurrentPlayer, i);
                }
                else
                {
                    MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(m_PlayerScriptActive[i].CreatePlayerType, m_PlayerScriptActive[i].m_PlayerName.text, -1, m_PlayerScriptActive[i].CurrentPlayer.WWWPlayerID, i);
                }
            }
        }
    }

    protected virtual void SaveGamePrefs()
    {
        List<int> gameVersions = new List<int>();
        foreach ( EGameVersion gameVersion in Enum.GetValues(typeof(EGameVersion)) )
        {
            if ( MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag((int)gameVersion) )
            {
                gameVersions.Add((int)gameVersion);
            }
        }
        MonoSingleton<IglooSaveGameManager>.Instance.SaveGamePrefs(MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.DeadTile), MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.Fields), MonoSingleton<GameManager>.Instance.GameInfo.IsOptionEnabled(EGameOption.TileRemainingList), gameVersions);
    }

    #endregion

    private void SetAmplitude(AmplitudeNavAction aAmplitudeOtherAction)
	{
        if ( m_IsOnInit )
            return;

        EScreen originScreen = EScreen.CreateLocalGame;
        if ( MonoSingleton<GameManager>.Instance.GameInfo.IsOnline )
        {
            originScreen = EScreen.CreateOnlineGame;
        }
        MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, originScreen, aAmplitudeOtherAction, AmplitudeOtherAction.not_applicable);
    }
}
