/*
 * Turns an already-decoded JSON leaderboard of dictionaries and lists into one optional
 * current-user entry and a list of ranked players, then answers lookups over that list. The
 * parsing constructor reads the "data" dictionary and calls UserRankData when a "user" key exists
 * and GameRankData when a "ranks" key exists, in that order. Numbers that are missing or do not
 * parse become -1, and missing strings become empty. The lookup methods return a placeholder
 * PlayerRank with -1 fields instead of null when nothing matches. The filter method returns a new
 * instance instead of changing this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.Common.Plugin.Network {
    [Serializable]
    public class OnlineRankData {
        /// <summary>
        /// Starts empty with m_Count at -1, the same marker the parsing constructor keeps when no
        /// "ranks" list is read, and m_User is left null.
        /// </summary>
        public OnlineRankData() {
            m_Count = -1;
            m_Players = new List<PlayerRank>();
        }

        /// <summary>
        /// aJsonData must contain a "data" key, because the dictionary indexer throws when it is
        /// absent. A null or non-dictionary value under that key only logs a warning and leaves the
        /// object empty. The "user" and "ranks" parts are optional and independent of each other.
        /// </summary>
        public OnlineRankData(Dictionary<string, object> aJsonData) {
            m_Count = -1;
            m_Players = new List<PlayerRank>();
            if (aJsonData != null) {
                Dictionary<string, object> dico_data = aJsonData["data"] as Dictionary<string, object>;
                if (dico_data != null) {
                    if (dico_data.ContainsKey("user")) {
                        UserRankData(dico_data);
                    }
                    if (dico_data.ContainsKey("ranks")) {
                        GameRankData(dico_data);
                    }
                }
                else {
                    Debug.LogWarning(
                        "OnlineLeaderboardData::OnlineLeaderboardData > no data in Hashtable at the key\"leaderboard\"");
                }
            }
            else {
                Debug.LogError("OnlineLeaderboardData::OnlineLeaderboardData > aJsonData is Null !!!");
            }
        }

        /// <summary>
        /// Read-only from outside, because every constructor goes through SetPlayerRank. A value of
        /// -1 or an empty string marks data that was absent or failed to parse.
        /// </summary>
        [Serializable]
        public class PlayerRank {
            public PlayerRank() {
                SetPlayerRank(-1, string.Empty, -1, -1, -1, -1, string.Empty);
            }

            /// <summary>
            /// The five-argument form leaves karma at -1 and ranking empty, and the lookups use it
            /// to build their not-found placeholder.
            /// </summary>
            public PlayerRank(int wwwID, string name, int nbgames, int rank, int score) {
                SetPlayerRank(wwwID, name, nbgames, rank, score, -1, string.Empty);
            }

            public PlayerRank(int wwwID, string name, int nbgames, int rank, int score, int karma, string ranking) {
                SetPlayerRank(wwwID, name, nbgames, rank, score, karma, ranking);
            }

            public int m_wwwID { get; private set; }
            public string m_Name { get; private set; }
            public int m_NbGames { get; private set; }
            public int m_Rank { get; private set; }
            public int m_Score { get; private set; }
            public int m_Karma { get; private set; }
            public string m_Ranking { get; private set; }

            public void SetPlayerRank(int wwwID, string name, int nbgames, int rank, int score, int karma,
                string ranking) {
                m_wwwID = wwwID;
                m_Name = name;
                m_NbGames = nbgames;
                m_Rank = rank;
                m_Score = score;
                m_Karma = karma;
                m_Ranking = ranking;
            }
        }

        /// <summary>
        /// Stays null until a "user" dictionary is parsed, and GetRank_WithoutZeroScore does not
        /// copy it.
        /// </summary>
        public PlayerRank m_User;

        /// <summary>
        /// -1 means no "ranks" list was read. Otherwise it holds the number of elements in that
        /// list, which can be larger than m_Players.Count when some elements are null or not
        /// dictionaries.
        /// </summary>
        public int m_Count { get; private set; }

        public List<PlayerRank> m_Players { get; private set; }

        /// <summary>
        /// The keys id, nbgames, rank, score, karma, name and ranking must all exist in the user
        /// dictionary, because the indexer throws on a missing key. Only a null value is tolerated.
        /// </summary>
        void UserRankData(Dictionary<string, object> data) {
            Dictionary<string, object> dico_user = data["user"] as Dictionary<string, object>;
            if (dico_user != null) {
                int playerID = -1;
                int nbgames = -1;
                int rank = -1;
                int score = -1;
                int karma = -1;

                // Each number goes through ToString and int.TryParse, so a string "42" or a boxed
                // integer 42 both give 42. A value such as "abc" fails to parse and becomes -1
                // rather than the 0 that TryParse writes on failure.
                playerID = (dico_user["id"] != null)
                    ? ((int.TryParse(dico_user["id"].ToString(), out playerID)) ? playerID : -1)
                    : -1;
                nbgames = (dico_user["nbgames"] != null)
                    ? ((int.TryParse(dico_user["nbgames"].ToString(), out nbgames)) ? nbgames : -1)
                    : -1;
                rank = (dico_user["rank"] != null) ? ((int.TryParse(dico_user["rank"].ToString(), out rank)) ? rank : -1)
                    : -1;
                score = (dico_user["score"] != null)
                    ? ((int.TryParse(dico_user["score"].ToString(), out score)) ? score : -1)
                    : -1;
                karma = (dico_user["karma"] != null)
                    ? ((int.TryParse(dico_user["karma"].ToString(), out karma)) ? karma : -1)
                    : -1;

                PlayerRank player = new PlayerRank(
                    playerID,
                    (dico_user["name"] != null) ? dico_user["name"].ToString() : string.Empty,
                    nbgames,
                    rank,
                    score,
                    karma,
                    (dico_user["ranking"] != null) ? dico_user["ranking"].ToString() : string.Empty
                    );

                if (player != null) {
                    m_User = player;
                }
            }
        }

        void GameRankData(Dictionary<string, object> data) {
            // A "ranks" value that is not a List<object> leaves m_Count at -1 and falls through to
            // the warning below.
            List<object> values = data["ranks"] as List<object>;
            if (values != null && m_Count != values.Count) {
                m_Count = values.Count;
            }

            // An empty list sets m_Count to 0 and is reported with the same warning as a missing
            // list.
            if (values != null && m_Count > 0) {
                // The loop runs to m_Count, the raw list length. For a list of five whose third
                // element is null, m_Count is 5, m_Players ends with four entries, and a warning
                // names index 2.
                for (int i = 0; i < m_Count; i++) {
                    Dictionary<string, object> dico_rank = null;
                    if (values[i] != null) {
                        dico_rank = values[i] as Dictionary<string, object>;
                    }

                    if (dico_rank != null) {
                        int playerID = -1;
                        int nbgames = -1;
                        int rank = -1;
                        int score = -1;
                        int karma = -1;

                        // Rank entries need the id, nbgames, rank, score, karma and name keys. The
                        // ranking field is not read here and is always left empty.
                        playerID = (dico_rank["id"] != null)
                            ? ((int.TryParse(dico_rank["id"].ToString(), out playerID)) ? playerID : -1)
                            : -1;
                        nbgames = (dico_rank["nbgames"] != null)
                            ? ((int.TryParse(dico_rank["nbgames"].ToString(), out nbgames)) ? nbgames : -1)
                            : -1;
                        rank = (dico_rank["rank"] != null)
                            ? ((int.TryParse(dico_rank["rank"].ToString(), out rank)) ? rank : -1)
                            : -1;
                        score = (dico_rank["score"] != null)
                            ? ((int.TryParse(dico_rank["score"].ToString(), out score)) ? score : -1)
                            : -1;
                        karma = (dico_rank["karma"] != null)
                            ? ((int.TryParse(dico_rank["karma"].ToString(), out karma)) ? karma : -1)
                            : -1;

                        PlayerRank player = new PlayerRank(playerID,
                            (dico_rank["name"] != null) ? dico_rank["name"].ToString() : string.Empty,
                            nbgames,
                            rank,
                            score,
                            karma,
                            string.Empty
                            );

                        if (player != null) {
                            m_Players.Add(player);
                        }
                        else {
                            Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > probleme with player data index: " + i);
                        }
                    }
                    else {
                        Debug.LogWarning("OnlineLeaderboardData::OnlineLeaderboardData > probleme with player data index: " + i);
                    }
                }
            }
            else {
                Debug.LogWarning(
                    "OnlineLeaderboardData::OnlineLeaderboardData > no data in ArrayList at the key\"players\"");
            }
        }

        /// <summary>
        /// Searches the list in order and returns the first entry with that id. When none matches,
        /// it returns a new placeholder with id -1 instead of null, so callers must check m_wwwID
        /// rather than test for null.
        /// </summary>
        public PlayerRank GetPlayer(int wwwID) {
            for (int i = 0; i < m_Players.Count; i++) {
                if (m_Players[i].m_wwwID == wwwID) {
                    return m_Players[i];
                }
            }

            PlayerRank result = new PlayerRank(-1, string.Empty, -1, -1, -1);
            return result;
        }

        /// <summary>
        /// Builds a new instance that shares the PlayerRank objects whose score is above zero, so
        /// entries with 0 or the -1 marker are dropped. m_Count is set to the number kept, and
        /// m_User is not carried over.
        /// </summary>
        public OnlineRankData GetRank_WithoutZeroScore()
        {
            OnlineRankData filteredRank = new OnlineRankData();
            for(int i = 0; i < m_Players.Count; i++)
            {
                if(m_Players[i].m_Score > 0)
                {
                    filteredRank.m_Players.Add(m_Players[i]);
                }
            }
            filteredRank.m_Count = filteredRank.m_Players.Count;
            return filteredRank;
        }
        /// <summary>
        /// Works like GetPlayer but matches on m_Rank. If two entries share a rank, the earlier one
        /// in server order wins, and a rank that is not found yields the -1 placeholder.
        /// </summary>
        public PlayerRank GetPlayerByRank(int aRank) {
            for (int i = 0; i < m_Players.Count; i++) {
                if (m_Players[i].m_Rank == aRank) {
                    return m_Players[i];
                }
            }

            PlayerRank result = new PlayerRank(-1, string.Empty, -1, -1, -1);
            return result;
        }
    }
}
