/*
 * Keeps track of the game's achievements. At startup it waits for the shared managers and a
 * connected user, then fetches the player's unlocked awards through a REST call. Each m_Data entry
 * is marked done when the server lists its award or when the locally saved progress reaches its
 * goal. Gameplay hooks (meeple placement, completed castles, roads and abbeys, game end, friend
 * count) call ValidateAchievement, which raises or sets the saved progress, saves it locally and
 * to cloud data, and queues each achievement it completes. Queued items either wait for a popup,
 * which Update shows one at a time, or go to a silent list read through RemoveFirtsNewAchievement;
 * both routes send the unlock request. Event listeners are attached before each request and
 * removed by both the success and the failure handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Network;
using allalor.screenmanager;
using LorvaTor.TutorialModule;
using Boardgame.Achievement;

public class AchievementManager : MonoSingleton<AchievementManager> {
	/// <summary>
	/// Indexed directly by the integer value of AchievementList here and in IsAchieved, Update and
	/// the refresh loop, so entry i must describe the enum value i.
	/// </summary>
	public AchievementData[] m_Data;

    /// <summary>
    /// Achievements completed without a popup, kept in completion order; each one is sent to the
    /// server only when RemoveFirtsNewAchievement takes it off the front. Contains checks keep out
    /// duplicates.
    /// </summary>
    private List<AchievementData> m_NewAchievement = new List<AchievementData>();
    /// <summary>
    /// Achievements waiting for a popup. The head stays in the list while its screen is open and is
    /// removed only when that screen closes; Contains checks stop the same type from being queued
    /// twice.
    /// </summary>
    private List<AchievementList> m_AchievementNotificationToShow = new List<AchievementList>();

    private const float FETCH_ACHIEVEMENT_LIST_FREQUENCY = 3f;

	/// <summary>
	/// Set to false by UpdateAchievement and to true only when the unlocked list arrives, so it
	/// stays false after a failed fetch until a retry succeeds.
	/// </summary>
	public bool mIsAchievementReady = false;

    private const int MAX_NB_TRY = 2;
    /// <summary>
    /// True while a notification screen is open; it is what stops Update from opening the same
    /// queued head again on every frame.
    /// </summary>
    private bool m_IsAchievementNotificationActive = false;

    protected override void Init () {
	
	}

    private void Start() {
        // Starts the startup chain: base manager readiness, then the wait for a connected user,
        // then the first fetch.
        StartCoroutine(WaitAllManagerIsReady());
    }

    private void Update() {
        // Shows at most one popup at a time and none during app boot; the head is only read here,
        // and the close handler removes it.
        if (!MonoSingleton<ApplicationManager>.Instance.IsAppBoot && !m_IsAchievementNotificationActive && m_AchievementNotificationToShow.Count > 0) {
            AchievementData achievementData = m_Data[(int)m_AchievementNotificationToShow[0]];
            ShowAchievementNotification(achievementData);
        }
    }

    /// <summary>
    /// Check this before GetFirtsNewAchievement or RemoveFirtsNewAchievement, because both index
    /// element 0 directly and an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    public bool HasNewAchievement {
        get {
            return m_NewAchievement.Count > 0;
        }
    }

    public AchievementData GetFirtsNewAchievement {
        get {
            return m_NewAchievement[0];
        }
    }

    /// <summary>
    /// Sends the unlock request for the head, named by its type's enum name, and drops it from the
    /// list at once without waiting for the server reply.
    /// </summary>
    public void RemoveFirtsNewAchievement()
    {		
        AchievementData aAchievement = GetFirtsNewAchievement;
        Unlockaward(aAchievement.m_Type.ToString());
        m_NewAchievement.RemoveAt(0);
    }

    /// <summary>
    /// Returns null when the value is at or past the end of m_Data, for example an enum value with
    /// no matching entry.
    /// </summary>
    public AchievementData GetData(AchievementList aId)
    {
        var count = (int)aId;
        if (count >= m_Data.Length)
        {
            return null;
        }
        return m_Data[(int)aId];
    }

    /// <summary>
    /// Clears the done flag and server award of one entry and returns false for an out-of-range
    /// value. The saved progress count is left as it is, so the next refresh or validation can mark
    /// the entry done again.
    /// </summary>
    public bool ResetData(AchievementList aId)
    {
        var count = (int)aId;
        if (count >= m_Data.Length || count < 0)
        {
            return false;
        }
        m_Data[(int)aId].IsDone = false;
        m_Data[(int)aId].Award = null;

        return true;
    }

    protected override IEnumerator WaitAllManagerIsReady()
    {
        yield return base.WaitAllManagerIsReady();
        // Runs only after the base readiness wait has finished, so the connection check never sees
        // managers that are not ready.
        StartCoroutine(WaitPlayerIsConnected());
    }

    /// <summary>
    /// Checks at the end of each frame, for up to 500 frames, whether the user is connected. If the
    /// user is still not connected, no fetch is made and nothing is logged; RetryGetAchievement or
    /// UpdateAchievement can start one later.
    /// </summary>
    IEnumerator WaitPlayerIsConnected() {
        for (var i = 0; i < 500; i++) {
            if (!MonoSingleton<NordadexManager>.Instance.UserConnected) {
                yield return new WaitForEndOfFrame();
            } else {
                break;
            }
        }

        if (MonoSingleton<NordadexManager>.Instance.UserConnected) {
            GetAchievement();
        }
    }

    private void Unlockaward(string aAward)
    {       
        // Listeners are added on every call and removed by whichever of the two results arrives
        // first.
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAchievementUnlockSuccess, OnAchievementUnlockSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementUnlockFail);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.RestAPI_UnlockAward(aAward);
    }

    /// <summary>
    /// Only detaches both listeners; no achievement state changes on success or on failure.
    /// </summary>
    private void OnAchievementUnlockSuccess()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockSuccess, OnAchievementUnlockSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementUnlockFail);
    }

    private void OnAchievementUnlockFail()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockSuccess, OnAchievementUnlockSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementUnlockFail);
    }

    /// <summary>
    /// Clears every in-memory done flag and award before refetching, so the server list rebuilds
    /// them; both queues and the saved progress counts are kept.
    /// </summary>
    public void UpdateAchievement()
    {
        mIsAchievementReady = false;
        ResetData();
        GetAchievement();
    }

    private void GetAchievement()
    {
        // Listeners must be attached before the request, so a reply that comes back at once is not
        // lost.
        MonoSingleton<GenericEventManager>.Instance.AddListener<List<AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
        MonoSingleton<GenericEventManager>.Instance.AddListener<ApiResponseError>(EGlobalEvent.OnAchievementErrorUnlockedList, OnAchievementErrorUnlockedList);
        com.zenmerix.Player lPlayer = MonoSingleton<NordadexManager>.Instance.VelsavikManager.GetMyPlayer();
        if (lPlayer != null) {
            MonoSingleton<NordadexManager>.Instance.VelsavikManager.RestAPI_GetAchievementList(lPlayer.w_w_w_id);
        }   else {
            Debug.LogWarning("AchievementManager :: GetAchievement WARNING : Probably stuck in a waiting state here.");
        }
    }

    /// <summary>
    /// Waits 5 seconds of scaled game time before fetching again; there is no retry limit, because
    /// each error schedules another attempt.
    /// </summary>
    IEnumerator GetAchievementAgain() {
		yield return new WaitForSeconds(5f);
        GetAchievement();
    }

    /// <summary>
    /// Detaches both listeners first, so the retry's fresh AddListener calls do not stack on top of
    /// them.
    /// </summary>
    private void OnAchievementErrorUnlockedList(ApiResponseError aApiResponseError) {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<ApiResponseError>(EGlobalEvent.OnAchievementErrorUnlockedList, OnAchievementErrorUnlockedList);

        StartCoroutine(GetAchievementAgain());
    }

    /// <summary>
    /// Rebuilds each entry's state from the server list. An entry counts as done when the server
    /// has its award or the saved count has reached its goal. If it is done locally but the server
    /// lacks the award, it is queued for a popup or for the silent list, and both routes send the
    /// unlock later. If the server has the award but the saved count is behind, the count is raised
    /// to the goal. Example: goal 5, saved 2, award on the server gives a saved count of 5 and no
    /// popup.
    /// </summary>
    private void OnAchievementUnlockedList(List<AwardStructure> aAwardList) {
        #region DEBUG
        if (ApplicationManager.useDebugLog) {
            Debug.Log("----------------------------------------------------------------------");
            Debug.Log("DEBUG JDOE AchievementManager::OnAchievementUnlockedList: Count:" + aAwardList.Count);
            Debug.Log("----------------------------------------------------------------------");
        }
        #endregion

        // Set before the loop, so the flag is already true while entries are being rebuilt.
        mIsAchievementReady = true;

        MonoSingleton<GenericEventManager>.Instance.RemoveListener<List<AwardStructure>>(EGlobalEvent.OnAchievementUnlockedList, OnAchievementUnlockedList);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<ApiResponseError>(EGlobalEvent.OnAchievementErrorUnlockedList, OnAchievementErrorUnlockedList);

        for (int i = 0; i < m_Data.Length; i++)
        {
            // Awards are matched by tag against the enum name of the entry's type; an entry with
            // no match gets null.
            m_Data[i].Award = GetAward(m_Data[i].m_Type.ToString(), aAwardList);

            if (IsAchieved(m_Data[i].m_Type) || m_Data[i].Award != null) {
                m_Data[i].IsDone = true;
                if (m_Data[i].Award == null) {
                    if (m_Data[i].m_ShowNotification) {
                        if (!m_AchievementNotificationToShow.Contains(m_Data[i].m_Type)) {
                            m_AchievementNotificationToShow.Add(m_Data[i].m_Type);
                        }
                    }   else {
                        if (!m_NewAchievement.Contains(m_Data[i])) {
                            m_NewAchievement.Add(m_Data[i]);
                        }
                    }
                }   else {
                    if (GetCurrentAchievementValue(m_Data[i].m_Type) < m_Data[i].m_Goal) {
                        MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements.SetAchievementGoal(m_Data[i].m_Type, m_Data[i].m_Goal);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears all in-memory state only; saved progress counts and both queues are not touched.
    /// </summary>
    private void ResetData()
    {
        for (int i = 0; i < m_Data.Length; i++)
        {
            m_Data[i].Award = null;
            m_Data[i].IsDone = false;
        }
    }


    /// <summary>
    /// Linear search that returns the first award whose tag matches, or null when none does or the
    /// list is empty.
    /// </summary>
    private AwardStructure GetAward(string aTag, List<AwardStructure> aAwardList)
    {
        for (int i = 0; i < aAwardList.Count; i++) {
            if (aAwardList[i].tag == aTag) {
                return aAwardList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sets WELL_MET progress to the friend count instead of adding to it. If the goal were 5, four
    /// friends would leave it unmet and five would complete it.
    /// </summary>
    public void UpdateFriendCount(int aNbOfFriends)
    {
        ValidateAchievement(AchievementList.WELL_MET, true, false, false, aNbOfFriends);
    }

    /// <summary>
    /// Counts only for the local player as IsMeReally decides it. Field and Garden are checked on
    /// the same slot type, so one placement can count toward at most one of them and, separately,
    /// toward SIZE_MATTERS.
    /// </summary>
    public void PlaceMeeple(MeepleSlot aMeeplSlot, MeepleData aMeepleData) {
        if (aMeeplSlot == null || aMeepleData == null) {
            return;
        }

        if (IsMeReally()) {
            if (aMeeplSlot.MeepleSlotType == EMeepleSlotType.Field) {
                ValidateAchievement(AchievementList.FARMER_FRENZY);
            }

            if (aMeeplSlot.MeepleSlotType == EMeepleSlotType.Garden) {
                ValidateAchievement(AchievementList.SMELL_THE_ROSES);
            }

            if (aMeepleData.MeepleType == EMeepleType.BigFollower) {
                ValidateAchievement(AchievementList.SIZE_MATTERS);
            }
        }
    }

    /// <summary>
    /// Nothing counts unless the local player is among the castle's scoring owners. Ten or more
    /// tiles counts toward METROPOLIS. One or more cathedrals counts toward PIOUS, exactly two also
    /// counts toward CHURCH_AND_STATE, and any shield counts toward SHIELDS_UP.
    /// </summary>
    public void CompleteCastle(List<CarcPlayer> aPlayers, int aTileCount, List<MeepleData> aMeepleList, int aNumberOfShields, int aNumberOfCathedrals) {
        if (IsOwner(aPlayers)) {
            ValidateAchievement(AchievementList.UNDER_CONSTRUCTION);

            if (aTileCount >= 10) {
                ValidateAchievement(AchievementList.METROPOLIS);
            }

            if (NotAlone(aMeepleList, aPlayers.Count)) {
                ValidateAchievement(AchievementList.HOSTILE_TAKEOVER);
            }

            if (aNumberOfCathedrals >= 1) {
                ValidateAchievement(AchievementList.PIOUS);
            }

            if (aNumberOfCathedrals == 2) {
                ValidateAchievement(AchievementList.CHURCH_AND_STATE);
            }

            if (aNumberOfShields > 0) {
                ValidateAchievement(AchievementList.SHIELDS_UP);
            }
        }
    }

    /// <summary>
    /// Counts the distinct owners of meeples on the feature and returns true when there is more
    /// than one and more of them than scoring owners, meaning someone with a meeple there did not
    /// score. Example: meeples from 3 players and 2 scorers gives true; 2 owners who both score
    /// gives false. The per-owner tallies are not used, only how many keys there are.
    /// </summary>
    private bool NotAlone(List<MeepleData> aMeepleList, int aNbOwners)
    {
        Dictionary<CarcPlayer, int> lOwners = new Dictionary<CarcPlayer, int>();
        for (int i = 0; i < aMeepleList.Count; i++) {
            if (lOwners.ContainsKey(aMeepleList[i].Owner)) {
                lOwners[aMeepleList[i].Owner] += 1;
            }   else {
                lOwners.Add(aMeepleList[i].Owner, 1);
            }
        }

        if (lOwners.Count > 1 && lOwners.Count > aNbOwners) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Road achievements follow the same owner rule as castles; seven or more tiles counts toward
    /// THE_LONG_AND_WINDING_ROAD.
    /// </summary>
    public void CompleteRoad(List<CarcPlayer> aPlayers, int aTileCount, bool aHasInn)
    {
        if (IsOwner(aPlayers)) {
            ValidateAchievement(AchievementList.MAKING_CONNECTIONS);

            if (aTileCount >= 7) {
                ValidateAchievement(AchievementList.THE_LONG_AND_WINDING_ROAD);
            }

            if (aHasInn) {
                ValidateAchievement(AchievementList.BED_AND_BREAKFAST);
            }
        }
    }

    public void CompleteAbbey(List<CarcPlayer> aPlayers)
    {
        if (IsOwner(aPlayers)) {
            ValidateAchievement(AchievementList.A_HIGHER_CALLING);
        }
    }

    /// <summary>
    /// True as soon as any listed player reports being the local one; an empty list gives false.
    /// </summary>
    private bool IsOwner(List<CarcPlayer> aPlayers)
    {
        for (int i = 0; i < aPlayers.Count; i++) {
            if (aPlayers[i].IsMeReally()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Online, the connected player's id is compared with the given id or, at the default -1, with
    /// the id of GameInfo.CurrentPlayer. It returns false when there is no persistence or no
    /// connected player. Offline, the argument is ignored and the result is true when the current
    /// player's local id is 0.
    /// </summary>
    private bool IsMeReally(int aWWWPlayerId = -1)
    {
        if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline) {
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence != null && MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null) {
                if (aWWWPlayerId == -1) {
                    aWWWPlayerId = MonoSingleton<NordadexManager>.Instance.GameInfo.CurrentPlayer.WWWPlayerID;
                }
                if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id == aWWWPlayerId) {
                    return true;
                }
            }
        }   else if (MonoSingleton<NordadexManager>.Instance.GameInfo.CurrentPlayer.LocalPlayerID == 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Online games with no connected player skip the winner, score and field checks. The River
    /// extension check runs in both modes.
    /// </summary>
    public void NewGameDone(Dictionary<CarcPlayer, Score> aPlayerScores)
    {
        if (MonoSingleton<NordadexManager>.Instance.GameInfo.IsOnline) {
            if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null) {
                ValidateOnlineWinner();

                CarcPlayer lLocalPlayer = MonoSingleton<NordadexManager>.Instance.GameInfo.GetPlayerWithWWWId(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id) as CarcPlayer;
                // A total score of 120 or more counts toward YOU_ARE_A_WHIZ_ARD; ContainsKey keeps
                // a player without a score entry from throwing.
                if (aPlayerScores.ContainsKey(lLocalPlayer) && aPlayerScores[lLocalPlayer].TotalScore >= 120) {
                    ValidateAchievement(AchievementList.YOU_ARE_A_WHIZ_ARD);
                }

                FieldOwned(lLocalPlayer);
            }
        }   else {
            ValidateLocalWinner();

            CarcPlayer lLocalPlayer = MonoSingleton<NordadexManager>.Instance.GameInfo.GetPlayerByLocalId(0) as CarcPlayer;
            if (aPlayerScores.ContainsKey(lLocalPlayer) && aPlayerScores[lLocalPlayer].TotalScore >= 120) {
                ValidateAchievement(AchievementList.YOU_ARE_A_WHIZ_ARD);
            }

            FieldOwned(lLocalPlayer);
        }

        PlayWithExtension();
    }

    /// <summary>
    /// Counts, for each player, how many field regions they take part in, not how large those
    /// fields are. HATCHING_A_PLOT is granted when the top player is the local one and is strictly
    /// ahead of the second player. Example: 3 fields against 2 qualifies, 3 against 3 does not, and
    /// being the only field owner qualifies.
    /// </summary>
    private void FieldOwned(CarcPlayer aPlayer)
    {
        Dictionary<CarcPlayer, int> lOwners = new Dictionary<CarcPlayer, int>();
        List<Region> allRegions = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions();
        int index = 0;
        while (index < allRegions.Count) {
            if (allRegions[index] is FieldRegion) {
                List<CarcPlayer> regionPlayers = allRegions[index].GetRegionPlayers();
                for (int i = 0; i < regionPlayers.Count; i++) {
                    if (!lOwners.ContainsKey(regionPlayers[i])) {
                        lOwners.Add(regionPlayers[i], 1);
                    } else {
                        lOwners[regionPlayers[i]] += 1;
                    }
                }
            }
            index++;
        }

        if (lOwners.Count > 0) {
            // OrderByDescending keeps the insertion order for equal counts, and the strict
            // comparison below rejects a tie at the top anyway.
            var lSortedDic = lOwners.OrderByDescending(item => item.Value);
            List<KeyValuePair<CarcPlayer, int>> lSortedList = lSortedDic.ToList();

            if (lSortedList[0].Key.IsMeReally()) {
                if (lSortedList.Count > 1) {
                    if (lSortedList[0].Value > lSortedList[1].Value) {
                        ValidateAchievement(AchievementList.HATCHING_A_PLOT);
                    }
                }   else {
                    ValidateAchievement(AchievementList.HATCHING_A_PLOT);
                }
            }
        }
    }

    private void PlayWithExtension() {
        // EGameVersion is treated as flags, so the River flag is found even when other extensions
        // are in the game.
        if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(EGameVersion.River)) {
            ValidateAchievement(AchievementList.JUST_AROUND_THE_RIVER_BEND);
        }
    }

    /// <summary>
    /// Only a winner who is the local player counts, so in a shared win the local player still
    /// qualifies. The three extra achievements apply only to games that are not private.
    /// </summary>
    public void ValidateOnlineWinner()
    {
        List<CarcPlayer> lWinners = MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetWinners();
        for (int i = 0; i < lWinners.Count; i++) {
            if (lWinners[i].IsMeReally()) {
                ValidateAchievement(AchievementList.HEAR_YE_HEAR_YE);
                if (!MonoSingleton<GameManager>.Instance.GameInfo.IsPrivate) {
                    ValidateAchievement(AchievementList.KNIGHT_IN_SHINING_ARMOR);
                    ValidateAchievement(AchievementList.NOBLE_OF_THE_COURT);
                    ValidateAchievement(AchievementList.TILE_PRODIGY);
                }
            }
        }
    }

    /// <summary>
    /// Finds the local player among the slots, with the last match winning. It then counts, per AI
    /// level, the AI opponents whose score is strictly lower than the local player's. Example:
    /// beating two level-0 AIs and one level-1 AI adds 2 to WELCOME_WAGON and 1 to
    /// THE_VILLAGE_MEEPLE; a tie beats nobody.
    /// </summary>
    public void ValidateLocalWinner()
    {
        Dictionary<int, NordadexPlayer> lPlayers = MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex;
        NordadexPlayer lLocalPlayer = null;
        for (int i = 0; i < lPlayers.Count; i++) {
            KeyValuePair<int, NordadexPlayer> lPlayerKeyValue = lPlayers.ElementAt(i);
            if (lPlayerKeyValue.Value.IsMeReally()) {
                lLocalPlayer = lPlayerKeyValue.Value;
            }
        }

        Dictionary<CarcPlayer, Score> lScores = MonoSingleton<GameManager>.Instance.Game.ScoreSystem.GetAllPlayerScore();
        // Needs a local player to have been found above and every slot player to have a score
        // entry.
        int lLocalPlayerScore = lScores[(CarcPlayer)lLocalPlayer].TotalScore;
        int lNbTestAILevel0 = 0;
        int lNbTestAILevel1 = 0;
        int lNbTestAILevel2 = 0;

        for (int i = 0; i < lPlayers.Count; i++) {
            KeyValuePair<int, NordadexPlayer> lPlayerKeyValue = lPlayers.ElementAt(i);
            if (lPlayerKeyValue.Value.Agent is AIAgent) {
                int lOpponentScore = lScores[(CarcPlayer)lPlayerKeyValue.Value].TotalScore;
                if (lLocalPlayerScore > lOpponentScore) {
                    EAILevel lLevel = ((AIAgent)lPlayerKeyValue.Value.Agent).AILevel;
                    switch (lLevel) {
                        case EAILevel.AILEVEL_0: {
                                lNbTestAILevel0++;
                                break;
                            }
                        case EAILevel.AILEVEL_1: {
                                lNbTestAILevel1++;
                                break;
                            }
                        case EAILevel.AILEVEL_2: {
                                lNbTestAILevel2++;
                                break;
                            }
                    }
                }
            }
        }

        ValidateAIAchievement(AchievementList.WELCOME_WAGON, lNbTestAILevel0);

        ValidateAIAchievement(AchievementList.THE_VILLAGE_MEEPLE, lNbTestAILevel1);

        ValidateAIAchievement(AchievementList.LOYAL_SUBJECT, lNbTestAILevel2);

        // ROYAL_RUMBLE needs exactly five level-2 AIs beaten in a single game.
        if (lNbTestAILevel2 == 5) {
            ValidateAchievement(AchievementList.ROYAL_RUMBLE);
        }
    }

    /// <summary>
    /// Calls ValidateAchievement once per unit, so each call increments and saves separately. Zero
    /// does nothing, and once the goal is reached the later calls return early on IsDone.
    /// </summary>
    private void ValidateAIAchievement(AchievementList aAchievement, int aNumber)
    {
        for (int i = 0; i < aNumber; i++) {
            ValidateAchievement(aAchievement);
        }
    }

    /// <summary>
    /// Returns without effect when the entry is already done, the game is loading, the call is off
    /// the game's main thread, or a tutorial is running. Inns &amp; Cathedrals achievements also
    /// need that expansion to be visible in the store and bought. It then either adds one or sets
    /// the progress to aValue, and saves both locally and to cloud data on every call. Example:
    /// goal 3, saved 2; one call brings it to 3 and completes it.
    /// </summary>
    private void ValidateAchievement(AchievementList aAchievement, bool aShowNotification = true, bool aIncrease = true, bool aForceToDisplay = false, int aValue = 0)
    {
        if (m_Data[(int)aAchievement].IsDone || MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLoading || (MonoSingleton<GameManager>.Instance.Game != null && !MonoSingleton<GameManager>.Instance.Game.IsMainThread) || LHTutorialManager.Instance != null) {
            return;
        }

        AchievementData lAchievementData = GetData(aAchievement);
        if (lAchievementData.m_CategoryType == AchievementCategoryType.INNS_CATHEDRALS) {
            IAPStoreData lIAPStoreData = MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore;
            if (!MonoSingleton<CarcaStoreDataManager>.Instance.IsVisibleOnStore(EGameVersion.InnsAndCathedrals) || !lIAPStoreData.IsBuy(EGameVersion.InnsAndCathedrals)) {
                return;
            }
        }

        AchievementsData lAchievementsData = MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements;
        if (aIncrease) {
            lAchievementsData.IncrementAchievementGoal(aAchievement);

            MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievement();
            MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievementCloudData();
        }   else {
            lAchievementsData.SetAchievementGoal(aAchievement, aValue);

            MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievement();
            MonoSingleton<IglooSaveGameManager>.Instance.SaveAchievementCloudData();
        }

        if (IsAchieved(aAchievement)) {
            AchievementData lAchievement = m_Data[(int)aAchievement];
            lAchievement.IsDone = true;
            // A popup needs both the caller and the entry to allow it, unless aForceToDisplay
            // overrides both; otherwise the entry goes to the silent list.
            if ((aShowNotification && lAchievement.m_ShowNotification) || aForceToDisplay) {
                if (!m_AchievementNotificationToShow.Contains(aAchievement)) {
                    m_AchievementNotificationToShow.Add(aAchievement);
                }
            } else if (!m_NewAchievement.Contains(lAchievement)) {
                m_NewAchievement.Add(lAchievement);
            }
        }
    }

    /// <summary>
    /// Progress at or above the goal counts, so a count pushed past the goal still reads as
    /// achieved.
    /// </summary>
    private bool IsAchieved(AchievementList aAchievement)
    {
        int lCurrentValue = GetCurrentAchievementValue(aAchievement);
        int lGoal = m_Data[(int)aAchievement].m_Goal;
        if (lCurrentValue >= lGoal) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The save API's GetAchievementGoal result is used as the current progress value, not as the
    /// target.
    /// </summary>
    private int GetCurrentAchievementValue(AchievementList aAchievement)
    {
        AchievementsData lAchievementsData = MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements;
        int lAchievementValue = lAchievementsData.GetAchievementGoal(aAchievement);
        return lAchievementValue;
    }

    /// <summary>
    /// Sends the unlock, opens the popup and sets the busy flag. The queue is not changed here; the
    /// Closed handler removes the entry and allows the next popup.
    /// </summary>
    public void ShowAchievementNotification(AchievementData aAchievementData)
    {
        #region DEBUG
        if (ApplicationManager.useDebugLog) {
            Debug.Log("AchievementManager :: ShowAchievementNotification : aAchievement name = " + aAchievementData.m_Name);
        }
        #endregion
        Unlockaward(aAchievementData.m_Type.ToString());

        AchievementUnlockedNotification lScreen = MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.AchievementNotification) as AchievementUnlockedNotification;
        lScreen.Closed += AchievementUnlockedNotification_Closed;
        lScreen.Initialize(aAchievementData);

        m_IsAchievementNotificationActive = true;
    }

    /// <summary>
    /// Unsubscribes from the screen, removes the shown type from the queue and clears the busy
    /// flag, so the next Update can show the following entry.
    /// </summary>
    private void AchievementUnlockedNotification_Closed(ScreenResponse aResponse)
    {
        #region DEBUG
        if (ApplicationManager.useDebugLog) {
            Debug.Log("AchievementManager :: AchievementUnlockedNotification_Closed");
        }
        #endregion
        aResponse.Screen.Closed -= AchievementUnlockedNotification_Closed;

        m_AchievementNotificationToShow.Remove((aResponse.Screen as AchievementUnlockedNotification).m_AchievementData.m_Type);

        m_IsAchievementNotificationActive = false;
    }

    /// <summary>
    /// Success is heard on its own event with the award name, while failure listens on the same
    /// event that unlock failures use.
    /// </summary>
    public void RemoveAchievement(AchievementList aAchievement) {
        MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnAchievementRemovedSuccess, OnAchievementRemovedSuccess);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementRemovedFail);
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.RestAPI_RemovecAward(aAchievement.ToString());
    }

    /// <summary>
    /// Resets only the in-memory entry; the saved progress count stays, so a later validation or
    /// refresh can mark it done again.
    /// </summary>
    private void OnAchievementRemovedSuccess(string aAward)
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnAchievementRemovedSuccess, OnAchievementRemovedSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementRemovedFail);

        ResetData(GetAchievementListId(aAward));
    }

    private void OnAchievementRemovedFail()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<string>(EGlobalEvent.OnAchievementRemovedSuccess, OnAchievementRemovedSuccess);
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnAchievementUnlockFail, OnAchievementRemovedFail);
    }

    /// <summary>
    /// Compares the award name with the enum names of values 0 through 25 and returns NONE when
    /// none of them match.
    /// </summary>
    private AchievementList GetAchievementListId(string aAward) {
        var maxCount = 26;
        for (int i = 0; i < maxCount; ++i)
        {
            if (((AchievementList)i).ToString() == aAward)
            {
                return (AchievementList)i;
            }
        }
        return AchievementList.NONE;
    }

    /// <summary>
    /// Starts another fetch without resetting data, for example after the startup connection wait
    /// has given up.
    /// </summary>
    public void RetryGetAchievement() {
        GetAchievement();
    }
}
