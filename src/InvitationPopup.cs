/*
 * Popup for an incoming game invitation. SetGameDetails fills the title, player count, clock,
 * rank, karma stars and expansion/option indicators, and subscribes to the decline event. Accept
 * and Cancel share mBlockInputs so only one answer is handled at a time. Each runs inside
 * OnSecureClick and, when connected, marks the invite answered and removes the screen; otherwise a
 * connection error popup closes it. OnDestroy declines any invite still unanswered and removes it
 * from the displayed-popup list.
 */
using UnityEngine;
using

UnityEngine.UI;
using TMPro;
using com.zenmerix.async;
using allalor.screenmanager;

public class InvitationPopup : BaseScreen
{
  public Image           m_RobotHotSwapImage;
  public Image           m_FriendPresentImage;
  public TextMeshProUGUI m_TitleText;
  public TextMeshProUGUI m_PlayerCountText;
  public TextMeshProUGUI m_PlayerClockText;
  public TextMeshProUGUI m_MinRankText;
  public GameObject[]    m_KarmaLevelObj;
  public GameObject      m_ExpansionPrefab;
  public Transform       m_ExpansionParent;

  [SerializeField]
  private Image          mFieldsOption;

  [SerializeField]
  private Image          mDeadTileOption;

  [SerializeField]
  private Image          mTileListOption;

  private long m_GameId;

  private bool mBlockInputs;

  private bool m_HasBeenAnswered;

  public long GameId
  {
    get {
      return m_GameId;
    }
  }

