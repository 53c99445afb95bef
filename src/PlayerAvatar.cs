/*
 * Shows a player's avatar image with an optional presence dot. The Init methods resolve a player,
 * reuse or add a PlayerAvatarLoader on the same GameObject, and get the sprite back through the
 * SetAvatar callback. Reset removes that loader and hides the image. Update polls on an unscaled
 * timer to recolor the dot, but only while ActiveOnlineDot has enabled it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatar : MonoBehaviour
{
    [SerializeField]
    private Image m_PlayerAvatarImage;
    [SerializeField]
    private GameObject m_MaskAvatarImage;
    [SerializeField]
    private Image m_OnlineDot;

    /// <summary>
    /// Interval in seconds between dot refreshes.
    /// </summary>
    private float m_UpdateDotTimer = 0.5f;
    /// <summary>
    /// Unscaled time gathered since the last refresh.
    /// </summary>
    private float m_UpdateDotTime = 0;

    private com.zenmerix.Player m_Player = null;

    private bool m_UseOnlineDot = false;
    public bool UseOnlineDot { get { return m_UseOnlineDot; } }

    void Start()
    {
        // The dot starts with the offline color until the first refresh decides.
        if (m_OnlineDot != null)
        {
            m_OnlineDot.color = MonoSingleton<GameManager>.Instance.m_DotOfflineColor;
        }

        UpdateOnlineDot();
    }

    void Update()
    {
        // Unscaled time keeps the dot refreshing even when Time.timeScale is 0.
        m_UpdateDotTime += Time.unscaledDeltaTime;
        if (m_UpdateDotTime >= m_UpdateDotTimer)
        {
            // Subtracting keeps any overshoot, so 0.52 leaves 0.02 and the next refresh comes 0.48
            // seconds later.
            m_UpdateDotTime -= m_UpdateDotTimer;
            UpdateOnlineDot();
        }
    }

    /// <summary>
    /// Init My Avatar from the current soft picture
    /// </summary>
    public void InitMyAvatar(bool aUseOnlineDot)
    {
        // With no connected player, the avatar is cleared instead of loaded.
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
        {
            com.zenmerix.Player lMyPlayer = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
            InitAvatar(lMyPlayer, aUseOnlineDot);
        }
        else
        {
            Reset();
        }
    }

    public void InitAvatar(int aWWWId, bool aUseOnlineDot)
    {
        m_Player = null;
        m_Player = MonoSingleton<GameManager>.Instance.GameInfo.GetVelsavikPlayerByWWWId(aWWWId);

        // The id is not known in GameInfo, so the image is still loaded by id, but m_Player stays
        // null and the dot falls back to the offline color.
        if (m_Player == null)
        {
            ActiveOnlineDot(aUseOnlineDot);
            Reset();

            PlayerAvatarLoader lPlayerImg = gameObject.AddComponent<PlayerAvatarLoader>();
            lPlayerImg.Init(aWWWId, null, SetAvatar);
             
            return;
        }

        InitAvatar(m_Player, aUseOnlineDot);
    }

    /// <summary>
    /// Init the player Avatar.
    /// </summary>
    public void InitAvatar(com.zenmerix.Player aPlayer, bool aUseOnlineDot)
    {
        m_Player = aPlayer;

        ActiveOnlineDot(aUseOnlineDot);
                
        if (m_Player != null)
        {

            // An existing loader is reused, so calling this again retargets it rather than
            // stacking components.
            PlayerAvatarLoader lPlayerImg = gameObject.GetComponent<PlayerAvatarLoader>();
            if (lPlayerImg == null)
            {
                lPlayerImg = gameObject.AddComponent<PlayerAvatarLoader>();
            }
            lPlayerImg.Init(m_Player.w_w_w_id, null, SetAvatar);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Reset the image displayed to our the default one
    /// </summary>
    public void Reset()
    {
        PlayerAvatarLoader lPlayerImg = gameObject.GetComponent<PlayerAvatarLoader>();
        if (lPlayerImg != null)
        {
            Destroy(lPlayerImg);
        }

        // Clears the sprite and hides both the image and its mask.
        m_PlayerAvatarImage.sprite = null;
        m_MaskAvatarImage.SetActive(false);
        m_PlayerAvatarImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loader callback. A null sprite leaves the previous sprite in place and hides the mask, while
    /// the image itself is shown.
    /// </summary>
    private void SetAvatar(Sprite aAvatar)
    {
        m_PlayerAvatarImage.gameObject.SetActive(true);
        m_MaskAvatarImage.SetActive(true);
        if (aAvatar != null)
        {
            m_PlayerAvatarImage.sprite = aAvatar;
        }
        else
        {
            m_MaskAvatarImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Active/Disable the online dot
    /// </summary>
    /// <param name="aActive"></param>
    public void ActiveOnlineDot(bool aActive)
    {
        m_UseOnlineDot = aActive;

        if (m_OnlineDot != null)
        {
            // The dot's parent is toggled too, so any frame around the dot hides with it.
            m_OnlineDot.transform.parent.gameObject.SetActive(m_UseOnlineDot);
            m_OnlineDot.gameObject.SetActive(m_UseOnlineDot);
        }
        else
        {
            // Without a dot image, the flag is forced off so that UpdateOnlineDot returns at its
            // first check.
            m_UseOnlineDot = false;
        }
    }

    /// <summary>
    /// Update the dot color depending on the presence status of the player
    /// </summary>
    private void UpdateOnlineDot()
    {
        // The dot is recolored only when it is enabled, assigned and active itself.
        if (!m_UseOnlineDot)
        {
            return;
        }

        if (m_OnlineDot == null)
        {
            return;
        }

        if (!m_OnlineDot.gameObject.activeSelf)
        {
            return;
        }

        // check my player
        if (m_Player != null && MonoSingleton<NordadexManager>.Instance != null)
        {
            com.zenmerix.Player lMyPlayer = MonoSingleton<NordadexManager>.Instance.GetMyPlayer();
            bool lIsMyPlayer = false;

            if (lMyPlayer != null)
            {
                lIsMyPlayer = m_Player.w_w_w_id == lMyPlayer.w_w_w_id;

                if (lIsMyPlayer)
                {
                    m_OnlineDot.color = MonoSingleton<GameManager>.Instance.m_DotOnlineColor;
                    return;
                }
            }

            //check status to Main lobby
            if (MonoSingleton<NordadexManager>.Instance.GameInfo != null)
            {
                // Presence is looked up first among the game's players, then in the main lobby.
                NordadexPlayer lPlayer = MonoSingleton<NordadexManager>.Instance.GameInfo.GetPlayerWithWWWId(m_Player.w_w_w_id);
                if (lPlayer == null)
                {
                    // So let's try to get his status from the main lobby chat session
                    lPlayer = MonoSingleton<NordadexManager>.Instance.GameInfo.GetMainLobbyPlayer(m_Player.w_w_w_id);
                }
                if (lPlayer != null)
                {
                    // Any presence other than Absent counts as online.
                    m_OnlineDot.color = lPlayer.Presence != EPlayerPresence.Absent ? MonoSingleton<GameManager>.Instance.m_DotOnlineColor : MonoSingleton<GameManager>.Instance.m_DotOfflineColor;
                    return;
                }
                else
                {
                    // With no presence entry at all, the player's is_active flag decides.
                    m_OnlineDot.color = m_Player.is_active ? MonoSingleton<GameManager>.Instance.m_DotOnlineColor : MonoSingleton<GameManager>.Instance.m_DotOfflineColor;
                    return;
                }
            }
        }

        // Reached when m_Player is null, the Nordadex manager instance is null, or its GameInfo is
        // null.
        m_OnlineDot.color = MonoSingleton<GameManager>.Instance.m_DotOfflineColor;
    }
}
