/*
 * Serializable leaderboard settings nested in the main configuration asset. LeaderboardName
 * switches between the distribution board and the development board according to
 * m_UseDistribution.
 */
using System;
using UnityEngine;
using static RentaBex.Common.Plugin.Network.RestAPI;

[Serializable]
public class LeaderboardConfiguration
{
    [Tooltip("Send data on the distribution leaderboard")]
    public bool m_UseDistribution;

    [Tooltip("Time out when get data")]
    public float m_TimeOutLeaderbaord;

    [Tooltip("Periodicity of the leaderboard")]
    public ELeaderboardPeriod m_LeaderboardPeriod;

    [Tooltip("multiplicateur pour le score sur le leaderboard")]
    public int m_NbGeneralPlayer;

    [Header("Min Max score, number in the studio of Fabrikam")]
    public int m_MinScore;
    public int m_MaxScore;

    /// <summary>
    /// Private, so the distribution name can only change in code. The development name stays
    /// editable in the inspector.
    /// </summary>
    private string m_NameDistrubution = "Leaderboard";
    public string m_NameDev = "LeaderboardDev";

    public string LeaderboardName
    {
        get
        {
            return (m_UseDistribution ? m_NameDistrubution : m_NameDev);
        }
    }
}