  public void SetGameDetails(GameConfiguration aGameConfiguration, string aInviterName,
                             long aGameId, int aNbPlayers)
  {
    // The inviter name is stored on the shared manager, outside this popup.
    MonoSingleton<NordadexManager>.Instance.VelsavikManager.m_LastInviterName = aInviterName;

    mBlockInputs = false;

    // Removed again in OnDestroy, on cancel, on an opponent decline and in the network error
    // callback.
    MonoSingleton<GenericEventManager>.Instance.AddListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite,
                                                                                       OnOpponentDeclinedInvite);
    m_RobotHotSwapImage.color = MonoSingleton<GameManager>.Instance.m_RobotSwapInactiveColor;
    m_TitleText.text = string.Format(LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD,
                                                                     "CARC_UI_CREATE_ONLINE_GAME_INVITATION_POPUP_MESSAGE"),
                                     aInviterName);
    m_PlayerCountText.text = aNbPlayers.ToString();

    m_PlayerClockText.text = TimeSpanUtil.GetTimeText(System.TimeSpan.FromSeconds(aGameConfiguration.timeout),
                                                      EPlayerClockTimeFormat.HighestDivisibleMaxIsDays);
    // A minimum rank of 0 shows a "no restriction" or "unranked" text depending on rated.
    // Otherwise the label is followed by the value, for example the label plus " 1200".
    if(aGameConfiguration.min_rankscore == 0)
    {
      m_MinRankText.text = string.Empty;
      if(aGameConfiguration.rated){
        m_MinRankText.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_NO_RESTRICT");
      }else{
        m_MinRankText.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_UNRANKED");
      }
    }else{
      m_MinRankText.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_CREATE_ONLINE_GAME_OPTIONS_MIN_RANK_LABEL")+ " " + aGameConfiguration.min_rankscore;
    }

    // The star rating picks one colour for every star. Star i is active when min_karma reaches
    // GameManager.m_KarmaLevel[i], so that array needs at least as many entries as
    // m_KarmaLevelObj.
    int karmaLevel = KarmaUtil.Get5StarRatingByKarmaLevel(aGameConfiguration.min_karma);
    Color karmaColor = KarmaUtil.GetColorByKarmaLevel(karmaLevel);
    for (int i = 0; i < m_KarmaLevelObj.Length; i++)
    {
      m_KarmaLevelObj[i].SetActive(aGameConfiguration.min_karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
      m_KarmaLevelObj[i].GetComponent<Image>().color = karmaColor;
    }
    m_GameId = aGameId;

    InitOptions(aGameConfiguration);
  }

  private void InitOptions(GameConfiguration aConfiguration)
  {
    CarcGameConfigurationData data = (CarcGameConfigurationData)MonoSingleton<GameManager>.Instance.GameInfo.ExtractGameData(aConfiguration);

    // One icon is instantiated for each EGameVersion value whose bit is set in the configuration's
    // version mask.
    MaskFlag expansionFlag = new MaskFlag();
    expansionFlag.FlagValue = (int)data.GameVersions;
    foreach (EGameVersion expansion in System.Enum.GetValues(typeof(EGameVersion)))
    {
      if(!expansionFlag.HasFlag((int)expansion)){
        continue;
      }
      var newElement = Instantiate(m_ExpansionPrefab) as GameObject;
      newElement.transform.SetParent(m_ExpansionParent);
      newElement.transform.localScale = Vector3.one;
      newElement.transform.localPosition = Vector3.zero;
      ExpansionIcon expansionIcon = newElement.GetComponent<ExpansionIcon>();
      expansionIcon.SetExpansion(expansion);
    }

    MaskFlag flag = new MaskFlag();
    flag.FlagValue = (int)data.GameOptions;
    // Each option image is coloured with the active or inactive colour according to its bit in the
    // options mask.
    SetOption(mFieldsOption, flag.HasFlag((int)EOptionCarcassone.RealFarmer));
    SetOption(mDeadTileOption, flag.HasFlag((int)EOptionCarcassone.ExplicitDeadTile));
    SetOption(mTileListOption, flag.HasFlag((int)EOptionCarcassone.TileList));
  }

  private void SetOption(Image aImage, bool aActive)
  {
    if(aActive){
      aImage.color = MonoSingleton<GameManager>.Instance.m_RobotSwapActiveColor;
    }else{
      aImage.color = MonoSingleton<GameManager>.Instance.m_RobotSwapInactiveColor;
    }
  }

  protected override void OnDestroy()
  {
    mBlockInputs = false;
    if(MonoSingleton<GenericEventManager>.Instance != null){
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite,
                                                                                            OnOpponentDeclinedInvite);
    }
    // A popup closed without an answer declines the invite. The flag is set first so this runs at
    // most once.
    if(!m_HasBeenAnswered){
      m_HasBeenAnswered = true;
      MonoSingleton<NordadexManager>.Instance.VelsavikManager.DeclineGameInvite(m_GameId);
      MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveInviteGameFromListDisplayedPopup(m_GameId);
    }
    base.OnDestroy();
  }

  public void OnOkClick()
  {
    // Ignores further clicks until the current answer finishes or fails.
    if(mBlockInputs)
      return;

    mBlockInputs = true;

    OnSecureClick( () => {
      if(MonoSingleton<ConnectionManager>.Instance.Connected){
        // Marked answered before removal so OnDestroy does not also decline.
        m_HasBeenAnswered = true;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.AcceptGameInvite(m_GameId);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
      }else{
        mBlockInputs = false;
        NetworkError();
      }
    });
  }

  public void OnCancelClick()
  {
    if(mBlockInputs)
      return;

    mBlockInputs = true;

    OnSecureClick( () => {
      if(MonoSingleton<ConnectionManager>.Instance.Connected){
        m_HasBeenAnswered = true;
        // Unsubscribed before declining, so a later decline event no longer reaches this popup.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite,
                                                                                              OnOpponentDeclinedInvite);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.DeclineGameInvite(m_GameId);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveInviteGameFromListDisplayedPopup(m_GameId);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
      }else{
        mBlockInputs = false;
        NetworkError();
      }
    });
  }

  private void OnOpponentDeclinedInvite(InvitationAnsweredRequest aInvitationAnsweredRequest)
  {
    // Reached when the decline event fires for this popup's subscription. It stops listening,
    // shows an error and closes.
    mBlockInputs = false;
    MonoSingleton<GenericEventManager>.Instance.RemoveListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite,
                                                                                          OnOpponentDeclinedInvite);
    GenericPopup.Show("CARC_ERROR_GENERIC_DECLINE_INVITE",
                      ELocalizationSection.Error_msg,
                      GenericPopup.EPopupButtons.Ok);

    MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
  }

  /// <summary>
  /// Closes the screen through OnSecureClick without setting m_HasBeenAnswered, so OnDestroy sends
  /// the decline.
  /// </summary>
  private void OnDeclineInvite()
  {
    mBlockInputs = false;
    OnSecureClick( () => {
      MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    });
  }

  private void NetworkError()
  {
    mBlockInputs = false;
    // Whatever button is pressed, the callback unsubscribes and closes this popup.
    GenericPopup.Show("CARC_ERROR_MAIN_MENU_POPUP_NO_CONNECTION",
                      ELocalizationSection.Error_msg,
                      GenericPopup.EPopupButtons.Ok,
                      (GenericPopup.EPopupResult resultCallback) => {
      MonoSingleton<GenericEventManager>.Instance.RemoveListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite,
                                                                                            OnOpponentDeclinedInvite);
      MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    });
  }
}
