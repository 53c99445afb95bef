/*
 * A player detail panel with a top and a bottom layout, each holding its own copy of the texts,
 * karma marks and friend/ignore buttons; SetPosition shows one of them. SetPlayer fills both
 * copies and subscribes to the friend and ignore change events. OnCloseClick unsubscribes, hides
 * the panel and runs the close callback. The friend and ignore handlers pass the player's id to
 * the Velsavik manager. Button visibility then follows the change events through
 * UpdateFriendIgnoreList.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class PlayerDetailInfoElement : MonoBehaviour
{
    public TextMeshProUGUI m_NameText;
    public TextMeshProUGUI m_Ranking;
    public TextMeshProUGUI m_Ranking_Top;
    public TextMeshProUGUI m_GamePlayed;
    public TextMeshProUGUI m_GamePlayed_Top;
    public Image m_OnlineDot;
    public Image m_ProfileImage;
    public Button m_FriendBtn;
    public Button m_FriendBtn_Top;
    public Button m_IgnoreBtn;
    public Button m_IgnoreBtn_Top;
    public Button m_UnFriendBtn;
    public Button m_UnFriendBtn_Top;
    public Button m_UnIgnoreBtn;
    public Button m_UnIgnoreBtn_Top;
    public GameObject[] m_KarmaObj;
    public GameObject[] m_KarmaObj_Top;

    private NordadexPlayer m_Player;
    private RectTransform m_RT;

    /// <summary>
    /// The RectTransform is fetched on first access and cached.
    /// </summary>
    public RectTransform RT
    {
        get
        {
            if (m_RT == null)
            {
                m_RT = GetComponent<RectTransform>();
            }
            return m_RT;
        }
    }

    [SerializeField]
    private GameObject m_Top;
    [SerializeField]
    private GameObject m_Bottom;
    private RectTransform m_Parent;
    /// <summary>
    /// When true, the friend and ignore handlers hide the panel after acting.
    /// </summary>
    private bool m_CloseOnFriendOrIgnore;
    private Action CloseButtonAction;
    [SerializeField]
    private PlayerAvatar m_PlayerAvatar;


    /// <summary>
    /// Display info about a player
    /// </summary>
    /// <param name="aPlayer"></param>
    /// <param name="aCloseOnFriendOrIgnore"></param>
    public void SetPlayer(NordadexPlayer aPlayer, bool aCloseOnFriendOrIgnore)
    {
        // These listeners are removed in OnCloseClick.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnFriendChanged, UpdateFriendIgnoreList);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnIgnoreChanged, UpdateFriendIgnoreList);

        this.m_Player = aPlayer;
        this.m_CloseOnFriendOrIgnore = aCloseOnFriendOrIgnore;

        // Friend and ignore status both mean the lookup by WWWPlayerID returned non-null.
        bool lIsFriend = MonoSingleton<GameManager>.Instance.GameInfo.GetFriend(aPlayer.WWWPlayerID) != null;
        bool lIsIgnore = MonoSingleton<GameManager>.Instance.GameInfo.GetIgnore(aPlayer.WWWPlayerID) != null;

        // Scale and local position are reset so that SetPosition starts from a known state.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;

        m_NameText.text = aPlayer.Name;

        // For an ignored player, rank and games played in both layouts show the localized NA
        // string.
        if (lIsIgnore)
        {
            m_Ranking.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_NA");
            m_GamePlayed.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_NA");
            m_Ranking_Top.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_NA");
            m_GamePlayed_Top.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "CARC_UI_GENERIC_NA");
        }
        else
        {
            // The "0" format rounds the score to a whole number, so 1234.6 shows as "1235".
            m_Ranking.text = aPlayer.VELSAVIKPlayer.rank_score.ToString("0");
            m_GamePlayed.text = aPlayer.VELSAVIKPlayer.nb_games.ToString();
            m_Ranking_Top.text = aPlayer.VELSAVIKPlayer.rank_score.ToString("0");
            m_GamePlayed_Top.text = aPlayer.VELSAVIKPlayer.nb_games.ToString();
        }

        // One color taken from the karma rating tints every mark. Mark i shows when karma is at
        // least m_KarmaLevel[i], so with thresholds 0, 20, 40, 60, 80 a karma of 45 shows three
        // marks. m_KarmaObj_Top and m_KarmaLevel need at least m_KarmaObj.Length entries.
        int lRatingLevel = KarmaUtil.Get5StarRatingByKarmaLevel(aPlayer.VELSAVIKPlayer.karma);
        Color lKarmaColor = KarmaUtil.GetColorByKarmaLevel(lRatingLevel);

        for (int i = 0; i < m_KarmaObj.Length; i++)
        {
            m_KarmaObj[i].SetActive(aPlayer.VELSAVIKPlayer.karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
            m_KarmaObj_Top[i].SetActive(aPlayer.VELSAVIKPlayer.karma >= MonoSingleton<GameManager>.Instance.m_KarmaLevel[i]);
            m_KarmaObj[i].GetComponent<Image>().color = lKarmaColor;
            m_KarmaObj_Top[i].GetComponent<Image>().color = lKarmaColor;
        }


        m_OnlineDot.color = m_Player.Presence == EPlayerPresence.Absent ? MonoSingleton<GameManager>.Instance.m_DotOfflineColor : MonoSingleton<GameManager>.Instance.m_DotOnlineColor;

        // The loader is reused if present and draws straight into m_ProfileImage with no callback.
        PlayerAvatarLoader lAvatarImg = gameObject.GetComponent<PlayerAvatarLoader>();
        if (lAvatarImg == null)
        {
            lAvatarImg = gameObject.AddComponent<PlayerAvatarLoader>();
        }
        lAvatarImg.Init(aPlayer.WWWPlayerID, m_ProfileImage, null);

        gameObject.SetActive(true);

        // In each pair, exactly one of Friend/UnFriend and one of Ignore/UnIgnore is shown.
        m_FriendBtn.gameObject.SetActive(!lIsFriend);
        m_IgnoreBtn.gameObject.SetActive(!lIsIgnore);
        m_UnFriendBtn.gameObject.SetActive(lIsFriend);
        m_UnIgnoreBtn.gameObject.SetActive(lIsIgnore);

        m_FriendBtn_Top.gameObject.SetActive(!lIsFriend);
        m_IgnoreBtn_Top.gameObject.SetActive(!lIsIgnore);
        m_UnFriendBtn_Top.gameObject.SetActive(lIsFriend);
        m_UnIgnoreBtn_Top.gameObject.SetActive(lIsIgnore);

        if (aPlayer != null && aPlayer.VELSAVIKPlayer != null)
        {
            // The embedded avatar is loaded without its online dot, because this panel colors
            // m_OnlineDot itself.
            m_PlayerAvatar.InitAvatar(aPlayer.VELSAVIKPlayer, false);
        }
    }

    /// <summary>
    /// Set the panel position on the screen
    /// </summary>
    /// <param name="aOffset"></param>
    public void SetPosition(Vector3 aOffset, RectTransform aParent, RectTransform aDummyPosPlayerDetail)
    {
        m_Parent = aParent;

        // World position is the parent's position plus the offset, or the offset alone when there
        // is no parent.
        transform.position = (m_Parent == null ? Vector3.zero : m_Parent.position) + aOffset;

        // At or above the dummy's height the bottom layout shows, and below it the top layout
        // shows, so exactly one is active.
        m_Bottom.SetActive(transform.position.y >= aDummyPosPlayerDetail.position.y);
        m_Top.SetActive(transform.position.y < aDummyPosPlayerDetail.position.y);
    }

    public void SetCloseButtonEventHandler(Action aOnCloseButtonTriggerAction)
    {
        CloseButtonAction = aOnCloseButtonTriggerAction;
    }

    public void OnCloseClick()
    {
        // Unsubscribes the handlers that SetPlayer added.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnFriendChanged, UpdateFriendIgnoreList);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnIgnoreChanged, UpdateFriendIgnoreList);

        gameObject.SetActive(false);

        // The callback runs after the panel is already hidden.
        if (CloseButtonAction != null)
        {
            CloseButtonAction();
        }
    }

    public void OnUnFriendClick()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveFriend(m_Player.WWWPlayerID);
        // Unfriend, friend and ignore each send an analytics event, while unignore does not.
        MonoSingleton<AmplitudeManager>.Instance.FriendManagement(AmplitudeFriendAction.remove);

        // This only hides the panel. It does not unsubscribe the listeners or run the close
        // callback.
        if (m_CloseOnFriendOrIgnore)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnUnIgnoreClick()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.RemoveIgnore(m_Player.WWWPlayerID);

        if (m_CloseOnFriendOrIgnore)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnFriendClick()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.AddFriend(m_Player.WWWPlayerID);
        MonoSingleton<AmplitudeManager>.Instance.FriendManagement(AmplitudeFriendAction.add);

        if (m_CloseOnFriendOrIgnore)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnIgnoreClick()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.AddIgnore(m_Player.WWWPlayerID);
        MonoSingleton<AmplitudeManager>.Instance.FriendManagement(AmplitudeFriendAction.ignore);

        if (m_CloseOnFriendOrIgnore)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the friend and ignore change events by re-querying both lists for the shown player.
    /// </summary>
    void UpdateFriendIgnoreList()
    {
        m_FriendBtn.gameObject.SetActive(MonoSingleton<GameManager>.Instance.GameInfo.GetFriend(m_Player.WWWPlayerID) == null);
        m_FriendBtn_Top.gameObject.SetActive(MonoSingleton<GameManager>.Instance.GameInfo.GetFriend(m_Player.WWWPlayerID) == null);

        m_IgnoreBtn.gameObject.SetActive(MonoSingleton<GameManager>.Instance.GameInfo.GetIgnore(m_Player.WWWPlayerID) == null);
        m_IgnoreBtn_Top.gameObject.SetActive(MonoSingleton<GameManager>.Instance.GameInfo.GetIgnore(m_Player.WWWPlayerID) == null);

        m_UnFriendBtn.gameObject.SetActive(!m_FriendBtn.gameObject.activeSelf);
        // Each Un button mirrors the bottom Friend or Ignore button, so the bottom buttons must be
        // set before these lines.
        m_UnFriendBtn_Top.gameObject.SetActive(!m_FriendBtn.gameObject.activeSelf);

        m_UnIgnoreBtn.gameObject.SetActive(!m_IgnoreBtn.gameObject.activeSelf);
        m_UnIgnoreBtn_Top.gameObject.SetActive(!m_IgnoreBtn.gameObject.activeSelf);
    }

    /// <summary>
    /// Sets interactability of the friend and ignore buttons only, in both layouts.
    /// </summary>
    void SetactiveBtn(bool aActive)
    {
        m_FriendBtn.interactable = aActive;
        m_IgnoreBtn.interactable = aActive;
        m_FriendBtn_Top.interactable = aActive;
        m_IgnoreBtn_Top.interactable = aActive;
    }
}
