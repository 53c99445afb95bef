/*
 * Serializable holders for scoreboard UI: a stats column description, and a player row whose
 * SetPlayer binds a CarcPlayer to its name, colour, score and avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class ScoreboardStatsColomnSlot
{
    public EScoreType m_ScroreType;
    public string m_TextId;
    public Sprite m_Icon;
}

[System.Serializable]
public class ScoreboardPlayerSlot
{
    public Image FlagImage;
    public TextMeshProUGUI PlayerName;
    public Image AiImage;
    public TextMeshProUGUI PlayerScore;
    public RectTransform WinnerHighlight;
    public TextMeshProUGUI PlayerRankTxt;
    public GameObject PlayerSlotObj;

    public Animator Animator;
    public CanvasGroup CanvasGroup;

    [SerializeField]
    private PlayerAvatar Avatar;
    public CarcPlayer Player { get; private set; }

    /// <summary>
    /// Reads the transform of the serialized Avatar, so Avatar has to be assigned in the inspector.
    /// </summary>
    public Transform AvatarTransform
    {
        get
        {
            return Avatar.transform;
        }
    }

    /// <summary>
    /// The connected player is attached to a matching human CarcPlayer before InitAvatar reads
    /// VELSAVIKPlayer, so the avatar can use it. The score text always restarts at 0.
    /// </summary>
    public void SetPlayer(CarcPlayer aPlayer)
    {
        Player = aPlayer;

        // First checks if the local player was no linked to carc player
        if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null &&
            aPlayer.WWWPlayerID == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id &&
            aPlayer.Agent.PlayerType == EPlayerType.Human)
        {
            aPlayer.SetVELSAVIKPlayer(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer);
        }

        Avatar.InitAvatar(aPlayer.VELSAVIKPlayer, false);

        PlayerName.text = aPlayer.Name;
        FlagImage.color = aPlayer.PlayerColor;
        PlayerScore.text = "0";

        // Players not created as Human get their avatar reset and its Image disabled, so no
        // portrait is shown.
        if (Player.CreatedPlayerType != ECreatePlayerType.Human)
        {
            Avatar.Reset();
            Avatar.GetComponent<Image>().enabled = false;
        }
    }
}
