/*
 * Cheats that overwrite player profile statistics. The reset entry clears the profile data and
 * pushes it to cloud storage. SetProfilData passes each of its six values to a dedicated setter.
 * Each setter ignores negative input. Otherwise it writes one profile field, saves the profile
 * locally, and posts that single value to the cloud under its matching key.
 */
using Allalor.Igloo.CheatManager;

public class Cheats_Profil
{
    [Cheat("Profil", "Reset All Data", false)]
    public static void TriggerProfilResetData()
    {
        IglooSaveGameManager.Instance.DataProfile.ResetProfilData();
        IglooSaveGameManager.Instance.SaveProfileCloudData();
    }

    /// <summary>
    /// Every default argument is -1, so a stat left at its default is skipped while the others are
    /// applied.
    /// </summary>
    [Cheat("Profil", "Set Profil Data", false, new object[] { -1, -1, -1, -1, -1, -1 }, 0)]
    public static void SetProfilData(int TotalMatches, int aMatchesWon, int aLifetimePoints, int aFinishedRoads, int aFinishedCities, int aFinishedMonasteries)
    {
        // Each setter saves and posts on its own, so setting all six stats means six local saves
        // and six cloud posts.
        SetTotalMatches(TotalMatches);
        SetMatchesWon(aMatchesWon);
        SetLifetimePoints(aLifetimePoints);
        SetFinishedRoads(aFinishedRoads);
        SetFinishedCities(aFinishedCities);
        SetFinishedMonasteries(aFinishedMonasteries);
    }

    public static void SetTotalMatches(int aTotalMatches)
    {
        // Only negative values are rejected, so zero is accepted and clears the stat.
        if (aTotalMatches < 0)
        {
            return;
        }

        // The field is written before SaveProfile and then read back for the cloud post, so the
        // local save and the posted value match.
        IglooSaveGameManager.Instance.DataProfile.m_GamePlayed = aTotalMatches;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_PLAYED, IglooSaveGameManager.Instance.DataProfile.m_GamePlayed);
    }

    public static void SetMatchesWon(int aMatchesWon)
    {
        if (aMatchesWon < 0)
        {
            return;
        }

        IglooSaveGameManager.Instance.DataProfile.m_GameWon = aMatchesWon;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_GAME_WON, IglooSaveGameManager.Instance.DataProfile.m_GameWon);
    }

    public static void SetLifetimePoints(int aLifetimePoints)
    {
        if (aLifetimePoints < 0)
        {
            return;
        }

        IglooSaveGameManager.Instance.DataProfile.m_LifeTimePts = aLifetimePoints;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_LIFE_TIME_PTS, IglooSaveGameManager.Instance.DataProfile.m_LifeTimePts);
    }

    public static void SetFinishedRoads(int aFinishedRoads)
    {
        if (aFinishedRoads < 0)
        {
            return;
        }

        IglooSaveGameManager.Instance.DataProfile.m_TotalRoads = aFinishedRoads;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ROADS, IglooSaveGameManager.Instance.DataProfile.m_TotalRoads);
    }

    public static void SetFinishedCities(int aFinishedCities)
    {
        if (aFinishedCities < 0)
        {
            return;
        }

        // Finished cities are stored in m_TotalCastles and posted under PROFILE_TOTAL_CASTLES.
        IglooSaveGameManager.Instance.DataProfile.m_TotalCastles = aFinishedCities;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_CASTLES, IglooSaveGameManager.Instance.DataProfile.m_TotalCastles);
    }

    public static void SetFinishedMonasteries(int aFinishedMonasteries)
    {
        if (aFinishedMonasteries < 0)
        {
            return;
        }

        // Finished monasteries are stored in m_TotalAbbeys and posted under PROFILE_TOTAL_ABBEYS.
        IglooSaveGameManager.Instance.DataProfile.m_TotalAbbeys = aFinishedMonasteries;
        IglooSaveGameManager.Instance.SaveProfile();
        IglooSaveGameManager.Instance.PostSingleDataToCloud(SaveGameCloud.SaveGameCloudKey.PROFILE_TOTAL_ABBEYS, IglooSaveGameManager.Instance.DataProfile.m_TotalAbbeys);
    }
}
