/*
 * Keeps per-player scores, each split into five counters by score type plus a running total.
 * ScoreSystem holds two maps built from the same player list: live scores, and scores that stop
 * accumulating once the game flow reports game over. Rewards enter through AddRewardToPlayer,
 * which updates the maps, notifies listeners and bumps the local player's profile counters; the
 * query methods derive winners, the top score and sorted score lists from the live map.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using RentaBex.Common.Plugin.Utils;

public class Score
{
    private int[] m_Score;
    private int m_TotalScore;

    public Score()
    {
        m_Score = new int[5];
                
        for(int i = 0;i<m_Score.Length;i++)
        {
            m_Score[i] = 0;
        }
    }

    public int TotalScore
    {
        get { return m_TotalScore; }
    }

    /// <summary>
    /// Count is treated as a request for the total; any other value indexes the array directly, so
    /// it must be below 5.
    /// </summary>
    public int GetScoreType(EScoreType aScoreType)
    {
        if (aScoreType == EScoreType.Count)
        {
            return TotalScore;
        }

        return m_Score[(int)aScoreType];
    }

    /// <summary>
    /// Adds the points to both the type bucket and the total, keeping TotalScore equal to the sum
    /// of the buckets.
    /// </summary>
    public void AddRegionReward(RegionReward aRegionReward)
    {
        m_Score[(int)aRegionReward.m_ScoreType] += aRegionReward.PointsWon;
        m_TotalScore += aRegionReward.PointsWon;
    }
}

public class ScoreSystem : IDisposable
{
    Dictionary<CarcPlayer, Score> m_PlayerScores;
    Dictionary<CarcPlayer, Score> m_PlayerScoresBeforeEndOfGame;
    public Action<CarcPlayer,Score> OnPlayerScoreModified;

    /// <summary>
    /// Adding the same player twice makes Dictionary.Add throw.
    /// </summary>
    public ScoreSystem(List<CarcPlayer> _GamePlayers)
    {        
        m_PlayerScores = new Dictionary<CarcPlayer, Score>();
        m_PlayerScoresBeforeEndOfGame = new Dictionary<CarcPlayer, Score>();
        for(int i = 0;i<_GamePlayers.Count;i++)
        {
            m_PlayerScores.Add(_GamePlayers[i], new Score());
            m_PlayerScoresBeforeEndOfGame.Add(_GamePlayers[i], new Score());
        }
    }

    public void RaiseOnPlayerScoreModified(CarcPlayer aPlayer,Score aScore)
    {
        if (OnPlayerScoreModified != null)
            OnPlayerScoreModified.Invoke(aPlayer, aScore);
    }
    

    /// <summary>
    /// After clearing, per-player lookups throw KeyNotFoundException.
    /// </summary>
    public void Dispose()
    {
        if(m_PlayerScores != null)
            m_PlayerScores.Clear();
        if(m_PlayerScoresBeforeEndOfGame != null)
            m_PlayerScoresBeforeEndOfGame.Clear();
        
    }

    public Dictionary<CarcPlayer, Score> GetAllPlayerScore()
    {
        return m_PlayerScores;
    }

    public int GetPlayerTotalScore(CarcPlayer aPlayer)
    {
        return m_PlayerScores[aPlayer].TotalScore;
    }

    public int GetMyTotalScore()
    {
        // Returns the first entry whose player IsMeReally, or 0 if none.
        foreach (KeyValuePair<CarcPlayer, Score> _aPlayer in m_PlayerScores)
        {
            if (_aPlayer.Key.IsMeReally())
            {
                return _aPlayer.Value.TotalScore;
                
            }
        }

        return 0;
    }

    public int GetPlayerTotalScoreBeforeEndOfGame(CarcPlayer aPlayer)
    {
        return m_PlayerScoresBeforeEndOfGame[aPlayer].TotalScore;

    }


    public List<CarcPlayer> GetWinners()
    {
        // Every player tied on the top score is returned, so a draw yields several winners.
        int lHighestScore = GetHighestScore();

        IEnumerable<KeyValuePair<CarcPlayer, Score>> lWinerPlayers = m_PlayerScores.Where(ps => ps.Value.TotalScore == lHighestScore).ToList();

        return lWinerPlayers.Select(ps => ps.Key).ToList();
    }

    /// <summary>
    /// True if the local player is any of the winners, including in a tie.
    /// </summary>
    public bool IWon()
    {
        List<CarcPlayer> lWinners = GetWinners();

        for (int i = 0; i < lWinners.Count; i++)
        {
            if (lWinners[i].IsMeReally())
            {
                return true;
            }
        }

        return false;
    }
    

    /// <summary>
    /// Needs at least one player: with an empty map, indexing [0] throws.
    /// </summary>
    public int GetHighestScore()
    {
        IEnumerable<Score> lSortedScore = m_PlayerScores.Values.OrderByDescending(e => e.TotalScore).ToList();

        return lSortedScore.ToList()[0].TotalScore;
    }

    /// <summary>
    /// Pairs each LocalPlayerID with its total, highest first; the stable sort keeps dictionary
    /// order among ties.
    /// </summary>
    public List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> GetOnlineAllPlayerScore()
    {
       
        List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> lList = new List<RentaBex.Common.Plugin.Utils.Tuple<int, int>>();

        foreach(KeyValuePair<CarcPlayer, Score> _aPlayer in m_PlayerScores)
        {
            lList.Add(new RentaBex.Common.Plugin.Utils.Tuple<int, int>(_aPlayer.Key.LocalPlayerID, _aPlayer.Value.TotalScore));
        }

        return lList.OrderByDescending(t => t.Item2).ToList();
    }

    public int GetPlayerScoreType(CarcPlayer aPlayer, EScoreType aScoreType)
    {
        return m_PlayerScores[aPlayer].GetScoreType(aScoreType);
    }

    /// <summary>
    /// The live score always changes; listeners hear of it only when aIsEndGame is false.
    /// </summary>
    public void AddRewardToPlayer(CarcPlayer aPlayerToReceiveRaward, RegionReward aRewardToGive, bool aIsEndGame = false)
    {
       
        m_PlayerScores[aPlayerToReceiveRaward].AddRegionReward(aRewardToGive);
        if (!aIsEndGame)
            RaiseOnPlayerScoreModified(aPlayerToReceiveRaward, m_PlayerScores[aPlayerToReceiveRaward]);

        // Rewards given once the game flow reports game over skip the before-end map and profile
        // counters, so GetPlayerTotalScoreBeforeEndOfGame excludes them.
        if (!MonoSingleton<GameManager>.Instance.Game.GameFlow.IsGameOver())
        {
            m_PlayerScoresBeforeEndOfGame[aPlayerToReceiveRaward].AddRegionReward(aRewardToGive);

            AddProfileData(aPlayerToReceiveRaward, aRewardToGive);
        }
    }

    private void AddProfileData(CarcPlayer aPlayerToReceiveRaward, RegionReward aRewardToGive)
    {
        // Only the local player's Roads, Castles and Abbeys rewards update profile counters; other
        // score types are ignored.
        if (aPlayerToReceiveRaward.IsMeReally())
        {
            switch(aRewardToGive.m_ScoreType)
            {
                case EScoreType.Roads:
                    {
                        MonoSingleton<IglooSaveGameManager>.Instance.AddProfileTotalRoads();
                        break;
                    }
                case EScoreType.Castles:
                    {
                        MonoSingleton<IglooSaveGameManager>.Instance.AddProfileTotalCastles();
                        break;
                    }
                case EScoreType.Abbeys:
                    {
                        MonoSingleton<IglooSaveGameManager>.Instance.AddProfileAbbeys();
                        break;
                    }
            }

            
        }
    }
}
