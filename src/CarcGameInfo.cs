/*
 * Keeps the per-match setup for this game on top of the shared GameInfo base: selected and
 * unlocked expansions, option flags, the tile order, and a lookup from local player id to
 * CarcPlayer. When a match starts, StartGame packs the players, flags and tile order into a start
 * event on the CarcGameState. Online it then sends the state to the server; offline it adds the
 * first next-player event locally. When a game is loaded, UpdateData reads that start event back
 * to rebuild flags, players, turn order and tiles, turning opponents who forfeited, left or ran
 * out of clock into offline players. The lookup is kept in step by AddPlayer, AddOnlinePlayer and
 * RemovePlayer, and Reset clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using RentaBex.WelviNor.Allalor.Domain.GameState;
using RentaBex.WelviNor.Allalor.Domain.Message;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using LorvaTor.TutorialModule;

public class CarcGameInfo : GameInfo 
{
	/// <summary>
	/// Expansions selected for this match, stored as a bit mask keyed by EGameVersion values.
	/// </summary>
	public MaskFlag GameVersions;
	public MaskFlag GameVersionsUnlocked; //list the avaible packs in current config
	/// <summary>
	/// Option bits keyed by EGameOption, copied into the start event and into the configuration
	/// data.
	/// </summary>
	private MaskFlag GameOptions;
	public bool IsAIFunctionalTest;
	private int m_VersionEvent;
	public bool PotentialProblemFound = false;
	
	/// <summary>
	/// The three flag sets are created after the base constructor has run, which is why
	/// ResetGameOptions checks them for null; Reset runs only once all three exist.
	/// </summary>
	public CarcGameInfo(string aMyManager) :base(aMyManager){
		GameVersionsUnlocked = new MaskFlag();
		GameVersions = new MaskFlag();
		GameOptions = new MaskFlag();

		// Every EGameVersion value that the application configuration lists as available is marked
		// unlocked; nothing is selected here.
		foreach(EGameVersion expansion in System.Enum.GetValues(typeof(EGameVersion)))
		{
			if(MonoSingleton<ApplicationManager>.Instance.Configuration.GameExpansionConfig.AvaibleInGame.Contains(expansion))
			{
				GameVersionsUnlocked.AddFlag((int)expansion);
			}

		}

		Reset(aMyManager);
	}
	
	/// <summary>
	/// Tile draw sequence, passed into the start event by StartGame and taken back from the event
	/// by UpdateData.
	/// </summary>
	public List<int> TileOrder{get; set;}

	public Dictionary<int, CarcPlayer> CarcPlayerByLocalPlayerId{get; set;}
	
	/// <summary>
	/// A plain cast of the base state, so it throws if the state is not a CarcGameState;
	/// CreateGameState always supplies one.
	/// </summary>
	public CarcGameState CarcGameState { 
		get{ 
			return (CarcGameState)GameState; 
		} 
	}
	
	public int VersionEvent{
		get{
			return m_VersionEvent;
		}
		set{
			m_VersionEvent = value;
		}
	}
	
	/// <summary>
	/// CarcGameState is null-checked because no state may exist yet on the first call.
	/// </summary>
	public override void Reset(string aMyManager)
	{
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " CarcGameInfo " + m_MyManager + "::Reset");
		//GameState comes from upper level in the MVC pattern, so we need to tell it that the game has been reseted
		if(CarcGameState != null)
			CarcGameState.ResetFirstPlayerEvent();
		
		base.Reset(aMyManager);
		IsAIFunctionalTest = false;
		// Created once with room for six players and cleared on later resets, so the same
		// dictionary instance is reused.
		if(CarcPlayerByLocalPlayerId == null)
		{	
			CarcPlayerByLocalPlayerId = new Dictionary<int, CarcPlayer>(6);
		}
		else
		{
			CarcPlayerByLocalPlayerId.Clear();
		}
	}

	protected override void RegisterEvents(){
		base.RegisterEvents();
		GenericEventManager.Instance.AddListener<bool>(EGlobalEvent.OnPlayerTurn, OnPlayerTurn);
	}

	protected override void UnregisterEvents(){
		base.UnregisterEvents();
		GenericEventManager.Instance.RemoveListener<bool>(EGlobalEvent.OnPlayerTurn, OnPlayerTurn);
	}

	#region GAME OPTIONS

	/// <summary>
	/// The defaults are Classic alone, plus RULE_0 and both sound options, applied before the base
	/// reset.
	/// </summary>
	protected override void ResetGameOptions()
	{

		if(GameVersions != null)
		{
			GameVersions.ClearAllFlags();
			GameVersions.AddFlag((int)EGameVersion.Classic);
		}

		if(GameOptions != null)
		{
			GameOptions.ClearAllFlags();
			GameOptions.AddFlag((int)EGameOption.RULE_0);
			GameOptions.AddFlag((int)EGameOption.SOUND_EFFECT);
			GameOptions.AddFlag((int)EGameOption.SOUND_MUSIC);
		}
		
		base.ResetGameOptions();
	}

	#endregion

	#region General

	protected override GameState CreateGameState() {
		return new CarcGameState();
	}

	protected override NordadexPlayer CreatePlayer(ECreatePlayerType aCreatePlayerType, int aLocalPlayerId, int aWWWPlayerId, string aName) {
		return new CarcPlayer(aCreatePlayerType, aLocalPlayerId, aWWWPlayerId, aName);
	}
	
	protected override NordadexPlayer CreatePlayer(com.zenmerix.Player aPlayer) {
		return new CarcPlayer(aPlayer);
	}
	
	protected override Agent CreateHumanAgent(){
		return new HumanAgent();
	}
	
	protected override Agent CreateAIAgent(EAILevel aAILevel){
		return new AIAgent(aAILevel);
	}
	
	protected override Agent CreateTutorialAgent(){
		return new TutorialAgent();
	}
	
	public override GameConfigurationData GetGameData()
	{
		// Only the two flag integers travel in the configuration; ExtractGameData deserializes the
		// same type from the server's config bytes.
		return new CarcGameConfigurationData(){ GameVersions = GameVersions.FlagValue, GameOptions = GameOptions.FlagValue};
	}

	public override GameConfigurationData ExtractGameData(com.zenmerix.async.GameConfiguration aConfig)
	{
		return ByteConverter.ByteArrayToObject<CarcGameConfigurationData>(aConfig.data);
	}

	//return all remaing color not used by players selecting their color
	public List<int> GetAvailablePlayerColor()
	{
		// Starts with every index into m_PlayerColor and removes each color named by a
		// PickedColorEvent; with 5 colors and picks 1 and 3, the result is [0, 2, 4]. A repeated
		// pick removes nothing more.
		List<int>  ReturnList = new List<int>();
		
		for(int i=0; i<GameManager.Instance.m_PlayerColor.Length; i++)
		{
			ReturnList.Add(i);
		}
		
		
		if(CarcGameState.Events == null)
		{
			return ReturnList;
		}
		for(int i=0; i< CarcGameState.Events.Count; i++){
			if(CarcGameState.Events[i] is PickedColorEvent)
			{
				PickedColorEvent currentEvent = (PickedColorEvent)CarcGameState.Events[i];
				ReturnList.Remove(currentEvent.Color);
			}
		}

		return ReturnList;
	}

	public void StartGame()
	{
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log("DEBUG  CarcGameInfo " + m_MyManager + "::StartGame");

		// The first player is read before the next-player list is copied, and both go into the
		// start event.
		int firstPlayerId = GetNextPlayerLocalId();
    	int expansions = GameVersions.FlagValue;
    	int option = GameOptions.FlagValue;
    	List<int> playerLocalIds = new List<int>();
    	List<int> playerWWWIds = new List<int>();
    	List<int> playerCreationTypes = new List<int>();
    	List<string> playerName = new List<string>();
    	List<int> nextplayer = new List<int>();
		
    	// AddRange copies the ids, so later changes to NextPlayers do not alter the list stored in
    	// the event.
    	nextplayer.AddRange(GameManager.Instance.GameInfo.GameState.NextPlayers);
    	
    	// The four lists are parallel, in PlayersBySlotIndex order; UpdateData reads them back by
    	// the same index i.
    	foreach(NordadexPlayer player in PlayersBySlotIndex.Values)
    	{
			playerLocalIds.Add(player.LocalPlayerID);
			playerWWWIds.Add(player.WWWPlayerID);
			playerCreationTypes.Add((int)player.CreatedPlayerType);
			playerName.Add(player.Name);
		}

        // The cheat keeps only the first N tiles; with N = 10 it keeps TileOrder[0..9]. TileOrder
        // must hold at least N entries, or indexing throws.
        if (GameManager.Instance.Cheat_NbMaxTileInGame > 0) {
            List<int> newTileOrder = new List<int>();
            for (int i = 0; i < GameManager.Instance.Cheat_NbMaxTileInGame; i++) {
                newTileOrder.Add(TileOrder[i]);
            }
            TileOrder = newTileOrder;
        }
		
		// The start event is added before the state is sent or the first turn is queued, so both
		// already include it.
		CarcGameState.AddStartGameEvent(firstPlayerId, expansions, option, TileOrder, playerLocalIds, playerWWWIds, playerCreationTypes, playerName, nextplayer);
		
    	if(IsOnline)
    	{
            NordadexManager.Instance.VelsavikManager.SendStateToServer(GameState);
        }
    	else
    	{
    		CarcGameState.AddNextPlayerEvent(firstPlayerId, -1, false);
    	}
        
        // The start message is built from the base state and sent to every local player id.
        Message StartGameMessage = new Message(GameState.GetBaseState(), MessageType.START_GAME);
        GameState.SendMessage(GetLocalPlayerIdList(), StartGameMessage);
	}
	
	private void EditorUseCustomOrder()
	{
	}

	protected override NordadexPlayer AddOnlinePlayer(com.zenmerix.Player aPlayer)
	{
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log("DEBUG JORDAN_ADDPLAYER  CarcGameInfo " + m_MyManager + "::AddOnlinePlayer id:" + aPlayer.id);

		// A CarcPlayer is added to the lookup under its local id, replacing any earlier entry with
		// that id.
		NordadexPlayer player = base.AddOnlinePlayer(aPlayer);
		if(player != null && player is CarcPlayer)
		{
			CarcPlayerByLocalPlayerId[player.LocalPlayerID] = (CarcPlayer)player;
		}

		return player;
	}

	public override NordadexPlayer AddPlayer(NordadexPlayer aNewPlayer, int aPlayerSlotIndex)
	{
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " ONLINE JORDAN_ADDPLAYER  CarcGameInfo " +m_MyManager + "::AddPlayer localId:"+ aNewPlayer.LocalPlayerID + " slotIndex:" + aPlayerSlotIndex);

		// Same lookup update as AddOnlinePlayer, applied to players placed directly into a slot.
		NordadexPlayer player = base.AddPlayer(aNewPlayer, aPlayerSlotIndex);
		if(player != null && player is CarcPlayer)
		{
			CarcPlayerByLocalPlayerId[player.LocalPlayerID] = (CarcPlayer)player;
		}
		return player;
	}

	public override void UpdateData(){
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " DEBUG  CarcGameInfo " + m_MyManager + "::UpdateData");

		// Without a start event nothing is rebuilt; otherwise defaults are reset first and then
		// overwritten by the event's flag values.
		StartGameEvent e = (StartGameEvent)CarcGameState.GetStartGameEvent();
		if(e == null){
			return;
		}
		ResetGameOptions();
		GameVersions.FlagValue = e.Expansion;
		GameOptions.FlagValue = e.Option;
		
		for(int i = 0; i < e.PlayerLocalId.Count; i++){
			if(RejoinGameData != null)
			{
				bool clockIsNull = false;
				// clockIsNull is set when this player's clock entry in the rejoin data shows no
				// time remaining.
				for(int j = 0; j < RejoinGameData.clock.Count; j++)
				{
					if(RejoinGameData.clock[j].player_id == e.PlayerLocalId[i] && RejoinGameData.clock[j].clock.remaining <= 0)
					{
						clockIsNull = true;
						break;
					}
				}

				// Aborts the rebuild when the connected player is unknown while an online game
				// loads; players already added stay.
				if((NordadexManager.Instance.VelsavikManager.GetMyPlayer() == null && GameManager.Instance.IsLoadingOnlineGame) || (e == null && GameManager.Instance.IsLoadingOnlineGame))
				{
					Debug.LogError("ConnectedPlayer is null");
					return;
				}

				// Only opponents are changed. The type is rewritten in the event itself, so the
				// OFFLINE value stays in e.PlayerType afterwards.
				if(NordadexManager.Instance.VelsavikManager.GetMyPlayer().id != e.PlayerLocalId[i])
				{
					if(RejoinGameData.forfeiters.Contains(e.PlayerLocalId[i]) || RejoinGameData.left_players.Contains(e.PlayerLocalId[i]) || clockIsNull)
					{
						e.PlayerType[i] = (int)ECreatePlayerType.OFFLINE;
					}
				}
			}

			AddPlayer((ECreatePlayerType)e.PlayerType[i], e.PlayerName[i], e.PlayerLocalId[i], e.PlayerWWWId[i], e.PlayerLocalId[i]);
		}

		// Turn order is replaced with the event's PlayerOrder, and colors are updated for the
		// rebuilt players.
		GameManager.Instance.GameInfo.GameState.NextPlayers.Clear();
		GameManager.Instance.GameInfo.GameState.NextPlayers.AddRange(e.PlayerOrder);
		GameManager.Instance.GameInfo.CarcGameState.UpdatePlayerColors();

		if(RejoinGameData != null) //rejoin online game
		{
			if(GetMyOnlinePlayer() == null)
			{
				Debug.LogError(" CarcGameInfo " + m_MyManager + "::UpdateData ERROR : GetMyOnlinePlayer() is null WillBeMyTurn is now false");
				WillBeMyTurn = false;
			}
			else if(WillBeMyTurn && (RejoinGameData.active_player != GetMyOnlinePlayer().LocalPlayerID))
			{
				PotentialProblemFound = true;
			}
			else
			{
				WillBeMyTurn = RejoinGameData.active_player == GetMyOnlinePlayer().LocalPlayerID;
				if (ApplicationManager.useDebugLog)
					UnityEngine.Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + "  CarcGameInfo " + m_MyManager + "::UpdateData WillBeMyTurn is now " + WillBeMyTurn);
			}

			// Cycles the next player until it matches the server's first next id, at most 10
			// times. If no match is found, it logs and stops where the last cycle left it.
			// next_player_ids must not be empty.
			int max = 10;
			while (GameManager.Instance.GameInfo.GetNextPlayerLocalId() != RejoinGameData.next_player_ids[0]) 
			{
				GameManager.Instance.GameInfo.CycleNextPlayer();
				max--;
				if(max <= 0)
				{
					Debug.LogError(" CarcGameInfo " + m_MyManager + " :: UpdateData WARNING : Preventing infinite loop! Trying to find RejoinGameData.next_player_ids[0] = " + RejoinGameData.next_player_ids[0] + " but there is no next player with that local id.");
					break;
				}
			}


		}

		// The tile list is taken from the event in both the rejoin and the non-rejoin path.
		TileOrder = e.TileList;

	}

	#endregion

	#region Event
	/// <summary>
	/// With no online player the match error handler runs. Otherwise a first-player event is
	/// seeded, but only while no start event exists.
	/// </summary>
	protected void OnPlayerTurn(bool mIsForPlayerTimeOut){
		if (ApplicationManager.useDebugLog)
			UnityEngine.Debug.Log("DEBUG  CarcGameInfo " + m_MyManager + "::OnPlayerTurn");

		NordadexPlayer player = GetMyOnlinePlayer();
        if (player == null) {
            GameManager.Instance.ProcessErrorDuringMatch();
        } else {
            if (CarcGameState.GetStartGameEvent() == null) {
                //CarcGameState hasnt been initialized yet, we add the first mandatory event
                CarcGameState.AddFirstPlayerEvent(player.LocalPlayerID);
            }
        }
	}
	#endregion
	
	/// <summary>
	/// Returns null for an id that is not in the lookup.
	/// </summary>
	public CarcPlayer GetCarcPlayer(int aLocalPlayerId)
	{
		CarcPlayer returnPlayer = null;
		CarcPlayerByLocalPlayerId.TryGetValue(aLocalPlayerId, out returnPlayer);
		return returnPlayer;
	}
	
	/// <summary>
	/// The lookup entry is found through the slot's player, so it is removed before the slot is
	/// handed to base.RemovePlayer.
	/// </summary>
	public override void RemovePlayer(int aIndex){
		if(!PlayersBySlotIndex.ContainsKey(aIndex))
			return;
			
		if(CarcPlayerByLocalPlayerId.ContainsKey(PlayersBySlotIndex[aIndex].LocalPlayerID))
			CarcPlayerByLocalPlayerId.Remove(PlayersBySlotIndex[aIndex].LocalPlayerID);
		base.RemovePlayer(aIndex);
	}
	
	//add/remove Expansions and options

	public void AddExpansion(EGameVersion aExpansion)
	{
		//if player did not buy the pack and is not in the tuto
		if(!IglooSaveGameManager.Instance.DataIAPStore.IsBuy(aExpansion) &&
			LHTutorialManager.Instance == null)
		{
			// The request is ignored without notice when the pack is not bought and no tutorial
			// manager exists.
			return;
		}

		GameVersions.AddFlag((int)aExpansion);
	}

	public void RemoveExpansion(EGameVersion aExpansion)
	{
		GameVersions.RemoveFlag((int)aExpansion);
	}

	/// <summary>
	/// Replaces the whole mask and skips the purchase check made in AddExpansion.
	/// </summary>
	public void SetExpansion(int aExpansion)
	{
		GameVersions.FlagValue = aExpansion;
	}
	
	//options
	public void SetOption(int aOption){
		GameOptions.FlagValue = aOption;
	}

	public void AddOption(EGameOption aOption)
	{
		GameOptions.AddFlag((int)aOption);
	}

	public void RemoveOption(EGameOption aOption)
	{
		GameOptions.RemoveFlag((int)aOption);
	}
	
	public bool IsOptionEnabled(EGameOption aOption)
	{
		return GameOptions.HasFlag((int)aOption);
	}
	
	/// <summary>
	/// Has the same effect as SetOption: the whole option mask is replaced.
	/// </summary>
	public void SetupOptionFromFlagValue(int aFlagValue)
	{
		GameOptions.FlagValue = aFlagValue;
	}
    
    /// <summary>
    /// Online games always return false. Offline, two or more HUMAN entries mean pass-and-play; for
    /// example, HUMAN, AI, HUMAN counts 2 and returns true.
    /// </summary>
    public bool IsPassAndPlayGame() {
        if(!IsOnline) { //local game
			int nbHumanPlayer = 0;
			List<int> playerTypeList = GetPlayerTypeList();
			for(int i = 0; i < playerTypeList.Count; i++)
			{
				if(playerTypeList[i] == (int)ECreatePlayerType.HUMAN)
				{
					nbHumanPlayer++;
				}
			}
			
			if(nbHumanPlayer >= 2)
			{
				return true;
			}
        }
		return false;
    }
}
