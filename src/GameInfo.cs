/*
 * Holds the roster and turn state of one game session: players keyed by seat slot (at most six),
 * the turn order of local IDs in GameState.NextPlayers, and separate friend, ignore and main-lobby
 * lists. Offline, AddPlayer hands out local and web IDs from a running counter. Online, lobby
 * events are registered once the application is ready, and they fill seats from server player
 * records, reusing a seat whose local ID is still -1. Adding a player appends its local ID to
 * NextPlayers; removing one drops it and shifts the IDs of seats from that slot upward down by
 * one. The constructor and Dispose both go through Reset, and the turn queries combine IsOnline,
 * MyTurn, CurrentPlayer and the connected account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.zenmerix.@async;

public class GameInfo : System.IDisposable
{

    /// <summary>
    /// Read and written only through IsTutorial and SetIsTutorial; Reset leaves it as it was.
    /// </summary>
    private bool m_IsTuto;
	#region Constants

	/// <summary>
	/// Number of seat slots, so slot keys run 0 to 5. GetNextAvailablePlayerSlotIndex,
	/// GetPlayerTypeList, GetPlayerNameList and DecrementAllLocalIdAbove only scan this range.
	/// </summary>
	public const int MAX_PLAYER_COUNT = 6;

	#endregion

	#region Events

	/// <summary>
	/// Raised with the new CurrentPlayer when the setter changes it to a non-null player, or by an
	/// explicit TriggerOnCurrentPlayerChanged call.
	/// </summary>
	public Action<NordadexPlayer> OnCurrentPlayerChanged;

	#endregion

	#region Properties

	public List<NordadexPlayer> Friends
	{
		get
		{
			return m_Friends;
		}
	}

	public List<NordadexPlayer> Ignores
	{
		get
		{
			return m_Ignores;
		}
	}

	public List<NordadexPlayer> MainLobbyPlayers
	{
		get
		{
			return m_MainLobbyPlayers;
		}
	}

	/// <summary>
	/// Maps seat slot index to player. Keys need not be contiguous: removing a player leaves a gap,
	/// and GetNextAvailablePlayerSlotIndex fills the lowest gap first.
	/// </summary>
	public Dictionary<int, NordadexPlayer> PlayersBySlotIndex
	{
		get;
		set;
	}

	/// <summary>
	/// Counts occupied slots only, because empty slots have no dictionary entry.
	/// </summary>
	public int PlayerCount
	{
		get
		{
			return this.PlayersBySlotIndex.Values.Count;
		}
	}

	public bool IsOnline
	{
		get;
		set;
	}

	public bool IsRanked
	{
		get;
		set;
	}

	public bool IsPrivate
	{
		get;
		set;
	}

	public bool WillBeMyTurn
	{
		get;
		set;
	}

	/// <summary>
	/// Offline, every turn is played on this device, so the getter reports true whatever is stored.
	/// The setter always stores the value, so a value written while offline takes effect once
	/// IsOnline becomes true.
	/// </summary>
	public bool MyTurn
	{
		get
		{
			if (IsOnline)
			{
				return m_MyTurn;
			}
			else
			{
				return true;
			}
		}
		set
		{
			m_MyTurn = value;
		}
	}

	/// <summary>
	/// Server status snapshot that CheckFillGameStateFromBinary uses to restore GameState; Reset
	/// and Dispose clear it.
	/// </summary>
	public StatusReport RejoinGameData
	{
		get;
		set;
	}

	/// <summary>
	/// Invokes listeners even when CurrentPlayer is null, whereas the CurrentPlayer setter skips
	/// the notification for null.
	/// </summary>
	public void TriggerOnCurrentPlayerChanged()
	{
		if (OnCurrentPlayerChanged != null)
		{
			OnCurrentPlayerChanged(CurrentPlayer);
		}
	}

	public NordadexPlayer CurrentPlayer
	{
		get
		{
			return m_CurrentPlayer;
		}
		set
		{
			// Assigning the same player again does nothing, so the refresh and the event happen
			// only on a real change. Assigning null, as ResetGameOptions does, clears the player
			// without refreshing or notifying.
			if (m_CurrentPlayer!=value)
			{
				m_CurrentPlayer = value;

				if (m_CurrentPlayer!=null)
				{
					// The manager refresh of player info and clock runs before listeners are
					// notified.
					MonoSingleton<NordadexManager>.Instance.VelsavikManager.UpdatePlayerInfoAndClock();
					TriggerOnCurrentPlayerChanged();
				}

				
			}
		}
	}

	public GameState GameState
	{
		get
		{
			return m_GameState;
		}
		set
		{
			m_GameState = value;
		}
	}

	#endregion

	#region Members

	List<NordadexPlayer> m_Friends;

	List<NordadexPlayer> m_Ignores;

	List<NordadexPlayer> m_MainLobbyPlayers;

	NordadexPlayer m_CurrentPlayer;
	/// <summary>
	/// Next local and web ID that AddPlayer hands out offline. RemovePlayer steps it back (floored
	/// at 0) while offline, and Reset sets it to zero.
	/// </summary>
	int m_OfflinePlayerIdCounter;

	protected string m_MyManager = string.Empty;

	GameState m_GameState;

	bool m_MyTurn;

	/// <summary>
	/// Track a pending swap to a human agent for the current player. ChangePlayerAgent sets them,
	/// WaitForEndOfTurnForAgentSwap consumes them, and a later AI request for the same player
	/// cancels the swap by clearing them; -1 means no player.
	/// </summary>
	int m_HackForAISwapPlayerId = -1;
    bool m_HackForAISwapOngoing;

	#endregion

	#region Initialization

	/// <summary>
	/// Builds the containers and GameState before calling Reset, because Reset calls
	/// GameState.Reset and RemoveAllPlayer, and both need them.
	/// </summary>
	public GameInfo(string aMyManager)
	{

		m_MyManager = aMyManager;

		m_Friends = new List<NordadexPlayer>();
		m_Ignores = new List<NordadexPlayer>();
		m_MainLobbyPlayers = new List<NordadexPlayer>();

        PlayersBySlotIndex = new Dictionary<int, NordadexPlayer>();

		GameState = CreateGameState();

		IsOnline = false;

		// Listeners are not added here but only when the application signals it is ready;
		// UnregisterEvents drops this subscription again.
		MonoSingleton<ApplicationManager>.Instance.ApplicationReady += RegisterEvents;

		this.Reset(aMyManager);
	}

	/// <summary>
	/// Reset runs first while GameState still exists, since it resets the state and removes players
	/// through it. Only after that is m_GameState set to null, so the instance cannot be Reset
	/// again after Dispose.
	/// </summary>
	public void Dispose()
	{
		this.Reset(m_MyManager);

		if (m_Friends != null)
		{
			m_Friends.Clear();
		}

		if (m_Ignores != null)
		{
			m_Ignores.Clear();
		}

		if (m_MainLobbyPlayers != null)
		{
			m_MainLobbyPlayers.Clear();
		}

		if (PlayersBySlotIndex != null)
		{
			PlayersBySlotIndex.Clear();
		}

		m_GameState = null;
		m_CurrentPlayer = null;
		RejoinGameData = null;
		
		MonoSingleton<ApplicationManager>.Instance.ApplicationReady -= RegisterEvents;
		UnregisterEvents();
	}

	/// <summary>
	/// Subscribes the lobby and clock handlers on the shared GenericEventManager. Each listener
	/// added here has to be removed in UnregisterEvents with the same type argument and handler.
	/// </summary>
	protected virtual void RegisterEvents()
	{
		MonoSingleton<GenericEventManager>.Instance.AddListener<int>(EGlobalEvent.OnLobbyJoined, OnLobbyJoined);
		MonoSingleton<GenericEventManager>.Instance.AddListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedLobby);
		MonoSingleton<GenericEventManager>.Instance.AddListener<int>(EGlobalEvent.OnPlayerLeftLobby, OnPlayerLeftLobby);
		MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnLobbyCreated, OnLobbyCreated);
		MonoSingleton<GenericEventManager>.Instance.AddListener<ClocksStatusRequest>(EGlobalEvent.OnClocksStatus, UpdatePlayersClocks);
	}

	protected virtual void UnregisterEvents()
	{
		if(MonoSingleton<GenericEventManager>.Instance!=null)
		{
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<int>(EGlobalEvent.OnLobbyJoined, OnLobbyJoined);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<com.zenmerix.Player>(EGlobalEvent.OnPlayerJoinedLobby, OnPlayerJoinedLobby);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<int>(EGlobalEvent.OnPlayerLeftLobby, OnPlayerLeftLobby);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnLobbyCreated, OnLobbyCreated);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<ClocksStatusRequest>(EGlobalEvent.OnClocksStatus, UpdatePlayersClocks);
		}
		

		MonoSingleton<ApplicationManager>.Instance.ApplicationReady -= RegisterEvents;
	}

	/// <summary>
	/// This method and the Create* methods below are the only places here where state, player and
	/// agent instances are built, so a subclass can override them to supply its own types.
	/// </summary>
	protected virtual GameState CreateGameState()
	{
		return new GameState();
	}

	protected virtual NordadexPlayer CreatePlayer(ECreatePlayerType aCreatePlayerType, int aLocalPlayerId, int aWWWPlayerId, string aName)
	{
		return new NordadexPlayer(aCreatePlayerType, aLocalPlayerId, aWWWPlayerId, aName);
	}

	protected virtual NordadexPlayer CreatePlayer(com.zenmerix.Player aPlayer)
	{
		return new NordadexPlayer(aPlayer);
	}

	protected virtual Agent CreateHumanAgent()
	{
		return new Agent(EPlayerType.Human);
	}

	protected virtual Agent CreateTutorialAgent()
	{
		return new Agent(EPlayerType.Tutorial);
	}

	protected virtual Agent CreateAIAgent(EAILevel aAILevel)
	{
		return new Agent(EPlayerType.AI);
	}

	/// <summary>
	/// The base version has no configuration to return and yields null.
	/// </summary>
	public virtual GameConfigurationData GetGameData()
	{
		return null;
	}

	/// <summary>
	/// Deserializes the configuration's raw byte payload into GameConfigurationData through
	/// ByteConverter.
	/// </summary>
	public virtual GameConfigurationData ExtractGameData(GameConfiguration aConfig)
	{
		return ByteConverter.ByteArrayToObject<GameConfigurationData>(aConfig.data);
	}

    /// <summary>
    /// Hook called only after GameState has been filled from text or binary data; it is empty in
    /// the base class.
    /// </summary>
    public virtual void UpdateData()
    {

    }

	#endregion

	#region Methods


	/// <summary>
	/// Returns the instance to an empty offline session: the counter is zeroed, GameState is reset,
	/// CurrentPlayer is cleared, all seats are removed and the flags are cleared. Friend, ignore
	/// and main-lobby lists are kept; only Dispose clears them. RemoveAllPlayer runs while IsOnline
	/// still holds its old value, so an offline removal decrements the counter that was just
	/// zeroed, and the Max(0) clamp keeps it at 0.
	/// </summary>
	public virtual void Reset(string aMyManager)
	{
		m_MyManager = aMyManager;

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::Reset");
		}

		m_OfflinePlayerIdCounter = 0;

		GameState.Reset();

		this.ResetGameOptions();
		this.RemoveAllPlayer();

		RejoinGameData = null;

		IsOnline = false;
		IsPrivate = false;
		IsRanked = false;
		WillBeMyTurn = false;

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::Reset WillBeMyTurn is now false");
		}

		if (PlayersBySlotIndex == null)
		{
			PlayersBySlotIndex = new Dictionary<int, NordadexPlayer>();
		}
		else
		{
			PlayersBySlotIndex.Clear();
		}

	}

	/// <summary>
	/// Virtual so a subclass can reset its own options. The base only clears CurrentPlayer, and the
	/// setter raises no event for null.
	/// </summary>
	protected virtual void ResetGameOptions()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::ResetGameOptions");
		}

		CurrentPlayer = null;
	}

	/// <summary>
	/// Does nothing once any seat is filled, so a repeated join does not add seats twice. Otherwise
	/// it adds aPlayerCount unnamed human seats. While IsOnline is false each seat gets a counter
	/// ID (0, 1, 2...). When online they keep local ID -1 and become the unset seats that
	/// AddOnlinePlayer fills later.
	/// </summary>
	private void OnLobbyJoined(int aPlayerCount)
	{

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + " GameInfo " + m_MyManager + "::OnLobbyJoined");
		}

		if (PlayerCount > 0)
		{
			return;
		}

		for (int i = 0; i < aPlayerCount; i++)
		{
			AddPlayer(ECreatePlayerType.Human, string.Empty);
		}


	}

	void OnPlayerJoinedLobby(com.zenmerix.Player aPlayer)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG SAM_ADDPLAYER GameInfo " + m_MyManager + "::OnPlayerJoinedLobby");
		}

		AddOnlinePlayer(aPlayer);
	}

	/// <summary>
	/// Finds the leaving player by web ID and then its slot by reference. Its VELSAVIKPlayer link
	/// is cleared before RemovePlayerWithWWWId removes the seat, destroys the player and shifts the
	/// later local IDs.
	/// </summary>
	void OnPlayerLeftLobby(int aWWWPlayerId)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + " GameInfo " + m_MyManager + "::OnOnlinePlayerJoin");
		}

		NordadexPlayer player = GetPlayerWithWWWId(aWWWPlayerId);

		if (player != null)
		{
			int playerIndex = this.GetPlayerIndex(player);

			if (PlayersBySlotIndex.ContainsKey(playerIndex))
			{
				PlayersBySlotIndex[playerIndex].SetVELSAVIKPlayer(null);
				this.RemovePlayerWithWWWId(aWWWPlayerId);
			}
		}
	}

	/// <summary>
	/// Seats the connected account as a new human player in the first free slot, or online in the
	/// slot that already holds its web ID. Without a connected account it only logs an error.
	/// </summary>
	void OnLobbyCreated()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ONLINE SAM_ADDPLAYER GameInfo " + m_MyManager + "::OnLobbyCreated");
		}

		if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null)
		{
			AddNewPlayer(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer);
		}
		else
		{
			Debug.LogError("GameInfo::OnLobbyCreated ConnectedPlayer is null");
		}
	}

	#endregion

	#region Friends

	/// <summary>
	/// Linear search by web ID that returns the first match or null; GetIgnore and
	/// GetMainLobbyPlayer do the same on their lists.
	/// </summary>
	public NordadexPlayer GetFriend(int aWWWId)
	{
		for (int i = 0; i < m_Friends.Count; ++i)
		{
			NordadexPlayer player = m_Friends[i];

			if (player.WWWPlayerID != aWWWId)
			{
				continue;
			}

			return player;
		}

		return null;
	}

	public NordadexPlayer GetIgnore(int aWWWId)
	{
		for (int i = 0; i < m_Ignores.Count; ++i)
		{
			NordadexPlayer player = m_Ignores[i];

			if (player.WWWPlayerID != aWWWId)
			{
				continue;
			}

			return player;
		}

		return null;
	}

	public void ClearFriendList()
	{
		m_Friends.Clear();
	}

	public void ClearIgnoreList()
	{

		m_Ignores.Clear();
	}

	/// <summary>
	/// The list passed in is the set to keep: main-lobby entries whose web ID is absent from it are
	/// dropped, and no new entries are added. The loop runs backwards so that RemoveAt does not
	/// skip the element after each removal. Example: local [3,5,8] with a list of [5,8] removes 3.
	/// </summary>
	public void RemoveMainLobbyPlayer(List<SmallPlayer> aMainLobbyPlayerList)
	{

		for (int i = m_MainLobbyPlayers.Count - 1; i >= 0; i--)
		{
			bool found = false;
			for (int j = 0; j < aMainLobbyPlayerList.Count; j++)
			{
				if (m_MainLobbyPlayers[i].WWWPlayerID == aMainLobbyPlayerList[j].w_w_w_id)
				{
					found = true;
					break;
				}
			}

			if (!found)
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log("DEBUG GameInfo " + m_MyManager + "::RemoveMainLobbyPlayer player not found");
				}
				m_MainLobbyPlayers.RemoveAt(i);
			}
		}

	}

	/// <summary>
	/// Creates a human with local ID -1 and an empty name. There is no duplicate check, so adding
	/// the same ID twice gives two entries, and lookups return the first.
	/// </summary>
	public void AddMainLobbyPlayer(int aWWWid)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG GameInfo " + m_MyManager + "::AddMainLobbyPlayer wwwID " + aWWWid);
		}

		NordadexPlayer NewPlayer = CreatePlayer(ECreatePlayerType.Human, -1, aWWWid, string.Empty);
		NewPlayer.Agent = CreateHumanAgent();
		m_MainLobbyPlayers.Add(NewPlayer);
	}

	public NordadexPlayer GetMainLobbyPlayer(int aWWWId)
	{
		for (int i = 0; i < m_MainLobbyPlayers.Count; ++i)
		{
			NordadexPlayer player = m_MainLobbyPlayers[i];

			if (player.WWWPlayerID != aWWWId)
			{
				continue;
			}

			return player;
		}

		return null;
	}

	/// <summary>
	/// Searches the main lobby, then friends, then ignores, and returns the first match's
	/// VELSAVIKPlayer. An ID present in several lists therefore resolves to the main-lobby entry.
	/// </summary>
	public com.zenmerix.Player GetVelsavikPlayerByWWWId(int aWWWId)
	{

		for (int i = 0; i < m_MainLobbyPlayers.Count; i++)
		{
			if (m_MainLobbyPlayers[i].WWWPlayerID == aWWWId)
			{
				return m_MainLobbyPlayers[i].VELSAVIKPlayer;
			}
		}

		for (int i = 0; i < m_Friends.Count; i++)
		{
			if (m_Friends[i].WWWPlayerID == aWWWId)
			{
				return m_Friends[i].VELSAVIKPlayer;
			}
		}

		for (int i = 0; i < m_Ignores.Count; i++)
		{
			if (m_Ignores[i].WWWPlayerID == aWWWId)
			{
				return m_Ignores[i].VELSAVIKPlayer;
			}
		}

		return null;
	}

	/// <summary>
	/// With the default aIsNewFriend of false the friend is added without updating the friend-count
	/// achievement. There is no duplicate check.
	/// </summary>
	public void AddFriend(com.zenmerix.Player aVELSAVIKPlayer, bool aIsNewFriend = false)
	{
		NordadexPlayer lPlayer = CreatePlayer(aVELSAVIKPlayer);
		lPlayer.Agent = CreateHumanAgent();
		m_Friends.Add(lPlayer);

		if (aIsNewFriend)
		{
			MonoSingleton<AchievementManager>.Instance.UpdateFriendCount(m_Friends.Count);
		}
	}

	/// <summary>
	/// An unknown ID returns early with no change; a real removal always reports the new friend
	/// count.
	/// </summary>
	public void RemoveFriend(int aWWWId)
	{
		NordadexPlayer lPlayer = GetFriend(aWWWId);
		if (lPlayer == null)
		{
			return;
		}

		m_Friends.Remove(lPlayer);

		MonoSingleton<AchievementManager>.Instance.UpdateFriendCount(m_Friends.Count);
	}

	public void AddIgnore(com.zenmerix.Player aVELSAVIKPlayer)
	{
		NordadexPlayer lPlayer = CreatePlayer(aVELSAVIKPlayer);
		lPlayer.Agent = CreateHumanAgent();
		m_Ignores.Add(lPlayer);
	}

	public void RemoveIgnore(int aWWWId)
	{
		NordadexPlayer lPlayer = GetIgnore(aWWWId);
		if (lPlayer == null)
		{
			return;
		}

		m_Ignores.Remove(lPlayer);
	}

	#endregion

	#region Players

	/// <summary>
	/// Marks the session online. It then reuses the seat already bound to this web ID, or else the
	/// first seat whose local ID is still -1, binds the server player to it and adds its local ID
	/// to NextPlayers if absent. With neither available, it seats a fresh player through
	/// AddNewPlayer, and in that branch the method returns null.
	/// </summary>
	protected virtual NordadexPlayer AddOnlinePlayer(com.zenmerix.Player aPlayer)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ONLINE SAM_ADDPLAYER GameInfo " + m_MyManager + "::AddOnlinePlayer");
		}

		IsOnline = true;

		NordadexPlayer newPlayer = GetPlayerWithWWWId(aPlayer.w_w_w_id);

		if (newPlayer == null)
		{
			newPlayer = GetNextUnsetPlayer();
		}

		if (newPlayer != null)
		{
			newPlayer.SetVELSAVIKPlayer(aPlayer);

			if (!GameState.NextPlayers.Contains(newPlayer.LocalPlayerID))
			{
				GameState.NextPlayers.Add(newPlayer.LocalPlayerID);
			}
		}
		else
		{
			AddNewPlayer(aPlayer);
		}

		return newPlayer;
	}

	/// <summary>
	/// When aLocalPlayerId is given and already taken, it returns null without adding. Offline with
	/// no local ID, the counter value becomes the local ID (and the web ID if none is given) and
	/// the counter advances: counter 2 gives local 2, web 2, counter 3. Online with no local ID the
	/// player keeps -1 and stays out of NextPlayers. The player is returned even when the inner
	/// AddPlayer finds no free slot.
	/// </summary>
	public NordadexPlayer AddPlayer(ECreatePlayerType aPlayerType, string aName, int aLocalPlayerId = -1, int aWWWPlayerId = -1, int aPlayerSlotIndex = -1)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE SAM_ADDPLAYER GameInfo " + m_MyManager + "::AddPlayer FULL localId:" + aLocalPlayerId + " slotIndex:" + aPlayerSlotIndex);
		}

		if (aLocalPlayerId != -1)
		{
			NordadexPlayer alreadyPresent = GetPlayerByLocalId(aLocalPlayerId);

			if (alreadyPresent != null)
			{
				return null;
			}
		}

		if (!IsOnline)
		{
			if (aLocalPlayerId == -1)
			{
				aLocalPlayerId = m_OfflinePlayerIdCounter;

				if (aWWWPlayerId == -1)
				{
					aWWWPlayerId = m_OfflinePlayerIdCounter;
				}

				m_OfflinePlayerIdCounter++;
			}
		}
		
		NordadexPlayer newPlayer = CreatePlayer(aPlayerType, aLocalPlayerId, aWWWPlayerId, aName);

		// The agent follows aPlayerType; a value outside these five cases leaves Agent unset.
		switch (aPlayerType)
		{
			case ECreatePlayerType.Human:
				newPlayer.Agent = CreateHumanAgent();
				break;
			case ECreatePlayerType.AIEasy:
				newPlayer.Agent = CreateAIAgent(EAILevel.Easy);
				break;
			case ECreatePlayerType.AIMedium:
				newPlayer.Agent = CreateAIAgent(EAILevel.Medium);
				break;
			case ECreatePlayerType.AIHard:
				newPlayer.Agent = CreateAIAgent(EAILevel.Hard);
				break;
			case ECreatePlayerType.Tutorial:
				newPlayer.Agent = CreateTutorialAgent();
				break;
		}

		this.AddPlayer(newPlayer, aPlayerSlotIndex);

		return newPlayer;
	}

	/// <summary>
	/// Adds the local ID to the turn order unless it is -1 or already there, then chooses a slot if
	/// none is given. Online it uses the slot already holding the same web ID, replacing that
	/// entry, or else the first free slot; offline it uses the first free slot. With all six taken
	/// it logs and returns null, and the NextPlayers entry made above is kept. An explicit slot
	/// index overwrites any occupant without removing it.
	/// </summary>
	public virtual NordadexPlayer AddPlayer(NordadexPlayer aNewPlayer, int aPlayerSlotIndex = -1)
	{
		if (ApplicationManager.useDebugLog)
		{
			if (aNewPlayer != null && aNewPlayer.VELSAVIKPlayer != null)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " ONLINE SAM_ADDPLAYER GameInfo " + m_MyManager + "::AddPlayer SHORT " + aNewPlayer.VELSAVIKPlayer.name + " localId:" + aNewPlayer.LocalPlayerID + " slotIndex:" + aPlayerSlotIndex);
			}
		}

		if (aNewPlayer.LocalPlayerID != -1 && !GameState.NextPlayers.Contains(aNewPlayer.LocalPlayerID))
		{
			GameState.NextPlayers.Add(aNewPlayer.LocalPlayerID);
		}

		if (aPlayerSlotIndex == -1)
		{
			if (IsOnline)
			{
				if (aNewPlayer.WWWPlayerID != -1)
				{
					aPlayerSlotIndex = this.GetPlayerIndexByWWWId(aNewPlayer.WWWPlayerID); 
				}

				if (aPlayerSlotIndex == -1)
				{
					aPlayerSlotIndex = GetNextAvailablePlayerSlotIndex();
				}
			}
			else
			{
				aPlayerSlotIndex = GetNextAvailablePlayerSlotIndex();
			}

			if (aPlayerSlotIndex == -1)
			{
				Debug.LogError("GameInfo " + m_MyManager + "::Trying to add a player, but no slot is free");
				return null;
			}
		}

		PlayersBySlotIndex[aPlayerSlotIndex] = aNewPlayer;

		return aNewPlayer;
	}

	/// <summary>
	/// Wraps a server player in a new human seat. Unlike AddOnlinePlayer, it never reuses an unset
	/// seat and does not change IsOnline.
	/// </summary>
	public NordadexPlayer AddNewPlayer(com.zenmerix.Player aVELSAVIKPlayer, int aPlayerSlotIndex = -1)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ONLINE SAM_ADDPLAYER GameInfo " + m_MyManager + "::AddNewPlayer slotIndex:" + aPlayerSlotIndex);
		}

		NordadexPlayer newPlayer = CreatePlayer(aVELSAVIKPlayer);
		newPlayer.Agent = CreateHumanAgent();

		this.AddPlayer(newPlayer, aPlayerSlotIndex);

		return newPlayer;
	}

	/// <summary>
	/// Works on a snapshot of the keys because RemovePlayer changes the dictionary, which would
	/// break a live enumeration.
	/// </summary>
	public void RemoveAllPlayer()
	{

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::RemoveAllPlayer");
		}

		List<int> copy = PlayersBySlotIndex.Keys.ToList<int>();
		for (int i = 0; i < copy.Count; ++i)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::RemoveAllPlayer " + copy[i]);
			}
			RemovePlayer(copy[i]);
		}
	}

	/// <summary>
	/// Removes the first seat with this local ID. The break right after RemovePlayer is needed
	/// because the removal changes the dictionary and continuing the foreach would throw.
	/// </summary>
	public void RemovePlayerWithLocalId(int aLocalPlayerId)
	{

		foreach (KeyValuePair<int, NordadexPlayer> pair in PlayersBySlotIndex)
		{

			if (pair.Value.LocalPlayerID != aLocalPlayerId)
			{
				continue;
			}

			RemovePlayer(pair.Key);
			break;
		}
	}

	/// <summary>
	/// Same pattern as RemovePlayerWithLocalId, matching on web ID; the break keeps the foreach
	/// from running on after the dictionary has changed.
	/// </summary>
	public void RemovePlayerWithWWWId(int aWWWPlayerId)
	{

		foreach (KeyValuePair<int, NordadexPlayer> pair in PlayersBySlotIndex)
		{

			if (pair.Value.WWWPlayerID != aWWWPlayerId)
			{
				continue;
			}

			RemovePlayer(pair.Key);
			break;
		}
	}

	/// <summary>
	/// Drops the player's local ID from the turn order, destroys the player, frees the slot, then
	/// renumbers the seats in slots aIndex to 5 down by one. Offline the counter also steps back,
	/// clamped at 0. Example offline: slots 0,1,2 with IDs 0,1,2; removing slot 1 turns slot 2 into
	/// ID 1 and moves the counter from 3 to 2, so the next player added gets ID 2.
	/// </summary>
	public virtual void RemovePlayer(int aIndex)
	{
		if (!PlayersBySlotIndex.ContainsKey(aIndex))
		{
			return;
		}
		
		GameState.NextPlayers.Remove(PlayersBySlotIndex[aIndex].LocalPlayerID);
		PlayersBySlotIndex[aIndex].Destroy();
		PlayersBySlotIndex.Remove(aIndex);
		DecrementAllLocalIdAbove(aIndex);

		if (!IsOnline)
		{
			m_OfflinePlayerIdCounter--;
			m_OfflinePlayerIdCounter = Mathf.Max(0, m_OfflinePlayerIdCounter);
		}
	}

	/// <summary>
	/// Rotates the turn order by moving the head to the tail, e.g. [2,0,1] becomes [0,1,2]. First()
	/// throws on an empty list.
	/// </summary>
	public void CycleNextPlayer()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG SAM_PRIVATE_START GameInfo " + m_MyManager + "::CycleNextPlayer");
		}

		int firstPlayerId = GameState.NextPlayers.First();
		GameState.NextPlayers.RemoveAt(0);
		GameState.NextPlayers.Add(firstPlayerId);
	}

	/// <summary>
	/// Lowest unused slot in 0 to 5, or -1 when all six are taken.
	/// </summary>
	public int GetNextAvailablePlayerSlotIndex()
	{
		for (int i = 0; i < MAX_PLAYER_COUNT; ++i)
		{
			if (PlayersBySlotIndex.ContainsKey(i))
			{
				continue;
			}

			return i;
		}

		return -1;
	}

	/// <summary>
	/// Local ID at the head of the turn order; throws if NextPlayers is empty.
	/// </summary>
	public int GetNextPlayerLocalId()
	{
		return GameState.NextPlayers.First();
	}

	/// <summary>
	/// First seat whose local ID is still -1. When there are several, dictionary enumeration order
	/// decides which one is returned.
	/// </summary>
	public NordadexPlayer GetNextUnsetPlayer()
	{

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{

			if (pair.LocalPlayerID != -1)
			{
				continue;
			}

			return pair;
		}

		return null;
	}

	public bool IsNextPlayerInGame()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG SAM_PRIVATE_START GameInfo " + m_MyManager + "::IsNextPlayerInGame playerId:" + GameState.NextPlayers.First());
		}
		return IsPlayerInGame(GameState.NextPlayers.First());
	}

	public bool IsNextPlayerHuman()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG SAM_PRIVATE_START GameInfo " + m_MyManager + "::IsNextPlayerHuman playerId:" + GameState.NextPlayers.First());
		}
		return IsPlayerHuman(GameState.NextPlayers.First());
	}

	/// <summary>
	/// False both when no seat has the ID and when the seat's presence is anything other than
	/// InGame.
	/// </summary>
	public bool IsPlayerInGame(int aPlayerLocalId)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG SAM_PRIVATE_START GameInfo " + m_MyManager + "::IsPlayerInGame playerId:" + aPlayerLocalId);
		}

		NordadexPlayer player = GetPlayerByLocalId(aPlayerLocalId);

		return player != null && player.Presence == EPlayerPresence.InGame;
	}

	/// <summary>
	/// Precondition: a seat with this local ID must exist and have an Agent, because neither is
	/// null-checked.
	/// </summary>
	public bool IsPlayerHuman(int aPlayerLocalId)
	{
		return GetPlayerByLocalId(aPlayerLocalId).Agent.PlayerType == EPlayerType.Human;
	}

	/// <summary>
	/// Offline, it randomizes NextPlayers in place with the Shuffle extension. Online, the order is
	/// left unchanged and only a warning is logged.
	/// </summary>
	public void ShufflePlayerOrder()
	{
		if (IsOnline)
		{
			Debug.LogWarning(" GameInfo " + m_MyManager + "::ShufflePlayerOrder not implemented");
		}
		else
		{
			GameState.NextPlayers.Shuffle();
		}

		Debug.Log(" GameInfo " + m_MyManager + "::ShufflePlayerOrderer");

	}

	/// <summary>
	/// Asking for AI installs a Medium AI at once and cancels any pending human swap for that
	/// player. Asking for Human for the player whose turn is running defers the swap to
	/// WaitForEndOfTurnForAgentSwap, so the current agent finishes the turn; any other player gets
	/// a human agent at once. Asking for Tutorial installs an Easy AI agent. The player must exist.
	/// </summary>
	public void ChangePlayerAgent(int aPlayerLocalId, EPlayerType aNewAgentType)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "ONLINE GameInfo " + m_MyManager + "::ChangePlayerAgent " + aPlayerLocalId + " " + aNewAgentType.ToString());
		}

		NordadexPlayer player = this.GetPlayerByLocalId(aPlayerLocalId);

		switch (aNewAgentType)
		{
			case EPlayerType.AI:
				if (m_HackForAISwapOngoing && aPlayerLocalId == m_HackForAISwapPlayerId)
				{
					m_HackForAISwapOngoing = false;
					m_HackForAISwapPlayerId = -1;
				}
				player.Agent = CreateAIAgent(EAILevel.Medium);
				break;
			case EPlayerType.Human:
				if (CurrentPlayer != null && CurrentPlayer.LocalPlayerID == aPlayerLocalId)
				{
					if (ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "ONLINE GameInfo " + m_MyManager + "::ChangePlayerAgent hack for AI swap");
					}
					m_HackForAISwapOngoing = true;
					m_HackForAISwapPlayerId = aPlayerLocalId;
					// The coroutine runs on GameManager because StartCoroutine belongs to
					// MonoBehaviour and GameInfo is a plain object.
					MonoSingleton<GameManager>.Instance.StartCoroutine(WaitForEndOfTurnForAgentSwap(player));
				}
				else
				{
					player.Agent = CreateHumanAgent();
				}
				break;
			case EPlayerType.Tutorial:
				player.Agent = CreateAIAgent(EAILevel.Easy);
				break;
		}
	}

	/// <summary>
	/// Gives the connected account's own seat an AI agent of the chosen level. Precondition:
	/// ConnectedPlayer is non-null.
	/// </summary>
	public void UnitTest_ChangePlayerAgent(EAILevel aAILevel)
	{

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{
			if (pair.WWWPlayerID != MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
			{
				continue;
			}

			pair.Agent = CreateAIAgent(aAILevel);
			return;
		}
	}

	/// <summary>
	/// Checks once per frame until the turn leaves this player or an AI request clears
	/// m_HackForAISwapOngoing. If the turn passed normally, it clears the flag, waits one more
	/// frame, then installs the human agent. If the swap was cancelled, the agent set by the AI
	/// request stays. In both cases the pending player ID goes back to -1.
	/// </summary>
	IEnumerator WaitForEndOfTurnForAgentSwap(NordadexPlayer player)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "ONLINE GameInfo " + m_MyManager + "::WaitForEndOfTurnForAgentSwap hack for AI swap");
		}

		while (m_HackForAISwapOngoing && CurrentPlayer.LocalPlayerID == player.LocalPlayerID)
		{
			yield return null;
		}

		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "ONLINE GameInfo " + m_MyManager + "::WaitForEndOfTurnForAgentSwap hack end of AI swap Interruption: " + !m_HackForAISwapOngoing);
		}


        if (m_HackForAISwapOngoing)
        {
			m_HackForAISwapOngoing = false;
			yield return null;
            player.Agent = CreateHumanAgent();
        }
		m_HackForAISwapPlayerId = -1;
	}

	/// <summary>
	/// Compares web IDs with the seat of the connected account; returns false when offline or when
	/// that seat is missing.
	/// </summary>
	public bool IsMyPlayer(com.zenmerix.Player aPlayer)
	{
		NordadexPlayer player = GetMyOnlinePlayer();

		if (player == null)
		{
			return false;
		}

		return aPlayer.w_w_w_id == player.WWWPlayerID;
	}

	/// <summary>
	/// Null when offline, without a connected account, or when no seat carries that account's web
	/// ID.
	/// </summary>
	public NordadexPlayer GetMyOnlinePlayer()
	{

		if (!IsOnline || MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer == null)
		{
			return null;
		}

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{
			if (pair.WWWPlayerID != MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id)
			{
				continue;
			}

			return pair;
		}

		return null;
	}

	/// <summary>
	/// MyTurn gates everything, and it is always true offline. Online with our seat found, it
	/// compares that seat's local ID with CurrentPlayer's. Otherwise any current player whose agent
	/// is not AI counts, so Human and Tutorial agents both pass. CurrentPlayer must be set.
	/// </summary>
	public bool IsMyPlayerTurn()
	{
		if (!this.MyTurn)
		{
			return false;
		}

		if (this.IsOnline && GetMyOnlinePlayer() != null)
		{
			return GetMyOnlinePlayer().LocalPlayerID == this.CurrentPlayer.LocalPlayerID;
		}
		else
		{
			return this.CurrentPlayer.Agent.PlayerType != EPlayerType.AI;
		}
	}

	/// <summary>
	/// Online with our seat present, it returns our own local ID; otherwise it returns the current
	/// player's ID, which requires CurrentPlayer to be set.
	/// </summary>
	public int GetPlayingPlayerLocalId()
	{
		if (this.IsOnline && GetMyOnlinePlayer() != null)
		{
			return GetMyOnlinePlayer().LocalPlayerID;
		}
		else
		{
			return this.CurrentPlayer.LocalPlayerID;
		}
	}

	/// <summary>
	/// Online, it compares our seat's local ID with the head of the queue read through
	/// GameState.GetBaseState(); offline it always returns true.
	/// </summary>
	public bool AmINextPlayer()
	{
		if (this.IsOnline)
		{
			if (ApplicationManager.useDebugLog)
			{
				if (GetMyOnlinePlayer() != null)
				{
					Debug.Log("SAM SAM_PRIVATE_START GameInfo " + m_MyManager + "::AmINextPlayer LocalId:" + GetMyOnlinePlayer().LocalPlayerID + " NextId" + GameState.GetBaseState().NextPlayers.First());
				}
				else
				{
					Debug.Log("SAM SAM_PRIVATE_START GameInfo " + m_MyManager + "::AmINextPlayer LocalId:null NextId" + GameState.GetBaseState().NextPlayers.First());
				}
			}

			return GetMyOnlinePlayer() != null && GetMyOnlinePlayer().LocalPlayerID == GameState.GetBaseState().NextPlayers.First();
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Local IDs in dictionary enumeration order, not slot order; GetPlayerTypeList and
	/// GetPlayerNameList instead walk slots 0 to 5 in order.
	/// </summary>
	public List<int> GetLocalPlayerIdList()
	{

		List<int> list = new List<int>();

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{
			list.Add(pair.LocalPlayerID);
		}

		return list;
	}

	public List<int> GetWWWPlayerIdList()
	{

		List<int> list = new List<int>();

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{
			list.Add(pair.WWWPlayerID);
		}

		return list;
	}

	/// <summary>
	/// Web IDs of all seated players minus the first occurrence of the connected account's ID.
	/// Unset seats contribute whatever web ID they hold.
	/// </summary>
	public List<int> GetInvitePlayerList()
	{
		List<int> list = GetWWWPlayerIdList();

		if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer != null && list.Contains(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id))
		{
			list.Remove(MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.ConnectedPlayer.w_w_w_id);
		}

		return list;
	}

	/// <summary>
	/// Applies the lists in the order Absent, Present, InGame. Present excludes IDs that are also
	/// in game, and InGame runs last, so an ID in every list ends up InGame. An ID in both Absent
	/// and Present ends up Present.
	/// </summary>
	public void UpdatePlayerPresence(List<int> aAbsentPlayerList, List<int> aPresentPlayerList, List<int> aInGamePlayerList)
	{
		UpdatePlayerPresence(aAbsentPlayerList, EPlayerPresence.Absent);
		UpdatePlayerPresence(aPresentPlayerList.Except(aInGamePlayerList).ToList(), EPlayerPresence.Present);
		UpdatePlayerPresence(aInGamePlayerList, EPlayerPresence.InGame);
	}

	/// <summary>
	/// Unknown local IDs are logged as warnings and skipped.
	/// </summary>
	void UpdatePlayerPresence(List<int> aPlayerList, EPlayerPresence aPresence)
	{

		for (int i = 0; i < aPlayerList.Count; i++)
		{
			NordadexPlayer player = this.GetPlayerByLocalId(aPlayerList[i]);

			if (player == null)
			{
				Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::UpdatePlayerPresence player is null");
			}
			else
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::UpdatePlayerPresence " + player.VELSAVIKPlayer + ":" + aPresence);
				}
				player.Presence = aPresence;
			}
		}

	}

	public void UpdatePlayerPresence(NordadexPlayer aPlayer, EPlayerPresence aPresence)
	{

		if (aPlayer != null)
		{
			aPlayer.Presence = aPresence;
		}
		else
		{
			Debug.LogError(Time.frameCount + " GameInfo " + m_MyManager + "::UpdatePlayerPresence player is null");
		}
	}

	public bool IsAnyoneFriend(List<com.zenmerix.Player> aPlayers)
	{
		for (int i = 0; i < aPlayers.Count; i++)
		{
			if (GetFriend(aPlayers[i].w_w_w_id) != null)
			{
				return true;
			}
		}

		return false;
	}

	public void UpdateFriendPresence(List<int> aAbsentPlayerList, List<int> aPresentPlayerList)
	{
		UpdateFriendPresence(aAbsentPlayerList, EPlayerPresence.Absent);
		UpdateFriendPresence(aPresentPlayerList, EPlayerPresence.Present);
	}

	/// <summary>
	/// Looks friends up by web ID and skips unknown IDs silently, unlike the seat version, which
	/// warns.
	/// </summary>
	void UpdateFriendPresence(List<int> aPlayerList, EPlayerPresence aPresence)
	{

		for (int i = 0; i < aPlayerList.Count; i++)
		{
			NordadexPlayer player = GetFriend(aPlayerList[i]);

			if (player == null)
			{
				continue;
			}

			player.Presence = aPresence;
		}
	}

	/// <summary>
	/// Copies each clock onto the seat with that local ID; entries for IDs with no seat are
	/// ignored.
	/// </summary>
	public void UpdatePlayerClock(List<StatusReport.PlayerClock> aPlayerClockList)
	{

		for (int i = 0; i < aPlayerClockList.Count; i++)
		{
			NordadexPlayer player = GetPlayerByLocalId(aPlayerClockList[i].player_id);

			if (player == null)
			{
				continue;
			}

			player.Clock = aPlayerClockList[i].clock;
		}
	}
	
	/// <summary>
	/// LINQ Except is a set difference, so duplicate IDs are also collapsed in the result.
	/// </summary>
	public List<int> GetLocalPlayerIdListExcept(List<int> aExcept)
	{

		List<int> original = GetLocalPlayerIdList();

		return original.Except(aExcept).ToList();
	}

	public List<int> GetPlayerTypeList()
	{

		List<int> list = new List<int>();

		for (int i = 0; i < MAX_PLAYER_COUNT; ++i)
		{
			if (!PlayersBySlotIndex.ContainsKey(i))
			{
				continue;
			}

			list.Add((int)PlayersBySlotIndex[i].CreatedPlayerType);
		}

		return list;
	}

	public List<string> GetPlayerNameList()
	{

		List<string> list = new List<string>();

		for (int i = 0; i < MAX_PLAYER_COUNT; ++i)
		{
			if (!PlayersBySlotIndex.ContainsKey(i))
			{
				continue;
			}

			list.Add(PlayersBySlotIndex[i].Name);
		}

		return list;
	}

	public NordadexPlayer GetPlayerByLocalId(int aLocalPlayerId)
	{

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{
			if (pair.LocalPlayerID == aLocalPlayerId)
			{
				return pair;
			}
		}

		return null;
	}

	public NordadexPlayer GetPlayerAtIndex(int aPlayerIndex)
	{
		if (!PlayersBySlotIndex.ContainsKey(aPlayerIndex))
		{
			return null;
		}

		return PlayersBySlotIndex[aPlayerIndex];
	}

	public NordadexPlayer GetPlayerWithWWWId(int aWWWPlayerId)
	{

		foreach (NordadexPlayer pair in PlayersBySlotIndex.Values)
		{

			if (pair.WWWPlayerID != aWWWPlayerId)
			{
				continue;
			}

			return pair;
		}

		return null;
	}

	#endregion

	#region Game state

	/// <summary>
	/// Parses text into GameState; the UpdateData hook runs only after a successful fill.
	/// </summary>
	public bool FillGameStateFromData(string aData)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG GameInfo " + m_MyManager + "::FillGameStateFromData " + aData);
		}
		if (!GameState.FillFromData(aData))
		{
			return false;
		}

		this.UpdateData();

		return true;
	}

	/// <summary>
	/// Restores GameState from the binary data of the rejoin snapshot. Returns false when no
	/// snapshot is stored or the fill fails. RejoinGameData is not cleared afterwards.
	/// </summary>
	public bool CheckFillGameStateFromBinary()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " GameInfo " + m_MyManager + "::CheckFillGameStateFromBinary");
		}

		if (RejoinGameData == null)
		{
			return false;
		}

		if (!GameState.FillFromBinary(RejoinGameData.data))
		{
			return false;
		}
		
		UpdateData();

		return true;
	}
	#endregion

	#region Others 
	
	/// <summary>
	/// Offline, this device always counts as first; online, the VelsavikManager decides.
	/// </summary>
	public bool IsFirstPresentPlayer()
	{
		if (IsOnline)
		{
			return MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsFirstPresentPlayer();
		}

		return true;
	}

	/// <summary>
	/// Ticks only the online current player's clock, and only when that player is the local user
	/// and time remains. The popup appears on the call where the clock runs out. Later calls stop
	/// at the first ClockIsFinished check, so the popup is raised once per expiry. Its OK callback
	/// reports the match stop, closes the game screen, leaves the lobby or game and returns to the
	/// main menu.
	/// </summary>
	public void DecreaseClock()
	{
		if (!IsOnline || m_CurrentPlayer == null)
		{
			return;
		}

		if (m_CurrentPlayer.ClockIsFinished())
		{
			return;
		}

		if (!m_CurrentPlayer.IsMeReally())
		{
			return;
		}

		m_CurrentPlayer.DecreaseClock();

		if (!m_CurrentPlayer.ClockIsFinished())
		{
			return;
		}
		
		Debug.Log(" GameInfo " + m_MyManager + "::ClockIsFinished");
		GenericPopup.Show("CARC_UI_INGAME_TIMESUP", ELocalizationSection.UI_HUD, GenericPopup.EPopupButtons.Ok, (GenericPopup.EPopupResult result) =>
		{
			MonoSingleton<AmplitudeManager>.Instance.MatchStop(AmplitudeEndGameReason.time_up);
			MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveScreen(EScreen.GameScreen);
			MonoSingleton<NordadexManager>.Instance.VelsavikManager.QuitLobbyOrGame();
			MonoSingleton<GameManager>.Instance.QuitGame(EScreen.MainMenuScreen);
			
		});
	}

	/// <summary>
	/// A server clock update is applied only once a game has started, current game details exist
	/// and the message's game_id matches. Otherwise it is dropped, with a warning when debug
	/// logging is on. Each entry is matched to a seat by local ID. The current player's clock is
	/// also written when its VELSAVIKPlayer.id equals the entry's player_id, so the current player
	/// must be bound to a server player.
	/// </summary>
	void UpdatePlayersClocks(ClocksStatusRequest aClocksStatus)
	{
		if (MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.Game.GameStarted)
		{
			if (MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails != null)
			{ 
				if (aClocksStatus.game_id == MonoSingleton<NordadexManager>.Instance.VelsavikManager.Persistence.CurrentGameDetails.game_id)
				{
					for (int i = 0; i < aClocksStatus.clock.Count; i++)
					{
						NordadexPlayer player = GetPlayerByLocalId(aClocksStatus.clock[i].player_id);
						if (player == null)
						{
							continue;
						}

						player.Clock = aClocksStatus.clock[i].clock;

						if (m_CurrentPlayer != null && m_CurrentPlayer.VELSAVIKPlayer.id == aClocksStatus.clock[i].player_id)
						{
							m_CurrentPlayer.Clock = aClocksStatus.clock[i].clock;
						}
					}
				}
				else
				{
					if (ApplicationManager.useDebugLog)
					{
						Debug.LogWarning("UpdatePlayersClocks:: GameInfo " + m_MyManager + ":: receive update for clock but is not for current game");
					}
				}
			}
			else
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.LogWarning("UpdatePlayersClocks:: GameInfo " + m_MyManager + ":: receive update for clock but user has not a current game");
				}
			}
		}
		else
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.LogWarning("UpdatePlayersClocks:: GameInfo " + m_MyManager + ":: receive update for clock but game is not totaly init");
			}
		}
	}

	/// <summary>
	/// Slot of the seat with this local ID, or -1 with a warning; the overload taking a player
	/// object matches by reference and logs nothing.
	/// </summary>
	int GetPlayerIndex(int aLocalPlayerId)
	{

		foreach (KeyValuePair<int, NordadexPlayer> pair in PlayersBySlotIndex)
		{

			if (pair.Value.LocalPlayerID != aLocalPlayerId)
			{
				continue;
			}

			return pair.Key;
		}

		Debug.LogWarning(" GameInfo " + m_MyManager + "::Player not found!");

		return -1;
	}

	/// <summary>
	/// Slot already holding this web ID, or -1. AddPlayer uses it to put an online player back into
	/// the seat it already has.
	/// </summary>
	int GetPlayerIndexByWWWId(int aWWWId)
	{

		foreach (KeyValuePair<int, NordadexPlayer> pair in PlayersBySlotIndex)
		{

			if (pair.Value.WWWPlayerID == aWWWId)
			{
				return pair.Key;
			}
		}

		return -1;
	}

	int GetPlayerIndex(NordadexPlayer aPlayer)
	{

		foreach (KeyValuePair<int, NordadexPlayer> pair in PlayersBySlotIndex)
		{

			if (pair.Value != aPlayer)
			{
				continue;
			}

			return pair.Key;
		}

		return -1;
	}

	/// <summary>
	/// Called right after a slot is removed. For each remaining seat in slots aIndex to 5, it
	/// lowers the first matching NextPlayers entry and then the player's own local ID by one,
	/// keeping the two in step. The scan goes by slot index, so seats in lower slots keep their IDs
	/// whatever their values.
	/// </summary>
	void DecrementAllLocalIdAbove(int aIndex)
	{

		for (int i = aIndex; i < MAX_PLAYER_COUNT; i++)
		{

			if (!PlayersBySlotIndex.ContainsKey(i))
			{
				continue;
			}

			for (int j = 0; j < GameState.GetBaseState().NextPlayers.Count; j++)
			{

				if (GameState.GetBaseState().NextPlayers[j] != PlayersBySlotIndex[i].LocalPlayerID)
				{
					continue;
				}

				GameState.GetBaseState().NextPlayers[j]--;
				break;
			}

			PlayersBySlotIndex[i].LocalPlayerID--;
		}
	}
    public bool IsTutorial()
    {
        return m_IsTuto;
    }

    public void SetIsTutorial(bool IsTuto)
    {
        m_IsTuto = IsTuto;
    }
    #endregion
}
