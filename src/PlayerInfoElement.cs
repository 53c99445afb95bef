/*
 * A list row for one player. It loads the player's picture and name, and on click fills a shared
 * PlayerDetailInfoElement and positions it next to this row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class PlayerInfoElement : MonoBehaviour
{
    /// <summary>
    /// UI objects
    /// </summary>
    public Image m_ProfileImg;

    public TextMeshProUGUI m_NameText;
    private NordadexPlayer m_Player;
    public NordadexPlayer Player { get { return m_Player; } }

    /// <summary>
    /// The detail panel is shared and given by the caller, not owned by this row.
    /// </summary>
    private PlayerDetailInfoElement m_DetailInfo;
    private Vector3 m_PanelOffset;
    private bool m_CloseOnFriendOrClose;
    private RectTransform m_DummyPosPlayerDetail;
    /// <summary>
    /// Initialized the UI element with player data
    /// </summary>
    /// <param name="aPlayer"></param>
    public void SetPlayer(PlayerDetailInfoElement aDetailInfo, NordadexPlayer aPlayer, Vector3 aPanelOffset, bool aCloseOnFriendOrClose, RectTransform aDummyPosDetail)
    {
        m_Player = aPlayer;
        m_DummyPosPlayerDetail = aDummyPosDetail;
        m_DetailInfo = aDetailInfo;
        m_PanelOffset = aPanelOffset;
        m_CloseOnFriendOrClose = aCloseOnFriendOrClose;

        UpdatePlayerInfo();
    }

    private void CleanPlayerAvatarLoader()
    {
        PlayerAvatarLoader lPlayerImg = gameObject.GetComponent<PlayerAvatarLoader>();
        if (lPlayerImg != null)
        {
            Destroy(lPlayerImg);
        }
    }

    void OnDestroy()
    {
        m_Player = null;
    }

    private void UpdatePlayerInfo()
    {
        // Any previous loader is removed before a new one is added, so a reused row does not keep
        // the old player's loader.
        CleanPlayerAvatarLoader();

        if (m_Player != null)
        {
            PlayerAvatarLoader lPlayerImg = gameObject.AddComponent<PlayerAvatarLoader>();
            lPlayerImg.Init(m_Player.WWWPlayerID, m_ProfileImg, null);
        }

        m_NameText.text = m_Player.Name;
    }

    /// <summary>
    /// Hiding the row also hides the shared detail panel.
    /// </summary>
    public void UpdateDisplay(bool aShow)
    {
        gameObject.SetActive(aShow);
        if (!aShow)
        {
            m_DetailInfo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called when we click on the player element
    /// </summary>
    public void OnPlayerInfoClick()
    {
        // The panel is hidden first, and SetPlayer activates it again once it is filled.
        m_DetailInfo.gameObject.SetActive(false);
        m_DetailInfo.SetPlayer(m_Player, m_CloseOnFriendOrClose);
        // The offset is applied from this row's position, which requires the row to be a UI
        // element with a RectTransform.
        m_DetailInfo.SetPosition(m_PanelOffset, (RectTransform)transform, m_DummyPosPlayerDetail);
    }
}
