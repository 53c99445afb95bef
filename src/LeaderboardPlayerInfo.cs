/*
 * Fills one leaderboard row from a rank record. The name is always shown, while the rank, games
 * played, score and avatar appear only when the record has a rank. Even rank positions get the
 * darker background.
 */
using RentaBex.Common.Plugin.Network;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[UsedImplicitly]
public class LeaderboardPlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Set by LeaderboardScreen when the row's player is found in the friend list; the friends tab
    /// reads it.
    /// </summary>
    public bool m_IsFriend;
    public GameObject m_Darker;
    public Image m_Avatar;
    public TextMeshProUGUI m_RankPosText;
    public TextMeshProUGUI m_PlayerNameText;
    public TextMeshProUGUI m_RankingText;
    public TextMeshProUGUI m_MatchesPlayedText;
    private int m_RankPosition;
    public PlayerAvatar m_PlayerAvatar;

    public void Init(OnlineRankData.PlayerRank aData)
        { 
        m_PlayerNameText.text = aData.m_Name;
        // A rank of -1 marks a player with no rank, who gets dashes in all three columns.
        if (aData.m_Rank == -1)
        { 
            m_RankPosText.text = "---";
            m_MatchesPlayedText.text = "---";
            m_RankingText.text = "---";
        }
        else
        { 
            m_RankPosition = aData.m_Rank;
            m_RankPosText.text = aData.m_Rank.ToString();
            m_MatchesPlayedText.text = aData.m_NbGames.ToString();
            m_RankingText.text=aData.m_Score.ToString();

        }
        // Rank 4 is darkened and rank 7 is not. With rank -1 the position is left unchanged, which
        // is 0 on a fresh component, so that row is darkened too.
        if (m_RankPosition % 2 == 0 && m_Darker != null)
        {
            m_Darker.SetActive(true);
        }

        if (aData.m_Rank != -1)
        {
            m_PlayerAvatar.InitAvatar(aData.m_wwwID, false);
        }
    }
}
