/*
 * Turns a parsed JSON reply of nested dictionaries and lists into a ranked score table, then
 * offers lookups by id or rank and a copy filtered by score. The constructor walks data, then
 * leaderboard, then players, and logs at the first level that is not a dictionary or list. Count
 * starts at -1 for an unparsed table. Lookups return an entry with every field -1 instead of null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.Common.Plugin.Network
{
    [System.Serializable]
    public class OnlineLeaderboardData
    {
        /// <summary>
        /// The setters are private, but the filter method can still set them on a new instance
        /// because it sits inside this class.
        /// </summary>
        public int m_Count { get; private set; }
        public List<PlayerLeaderboard> m_Players { get; private set; }

        [System.Serializable]
        public class PlayerLeaderboard
        {
            public int m_Rank { get; private set; }
            public int m_wwwID { get; private set; }
            public int m_Score { get; private set; }
            public string m_Name { get; private set; }

            public PlayerLeaderboard()
            {
                m_Rank = -1;
                m_wwwID = -1;
                m_Score = -1;
                m_Name = string.Empty;
            }

            public PlayerLeaderboard(int rank, int wwwID, int score, string name)
            {
                m_Rank = rank;
                m_wwwID = wwwID;
                m_Score = score;
                m_Name = name;
            }
        }

        /// <summary>
        /// A count of -1 tells a table that was never filled apart from a parsed empty one, which
        /// has 0.
        /// </summary>
        public OnlineLeaderboardData()
        {
            m_Count = -1;
            m_Players = new List<PlayerLeaderboard>();
        }

        /// <summary>
        /// Missing keys make the dictionary indexer throw. A present key whose value has the wrong
        /// type only logs a warning.
        /// </summary>
        public OnlineLeaderboardData(Dictionary<string, object> aJsonData)
        {
            m_Count = -1;
            m_Players = new List<PlayerLeaderboard>();

            if (aJsonData != null)
            {
                Dictionary<string, object> data = aJsonData["data"] as Dictionary<string, object>;
                if (data != null)
                {
                    Dictionary<string, object> leaderboard = data["leaderboard"] as Dictionary<string, object>;
                    if (leaderboard != null)
                    {
                        // Total is parsed from its text, then replaced by the players list length
                        // when they differ. Example: total 50 with 20 entries gives m_Count 20, so
                        // the loop stays inside the list.
                        m_Count = int.Parse(leaderboard["total"].ToString());
                        List<object> Array = leaderboard["players"] as List<object>;

                        if (Array != null && m_Count != Array.Count)
                        {
                            m_Count = Array.Count;
                        }

                        // A value that is not a list, or an empty list, logs a warning and leaves
                        // m_Players empty.
                        if (Array != null && m_Count > 0)
                        {
                            for (int i = 0; i < m_Count; i++)
                            {
                                Dictionary<string, object> playerInfos = null;

                                // Null entries and entries that are not dictionaries log a warning
                                // and are left out of m_Players.
                                if (Array[i] != null)
                                {
                                    playerInfos = Array[i] as Dictionary<string, object>;
                                }

                                if (playerInfos != null)
                                {
                                    // Rank, id and score are parsed from their text, so a
                                    // non-integer value throws FormatException and the constructor
                                    // fails.
                                    PlayerLeaderboard aPlayer = new PlayerLeaderboard(int.Parse(playerInfos["rank"].ToString()), int.Parse(playerInfos["id"].ToString()), int.Parse(playerInfos["score"].ToString()), playerInfos["name"].ToString());
                                    if (aPlayer != null)
                                    {
                                        m_Players.Add(aPlayer);
                                    }
                                    else
                                    {
                                        UnityEngine.Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > probleme with player data index: " + i);
                                    }
                                }
                                else
                                {
                                    UnityEngine.Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > probleme with player data index: " + i);
                                }
                            }
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > no data in ArrayList at the key\"players\"");
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > no data in Hashtable at the key\"leaderboard\"");
                    }
                }
                else
                {
                    UnityEngine.Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > no data in Hashtable at the key\"data\"");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("OnlineLeaderboardData::OnlineLeaderboardData > aJsonData is Null !!!");
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry whose id matches. On a miss, callers should
        /// test m_wwwID for -1 rather than null.
        /// </summary>
        public PlayerLeaderboard GetPlayer(int wwwID)
        {
            for (int i = 0; i < m_Players.Count; ++i)
            {
                if (m_Players[i].m_wwwID == wwwID)
                {
                    return m_Players[i];
                }
            }

            PlayerLeaderboard player = new PlayerLeaderboard(-1, -1, -1, string.Empty);
            return player;
        }

        /// <summary>
        /// Builds a new table holding only entries with scores above zero, keeping their order and
        /// original ranks. Example: scores 30, 0 and 12 give two entries and a count of 2.
        /// </summary>
        public OnlineLeaderboardData GetLeaderboard_WithoutZeroScore()
        {
            OnlineLeaderboardData leaderboard = new OnlineLeaderboardData();

            for (int i = 0; i < m_Players.Count; ++i)
            {
				if( m_Players[i].m_Score > 0 )
				{
					leaderboard.m_Players.Add(m_Players[i]);

				}
            }

            leaderboard.m_Count = leaderboard.m_Players.Count;
            return leaderboard;
        }

        /// <summary>
        /// Returns the first entry with the given rank in list order, or the same -1 entry as
        /// GetPlayer when none matches.
        /// </summary>
        public PlayerLeaderboard GetPlayerByRank(int aRank)
        {
            for (int i = 0; i < m_Players.Count; ++i)
            {
                if (m_Players[i].m_Rank == aRank)
                {
                    return m_Players[i];
                }
            }

            PlayerLeaderboard player = new PlayerLeaderboard(-1, -1, -1, string.Empty);
            return player;
        }
    }
}
