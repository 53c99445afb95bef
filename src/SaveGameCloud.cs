/*
 * Synchronizes profile counters and achievement values with a remote game-data store, using
 * hand-built JSON strings whose keys are the SaveGameCloudKey names. GetCloudData subscribes to
 * the success and fail events, then asks VelsavikManager for the stored data. The success handler
 * either posts every local value when the remote set is incomplete, or merges it key by key
 * through SynchronizeData. The merge keeps the larger integer and any true flag, copies remote
 * wins into the local ProfileData and AchievementsData and saves them, and gathers local wins into
 * one post back. Both result handlers of each request remove its listeners, and all posts share
 * one stored completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveGameCloud
{
    /// <summary>
    /// The ToString of each member is used as its JSON key. LAST is not a key: its value, 31,
    /// equals the number of members before it, and it is used as the minimum entry count for a
    /// remote set to count as complete.
    /// </summary>
    public enum SaveGameCloudKey
    {
        PROFILE_GAME_PLAYED,
        PROFILE_GAME_WON,
        PROFILE_LIFE_TIME_PTS,
        PROFILE_TOTAL_ROADS,
        PROFILE_TOTAL_CASTLES,
        PROFILE_TOTAL_ABBEYS,
        A_WELCOME_WAGON,
        A_THE_VILLAGE_MEEPLE,
        A_LOYAL_SUBJECT,
        A_WELL_MET,
        A_HEAR_YE_HEAR_YE,
        A_KNIGHT_IN_SHINING_ARMOR,
        A_NOBLE_OF_THE_COURT,
        A_TILE_PRODIGY,
        A_FARMER_FRENZY,
        A_UNDER_CONSTRUCTION,
        A_MAKING_CONNECTIONS,
        A_A_HIGHER_CALLING,
        A_ROYAL_RUMBLE,
        A_THE_LONG_AND_WINDING_ROAD,
        A_METROPOLIS,
        A_SMELL_THE_ROSES,
        A_YOU_ARE_A_WHIZ_ARD,
        A_HOSTILE_TAKEOVER,
        A_HATCHING_A_PLOT,
        A_JUST_AROUND_THE_RIVER_BEND,
        A_PIOUS,
        A_BED_AND_BREAKFAST,
        A_CHURCH_AND_STATE,
        A_SIZE_MATTERS,
        A_SHIELDS_UP,
        LAST
    }
    /// <summary>
    /// Collects comma-terminated entries whose local value beats the remote one; SynchronizeData
    /// empties it at the start of each call.
    /// </summary>
    string m_ToSend;
    /// <summary>
    /// Set by DataCheck when any remote value was copied into local data, which tells
    /// SynchronizeData to save both profile and achievements.
    /// </summary>
    bool m_ToSave = false;
    /// <summary>
    /// Holds the GetCloudData argument until the success handler runs; that handler clears it after
    /// a single achievement update.
    /// </summary>
    bool m_UpdateAchievement = false;
    /// <summary>
    /// One callback shared by every post method. Each Post call replaces it, so whichever post
    /// result arrives next is reported to the callback stored last.
    /// </summary>
    Action<bool> m_PostCallback;

    public SaveGameCloud() { }

    #region MAKE JSON ENTRIES TO SEND

    /// <summary>
    /// Builds the six profile counters as JSON entries. With aDataOnly the braces are left off, so
    /// MakeAllCloudData can splice the entries into a larger object. The last entry uses aIsLast,
    /// so no trailing comma comes before the closing brace.
    /// </summary>
    string MakeProfileCloudData(bool aDataOnly = false)
    {
        ProfileData profile = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile;
        string data = string.Empty;

        if (!aDataOnly)
            data = "{";  
        data += MakeCloudData(SaveGameCloudKey.PROFILE_GAME_PLAYED, profile.m_GamePlayed);
        data += MakeCloudData(SaveGameCloudKey.PROFILE_GAME_WON, profile.m_GameWon);
        data += MakeCloudData(SaveGameCloudKey.PROFILE_LIFE_TIME_PTS, profile.m_LifeTimePts);
        data += MakeCloudData(SaveGameCloudKey.PROFILE_TOTAL_ROADS, profile.m_TotalRoads);
        data += MakeCloudData(SaveGameCloudKey.PROFILE_TOTAL_CASTLES, profile.m_TotalCastles);
        data += MakeCloudData(SaveGameCloudKey.PROFILE_TOTAL_ABBEYS, profile.m_TotalAbbeys, true);

        if (!aDataOnly)
            data += "}";
        return data;
    }

    /// <summary>
    /// Same shape as MakeProfileCloudData, but for the twenty-five achievement values. Each field
    /// goes through whichever MakeCloudData overload matches its type, and only the final entry
    /// drops its comma.
    /// </summary>
    string MakeAchievementCloudData(bool aDataOnly = false)
    {
        AchievementsData achievement = MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements;
        string data = string.Empty;
        if (!aDataOnly)
            data = "{";
        data += MakeCloudData(SaveGameCloudKey.A_A_HIGHER_CALLING, achievement.m_AHigherCalling);
        data += MakeCloudData(SaveGameCloudKey.A_BED_AND_BREAKFAST, achievement.m_BedAndBreakfast);
        data += MakeCloudData(SaveGameCloudKey.A_CHURCH_AND_STATE, achievement.m_ChurchSndState);
        data += MakeCloudData(SaveGameCloudKey.A_FARMER_FRENZY, achievement.m_FarmerFrenzy);
        data += MakeCloudData(SaveGameCloudKey.A_HATCHING_A_PLOT, achievement.m_HatchingAPlot);
        data += MakeCloudData(SaveGameCloudKey.A_HEAR_YE_HEAR_YE, achievement.m_HearYeHearYe);
        data += MakeCloudData(SaveGameCloudKey.A_HOSTILE_TAKEOVER, achievement.m_HostileTakeover);
        data += MakeCloudData(SaveGameCloudKey.A_JUST_AROUND_THE_RIVER_BEND, achievement.m_JustAroundTheRiverBend);
        data += MakeCloudData(SaveGameCloudKey.A_KNIGHT_IN_SHINING_ARMOR, achievement.m_KnightInShiningArmor);
        data += MakeCloudData(SaveGameCloudKey.A_LOYAL_SUBJECT, achievement.m_LoyalSubject);
        data += MakeCloudData(SaveGameCloudKey.A_MAKING_CONNECTIONS, achievement.m_MakingConnections);
        data += MakeCloudData(SaveGameCloudKey.A_METROPOLIS, achievement.m_Metropolis);
        data += MakeCloudData(SaveGameCloudKey.A_NOBLE_OF_THE_COURT, achievement.m_NobleOfTheCourt);
        data += MakeCloudData(SaveGameCloudKey.A_PIOUS, achievement.m_Pious);
        data += MakeCloudData(SaveGameCloudKey.A_ROYAL_RUMBLE, achievement.m_RoyalRumble);
        data += MakeCloudData(SaveGameCloudKey.A_SHIELDS_UP, achievement.m_ShieldsUp);
        data += MakeCloudData(SaveGameCloudKey.A_SIZE_MATTERS, achievement.m_SizeMatters);
        data += MakeCloudData(SaveGameCloudKey.A_SMELL_THE_ROSES, achievement.m_SmellTheRoses);
        data += MakeCloudData(SaveGameCloudKey.A_THE_LONG_AND_WINDING_ROAD, achievement.m_TheLongandWindingRoad);
        data += MakeCloudData(SaveGameCloudKey.A_THE_VILLAGE_MEEPLE, achievement.m_TheVillageMeeple);
        data += MakeCloudData(SaveGameCloudKey.A_TILE_PRODIGY, achievement.m_TileProdigy);
        data += MakeCloudData(SaveGameCloudKey.A_UNDER_CONSTRUCTION, achievement.m_UnderConstruction);
        data += MakeCloudData(SaveGameCloudKey.A_WELCOME_WAGON, achievement.m_WelcomeWagon);
        data += MakeCloudData(SaveGameCloudKey.A_WELL_MET, achievement.m_WellMet);
        data += MakeCloudData(SaveGameCloudKey.A_YOU_ARE_A_WHIZ_ARD, achievement.m_YouAreAWhizArd, true);
        if (!aDataOnly)
            data += "}";
        return data;
    }

    /// <summary>
    /// Joins both brace-less entry lists with one comma into a single object holding all 31 keys.
    /// This is the string the success handler posts when the remote set is incomplete.
    /// </summary>
    string MakeAllCloudData()
    {
        string data = string.Empty;
        data = "{";
        data += MakeProfileCloudData(true);
        data += ",";
        data += MakeAchievementCloudData(true);
        data += "}";
        return data;
    }

    #region JSON HELPERS
    /// <summary>
    /// Produces one "KEY": "value" entry with the value quoted as a string, so bools appear as
    /// "True" or "False". A trailing comma is added unless aIsLast is set; A_PIOUS with true gives
    /// "A_PIOUS": "True",
    /// </summary>
    string MakeCloudData(SaveGameCloudKey aKey, bool aData, bool aIsLast = false)
    {
        string data = string.Format("\"{0}\": \"{1}\"", aKey.ToString(), aData.ToString());
        if (!aIsLast)
            data += ",";

        return data;
    }

    /// <summary>
    /// Integer counterpart of the bool overload, and its values are quoted too. PROFILE_GAME_WON
    /// with 12 gives "PROFILE_GAME_WON": "12", which is why the readers parse through ToString
    /// instead of casting.
    /// </summary>
    string MakeCloudData(SaveGameCloudKey aKey, int aData, bool aIsLast = false)
    {
        string data = string.Format("\"{0}\": \"{1}\"", aKey.ToString(), aData.ToString());
        if (!aIsLast)
            data += ",";

        return data;
    }
    #endregion

    #endregion

    #region POST

    /// <summary>
    /// Posts a one-entry object; aIsLast keeps the entry free of a trailing comma inside the
    /// braces.
    /// </summary>
    public void PostSingleData(SaveGameCloudKey aKey, int aData, Action<bool> aPostCallback = null)
    {
        m_PostCallback = aPostCallback;

        string data = "{" + MakeCloudData(aKey, aData, true) + "}";

        PostCloudData(data);
    }


    public void PostProfileData(Action<bool> aPostCallback = null)
    {
        m_PostCallback = aPostCallback;

        string data = MakeProfileCloudData();

        PostCloudData(data);
    }

    public void PostAchievementData(Action<bool> aPostCallback = null)
    {
        m_PostCallback = aPostCallback;

        string data = MakeAchievementCloudData();

        PostCloudData(data);      
    }

    public void PostAllData(Action<bool> aPostCallback = null)
    {
        m_PostCallback = aPostCallback;

        string data = MakeAllCloudData();

        PostCloudData(data);
    }

    /// <summary>
    /// Posts a caller-built string unchanged. SynchronizeData calls it without a callback, which
    /// also clears any callback stored by an earlier post.
    /// </summary>
    public void PostData(string aData, Action<bool> aPostCallback = null)
    {
        m_PostCallback = aPostCallback;

        PostCloudData(aData);
    }

    #endregion

    #region GET
    /// <summary>
    /// Listeners are added before the request is issued, so a result raised during GetGameData is
    /// still caught. Both handlers remove the pair again, so each call handles a single result.
    /// </summary>
    public void GetCloudData(bool aUpdateAchievement = false)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("SaveGameCloud::GetCloudData and update achievement:" + aUpdateAchievement);

        //Delegate the achievements progress update to GetData to make sure we have them and only once
        MonoSingleton<GenericEventManager>.Instance.AddListener<Dictionary<string, object>>(EGlobalEvent.OnGetGameDataSuccess, OnGetGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnGetGameDataFail,OnGetGameDataFail);
        m_UpdateAchievement = aUpdateAchievement;
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetGameData();
    }

    void OnGetGameDataSuccess(Dictionary<string, object> aGameData)
    {
        if (ApplicationManager.useDebugLog)
            Debug.Log("SaveGameCloud::OnGetGameDataSuccess");
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<Dictionary<string, object>>(EGlobalEvent.OnGetGameDataSuccess, OnGetGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGetGameDataFail, OnGetGameDataFail);
        // The payload must hold a "data" dictionary. Otherwise the problem is only logged, and
        // neither synchronization nor the achievement update happens.
        Dictionary<string, object> data = aGameData["data"] as Dictionary<string, object>;
        if (data != null)
        {
            // The game's own section inside data; a missing section is handled the same way as an
            // incomplete one.
            Dictionary<string, object> carc = data.ContainsKey("Carcassonne") ? data["Carcassonne"] as Dictionary<string, object> : null;
            //we have nothing => post
            if (carc == null || carc.Count < (int)SaveGameCloudKey.LAST)
            {
                // Fewer entries than LAST means the remote copy is absent or partial, so all local
                // values are posted straight through PostGameData. This skips PostCloudData and
                // therefore its listeners and m_PostCallback. Example: a remote section with 30
                // keys is answered by posting all 31 local values.
                MonoSingleton<NordadexManager>.Instance.VelsavikManager.PostGameData(MakeAllCloudData());
            }
            //we have data so synchronize it
            else
            {
                // A complete set is merged key by key; any local wins are posted afterwards
                // through PostData.
                SynchronizeData(carc);
            }
            // Runs after either branch, so the achievement update sees local values already merged
            // whenever SynchronizeData ran. The flag is cleared first, so the update fires once
            // per request.
            if (m_UpdateAchievement)
            {
                m_UpdateAchievement = false;
                MonoSingleton<AchievementManager>.Instance.UpdateAchievement();
            }
        }
        else
        {
            Debug.Log("IglooSaveGameManager:OnGetGameDataSuccess \"data\" fail");
        }    
    }

    /// <summary>
    /// Only unsubscribes and logs. m_UpdateAchievement stays set until a later successful fetch.
    /// </summary>
    void OnGetGameDataFail(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<Dictionary<string, object>>(EGlobalEvent.OnGetGameDataSuccess, OnGetGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnGetGameDataFail, OnGetGameDataFail);
        Debug.LogError(aMessage);
    }
    #endregion

    #region POST

    /// <summary>
    /// Subscribes the post result handlers and sends the string as is. The result reaches
    /// m_PostCallback through OnPostGameDataSuccess or OnPostGameDataFail.
    /// </summary>
    public void PostCloudData(string aGameData)
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnPostGameDataSuccess, OnPostGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnPostGameDataFail, OnPostGameDataFail);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.PostGameData(aGameData);
    }

    /// <summary>
    /// Unsubscribes both post handlers before calling back, so a callback that starts another post
    /// registers fresh listeners.
    /// </summary>
    void OnPostGameDataSuccess()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnPostGameDataSuccess, OnPostGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnPostGameDataFail, OnPostGameDataFail);

        if (m_PostCallback != null)
            m_PostCallback(true);
    }

    /// <summary>
    /// Mirrors the success handler, but logs the message and reports false.
    /// </summary>
    void OnPostGameDataFail(string aMessage)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnPostGameDataSuccess, OnPostGameDataSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnPostGameDataFail, OnPostGameDataFail);
        Debug.LogError(aMessage);
        if (m_PostCallback != null)
            m_PostCallback(false);
    }
    #endregion

    #region Synchronization

    /// <summary>
    /// Merges every profile counter and achievement value with the remote dictionary through
    /// DataCheck, which fills m_ToSave and m_ToSend. Remote wins are saved locally before local
    /// wins are posted. Favorite color, offline name and the rate-popup fields are not part of the
    /// merge.
    /// </summary>
    void SynchronizeData(Dictionary<string, object> aGameData)
    {
        m_ToSend = string.Empty;
        m_ToSave = false;
        ProfileData profile = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile;
        AchievementsData achievement = MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements;

        DataCheck(ref profile.m_GamePlayed, SaveGameCloudKey.PROFILE_GAME_PLAYED, aGameData);
        DataCheck(ref profile.m_GameWon, SaveGameCloudKey.PROFILE_GAME_WON, aGameData);
        DataCheck(ref profile.m_LifeTimePts, SaveGameCloudKey.PROFILE_LIFE_TIME_PTS, aGameData);
        DataCheck(ref profile.m_TotalCastles,SaveGameCloudKey.PROFILE_TOTAL_CASTLES, aGameData);
        DataCheck(ref profile.m_TotalAbbeys,SaveGameCloudKey.PROFILE_TOTAL_ABBEYS, aGameData);
        DataCheck(ref profile.m_TotalRoads,SaveGameCloudKey.PROFILE_TOTAL_ROADS, aGameData);

        DataCheck(ref achievement.m_AHigherCalling, SaveGameCloudKey.A_A_HIGHER_CALLING, aGameData);
        DataCheck(ref achievement.m_BedAndBreakfast, SaveGameCloudKey.A_BED_AND_BREAKFAST, aGameData);
        DataCheck(ref achievement.m_ChurchSndState, SaveGameCloudKey.A_CHURCH_AND_STATE, aGameData);
        DataCheck(ref achievement.m_FarmerFrenzy, SaveGameCloudKey.A_FARMER_FRENZY, aGameData);
        DataCheck(ref achievement.m_HatchingAPlot, SaveGameCloudKey.A_HATCHING_A_PLOT, aGameData);
        DataCheck(ref achievement.m_HearYeHearYe, SaveGameCloudKey.A_HEAR_YE_HEAR_YE, aGameData);
        DataCheck(ref achievement.m_HostileTakeover, SaveGameCloudKey.A_HOSTILE_TAKEOVER, aGameData);
        DataCheck(ref achievement.m_JustAroundTheRiverBend, SaveGameCloudKey.A_JUST_AROUND_THE_RIVER_BEND, aGameData);
        DataCheck(ref achievement.m_KnightInShiningArmor, SaveGameCloudKey.A_KNIGHT_IN_SHINING_ARMOR, aGameData);
        DataCheck(ref achievement.m_LoyalSubject, SaveGameCloudKey.A_LOYAL_SUBJECT, aGameData);
        DataCheck(ref achievement.m_MakingConnections, SaveGameCloudKey.A_MAKING_CONNECTIONS, aGameData);
        DataCheck(ref achievement.m_Metropolis, SaveGameCloudKey.A_METROPOLIS, aGameData);
        DataCheck(ref achievement.m_NobleOfTheCourt, SaveGameCloudKey.A_NOBLE_OF_THE_COURT, aGameData);
        DataCheck(ref achievement.m_Pious, SaveGameCloudKey.A_PIOUS, aGameData);
        DataCheck(ref achievement.m_RoyalRumble, SaveGameCloudKey.A_ROYAL_RUMBLE, aGameData);
        DataCheck(ref achievement.m_ShieldsUp, SaveGameCloudKey.A_SHIELDS_UP, aGameData);
        DataCheck(ref achievement.m_SizeMatters, SaveGameCloudKey.A_SIZE_MATTERS, aGameData);
        DataCheck(ref achievement.m_SmellTheRoses, SaveGameCloudKey.A_SMELL_THE_ROSES, aGameData);
        DataCheck(ref achievement.m_TheLongandWindingRoad, SaveGameCloudKey.A_THE_LONG_AND_WINDING_ROAD, aGameData);
        DataCheck(ref achievement.m_TheVillageMeeple, SaveGameCloudKey.A_THE_VILLAGE_MEEPLE, aGameData);
        DataCheck(ref achievement.m_TileProdigy, SaveGameCloudKey.A_TILE_PRODIGY, aGameData);
        DataCheck(ref achievement.m_UnderConstruction, SaveGameCloudKey.A_UNDER_CONSTRUCTION, aGameData);
        DataCheck(ref achievement.m_WelcomeWagon, SaveGameCloudKey.A_WELCOME_WAGON, aGameData);
        DataCheck(ref achievement.m_WellMet, SaveGameCloudKey.A_WELL_MET, aGameData);
        DataCheck(ref achievement.m_YouAreAWhizArd, SaveGameCloudKey.A_YOU_ARE_A_WHIZ_ARD, aGameData);

        if (m_ToSave)
        {
            m_ToSave = false;
            // Both stores are saved together, even when only one of them received remote values.
            MonoSingleton<IglooSaveGameManager>.Instance.SaveProfile();
            MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievement();
        }
        if (!System.String.IsNullOrEmpty(m_ToSend))
        {
            //remove last comma
            m_ToSend = m_ToSend.Remove(m_ToSend.Length - 1, 1);
            // Each collected entry ends in a comma, so dropping the final character and adding
            // braces yields a valid object. Example: "A_PIOUS": "True","PROFILE_GAME_WON": "7",
            // becomes {"A_PIOUS": "True","PROFILE_GAME_WON": "7"}.
            m_ToSend = "{" + m_ToSend + "}";
            PostData(m_ToSend);
        }
    }

    /// <summary>
    /// Merge rule for flags: true wins on either side. A local true against a remote false is
    /// queued for sending, and a remote true against a local false is copied in and marks a save.
    /// The key is looked up directly, so the remote section must contain it.
    /// </summary>
    void DataCheck(ref bool aLocal, SaveGameCloudKey aKey, Dictionary<string,object> aDict)
    {
        bool remoteData = bool.Parse(aDict[aKey.ToString()].ToString());
        if (aLocal == remoteData)
            return;

        //local is set, send the data again
        if (aLocal)
            m_ToSend += MakeCloudData(aKey, aLocal);
        //remote is set => Save
        else
        {
            m_ToSave = true;
            aLocal = remoteData;
        }
    }

    /// <summary>
    /// Merge rule for counters: the larger value wins, and a key missing from the remote dictionary
    /// counts as 0. Example: local 5 with remote 8 sets local to 8 and marks a save, while local 9
    /// with remote 8 queues "KEY": "9", for sending.
    /// </summary>
    void DataCheck(ref int aLocal, SaveGameCloudKey aKey, Dictionary<string, object> aDict)
    {
        int remoteData = 0;
        if (aDict.ContainsKey(aKey.ToString()))
            remoteData = int.Parse(aDict[aKey.ToString()].ToString());
        if (aLocal == remoteData)
            return;

        //local is greater , send the data again
        if (aLocal > remoteData)
            m_ToSend += MakeCloudData(aKey, aLocal);

        //remote is greater => Save
        if (remoteData > aLocal)
        { 
            m_ToSave = true;
            aLocal = remoteData;
        }

    }
    #endregion
}
