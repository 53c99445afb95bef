using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using RentaBex.WelviNor.Allalor.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin;
using RentaBex.WelviNor.Plugin.Domain;

[ProtoBuf.ProtoContractAttribute()]
[Serializable]
public class CarcGameState : GameState
{
    protected int							m_TurnPlayed;
    private RentaBex.WelviNor.Allalor.Domain.Message.Message m_TempMessage	= null;
    private StringBuilder   				m_StringBuilder = new StringBuilder( 4096 );
    private RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent m_FirstPlayerEvent;
    
    public CarcGameState()
    {
        
    }
    
    public int TurnPlayed
    {
        get { return m_TurnPlayed; }
    }

    public void AddFirstPlayerEvent(int aPlayerId)
    {
#if DEBUG_LOG
        if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::AddFirstPlayerEvent");
        }
#endif
        m_FirstPlayerEvent = new NextPlayerEvent(aPlayerId, -1);      
    }
    
    public void ResetFirstPlayerEvent()
    {
        m_FirstPlayerEvent = null;
    }

 
    public void AddNextPlayerEvent( int aPlayerId, int aLastPlayerPlayedBy, bool aForceAdd = false)
    {
#if DEBUG_LOG
        if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE BUG_RESUME CarcGameState::AddNextPlayerEvent " + IsLoading + " " + aPlayerId + " " + aLastPlayerPlayedBy);
        }
#endif

        if (!aForceAdd && IsLoading)
            return;

        if (Events == null) {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }

        Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new NextPlayerEvent(aPlayerId, aLastPlayerPlayedBy));
    }

    public void AddStartGameEvent( int aFirstPlayer, int aExpansion, int aOption, List<int> aTileList, List<int> aPlayerLocalIdList, List<int> aPlayerWWWIdList, List<int> aPlayerType, List<string> aPlayerName, List<int> aPlayerOrder )
    {
#if DEBUG_LOG
        if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE JANE_PRIVATE_START CarcGameState::AddStartGameEvent " + IsLoading + " " + aFirstPlayer);
        }
#endif

		if (IsLoading) {
			return;
		}

        if (Events == null)
        {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }

        Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new StartGameEvent( aFirstPlayer, aExpansion, aOption, aTileList, aPlayerLocalIdList, aPlayerWWWIdList, aPlayerType, aPlayerName, aPlayerOrder ));

        // Add FirstPlayer event to the end of the list
        if (m_FirstPlayerEvent != null)
        {
            Events.Add(m_FirstPlayerEvent);
        }
    }

    public void AddVersionEvent(int  aVersion)
    {
#if DEBUG_LOG
        if( ApplicationManager.useDebugLog ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE CarcGameState::AddVersionEvent " + IsLoading + " " + aVersion);
        }
#endif

        if (IsLoading)
        {
            return;
        }

        if (Events == null)
        {
            Events = new List<RentaBex.WelviNor.Plugin.Domain.GameState.IEvent>();
        }

        Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new VersionEvent(aVersion));
    }

    public void AddPickColorEvent( int aPlayerID, int aColor )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::AddPickColorEvent " + IsLoading + " " + aPlayerID + " " + aColor);
        }
#endif

        if (IsLoading)
            return;
        
        if (Events == null) {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }

        Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new PickedColorEvent(aPlayerID, aColor));
    }

    public void AddPlaceTileEvent( int aPlayerID, int aPlayedByID, BoardPosition aPos, ETileEdge aRotation, bool aForceAdd = false ){
        
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE BUG_RESUME CarcGameState::AddPlaceTileEvent " + 
                "Loading:"  + IsLoading +
                " Player:" + aPlayerID + 
                " PlayedBy:" + aPlayedByID +
                " X:" + aPos.x + 
                " Y:" + aPos.y +
                " R:" + aRotation
            );
        }
#endif

        if( !aForceAdd && IsLoading )
            return;
        
        if( Events == null ) {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }
        
        if( MonoSingleton< GameManager >.Instance.Game != null && MonoSingleton< GameManager >.Instance.Game.IsMainThread ){
            Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new PlaceTileEvent(aPlayerID, aPlayedByID, aPos.x, aPos.y, (int)aRotation));
        }
    }
    
    public void AddPlaceMeepleEvent( int aPlayerID, int aPlayedByID, float aX, float aY, EMeepleType aMeepleType, bool aForceAdd = false )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE BUG_RESUME CarcGameState::AddPlaceMeepleEvent " + 
                "Loading:"  + IsLoading +
                " Player:" + aPlayerID + 
                " PlayedBy:" + aPlayedByID +
                " X:" + aX + 
                " Y:" + aY + 
                " Type" + aMeepleType
            );
        }
#endif

        if( !aForceAdd && IsLoading )
            return;
        
        if( Events == null ) {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }

        if( MonoSingleton< GameManager >.Instance.Game != null && MonoSingleton< GameManager >.Instance.Game.IsMainThread ){
            Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new PlaceMeepleEvent(aPlayerID, aPlayedByID, aX, aY, (int)aMeepleType));
        }
    }

    public void AddTakeBackMeepleEvent( int aPlayerID, int aPlayedByID, int aTileDataKey, EMeepleType aMeepleType )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE CarcGameState::AddTakeBackMeepleEvent " + IsLoading + " " + aPlayerID + " " + aPlayedByID + " " + aTileDataKey + " " + aMeepleType);
        }
#endif
        
        if (IsLoading)
            return;
        
        if (Events == null)
        {
            Events = new List< RentaBex.WelviNor.Plugin.Domain.GameState.IEvent >();
        }

        if( MonoSingleton< GameManager >.Instance.Game != null && MonoSingleton< GameManager >.Instance.Game.IsMainThread ){
            Events.Add((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)new TakeBackMeepleEvent(aPlayerID, aPlayedByID, aTileDataKey, (int)aMeepleType));
        }
    }

    public int	GetPickedColorEventCount()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::GetPickedColorEventCount");
        }
#endif

		if (Events == null)
		{
			return 0;
		}

		int retVal = 0;
		for( int i = 0; i < Events.Count; i++ )
		{
			IEvent  e = (IEvent)Events[ i ];
			if (e is PickedColorEvent)
			{
				retVal += 1;
			}
		}
		return retVal;
	}

    public StartGameEvent GetStartGameEvent()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::GetStartGameEvent");
        }
#endif

        if (Events == null) {
            return null;
        }

        for( int i = 0; i < Events.Count; i++ ){
            IEvent  l_Event = (IEvent)Events[ i ];

            if( l_Event is StartGameEvent ){
                return( (StartGameEvent)l_Event );
            }
        }

        return null;
    }

    public List< PickedColorEvent > GetPickedColorEvents()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::GetPickedColorEvents check all events");
        }
#endif

        if (Events == null)
        {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::GetPickedColorEvents no event");
            }
#endif
            return null;
        }

        List< PickedColorEvent >	results = new List<	PickedColorEvent >();
        for( int i = 0; i < Events.Count; i++ ){
            IEvent  l_Event = (IEvent)Events[ i ];

            if( l_Event is PickedColorEvent ){
#if DEBUG_LOG
                if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " JANE JANE_PRIVATE_START CarcGameState::GetPickedColorEvents add an event");
                }
#endif
                results.Add( (PickedColorEvent)l_Event );
            }
        }
        return( results );
    }

    public int	GetPickedColor( int aPlayerId )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " JANE JANE_PRIVATE_START CarcGameState::GetPickedColor " + aPlayerId);
        }
#endif

        if ( Events == null )
            return( -1 );

#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " JANE JANE_PRIVATE_START CarcGameState::GetPickedColor check all events");
        }
#endif
        for( int i = 0; i < Events.Count; i++ ){
            IEvent  l_Event = (IEvent)Events[ i ];

            if( l_Event is PickedColorEvent ){
                PickedColorEvent	pickedColorEvent = ( (PickedColorEvent)l_Event );
                if( pickedColorEvent.PlayerLocalID == aPlayerId ){
#if DEBUG_LOG
                    if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                        Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " JANE JANE_PRIVATE_START CarcGameState::GetPickedColor GOT ONE color:" + pickedColorEvent.Color);
                    }
#endif
                    return( pickedColorEvent.Color );
                }
            }
        }
        return( -1 );
    }

    
    public void	MakeEventVersion(  ){
        AddVersionEvent(MonoSingleton< ApplicationManager >.Instance.Configuration.EventVersion);
    }
    
    public void StartColorAssignment(){
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG JANE_PRIVATE_START CarcGameState::StartColorAssignment");
        }
#endif

		MonoSingleton< GameManager >.Instance.GameInfo.ShufflePlayerOrder();
        
        // Starting player will be the next player by default
        SendNextPlayerPickColor();
    }

    // Component pattern Override
    public override void SendMessage (List< int > aPlayersId, RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage)
    {	
        if (AllGameEventDone)
        {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::SendMessage " + aMessage.MessageType);
            }
#endif

            base.SendMessage (aPlayersId, aMessage);
        } else {
            MonoSingleton< GameManager >.Instance.StartCoroutine(Wait_SendMessage(aPlayersId, aMessage));
        }
    }

    
    
    private IEnumerator Wait_SendMessage (List< int > aPlayersId, RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage)
    {	
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::Wait_SendMessage " + aMessage.MessageType);
        }
#endif

        yield return new WaitForEndOfFrame();
        
        while (!AllGameEventDone) {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::Wait_SendMessage WAIT");
            }
#endif
			yield return new WaitForEndOfFrame();
        }
        
        SendMessage (aPlayersId, aMessage);
    }


    public override void ReceiveMessage(RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage)
    {	 
#if DEBUG_LOG
		if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " + "<color=black>"+"JANE JANE_PRIVATE_START CarcGameState::ReceiveMessage " + aMessage.MessageType + "</color>");
        }
#endif

        if ( MonoSingleton< NordadexManager >.Instance.AppWaitReconnectionToServerDuringOnlineGame ){
            if ( ApplicationManager.useDebugLog ){
                Debug.Log("CarcGameState::ReceiveMessage AppWaitReconnectionToServerDuringOnlineGame");
            }
            return;
        }

	    // Log for receiving message from server
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            string	l_NextPlayersString = Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " JANE JANE_PRIVATE_START CarcGameState::ReceiveMessage NEXT_PLAYERS";
            for( int l_Index = 0; l_Index < aMessage.GameState.NextPlayers.Count; l_Index++ ){
                l_NextPlayersString += " " + aMessage.GameState.NextPlayers[ l_Index ];
            }
            Debug.Log( l_NextPlayersString );
        }
#endif

		if (aMessage.MessageType == RentaBex.WelviNor.Allalor.Domain.Message.MessageType.UpdateGameState) {
			bool canDo = ReceiveUpdateGameState (aMessage);
			if (canDo) {	// Update BaseState and continue
				UpdateBaseState (aMessage.GameState);
				RestartExecution ();
                HasGameEventTemp = false;
			}
		}
		else {
			UpdateBaseState (aMessage.GameState);

			if (aMessage.MessageType == RentaBex.WelviNor.Allalor.Domain.Message.MessageType.PickColor) {
				ReceivePickColor (aMessage);
			} else if (aMessage.MessageType == RentaBex.WelviNor.Allalor.Domain.Message.MessageType.Version) {
				ReceiveVersion (aMessage);
			} else if (aMessage.MessageType == RentaBex.WelviNor.Allalor.Domain.Message.MessageType.LoadGameNow) {
				ReceiveLoadGameNow (aMessage);
			} else {
#if DEBUG_LOG
                if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::ReceiveMessage " + aMessage.MessageType + "</color>");
                }
#endif

				base.ReceiveMessage (aMessage);
			}
		}
    }

    private void ReceiveVersion(RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage){
        // Nothing to do but waiting next player
        
        if ( ApplicationManager.useDebugLog ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::ReceiveVersion");
        }
    }
    
    private void ReceivePickColor( RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::ReceivePickColor");
        }
#endif

		// Update player color assignment
		UpdatePlayerColors ();
        
        
        if( !MonoSingleton< GameManager >.Instance.GameInfo.AmINextPlayer() ){
            
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::ReceivePickColor ColorPicked I am not next player");
            }
#endif
            return;
        }

		if ( ((CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId()) ).ChooseColor() )
        {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::ReceiveMessage ChooseColor PlayerId " + MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() );
            }
#endif
			SendNextPresentPlayerPickColor ();
		}
		else if ( MonoSingleton< GameManager >.Instance.GameInfo.IsFirstPresentPlayer() && GetPickedColorEventCount() >= MonoSingleton< GameManager >.Instance.GameInfo.PlayerCount )
        {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::ReceiveMessage Send start game" );
            }
#endif
			SendStartGame ();
		}
    }

    private bool    HasCreatedAllPlayers()
    {
        // Check if all players have been instantiated
        if( MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence != null && MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails != null ) {
            for( int l_Index = 0; l_Index < MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails.players.Count; ++l_Index )
            {
                if( MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[ l_Index ].id ) == null ) {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    private IEnumerator	DoProcessLoadGameNow( RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage )
    {
        // Wait for all player to be created :
        if ( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline )
        {
            yield return new WaitForEndOfFrame();
            
            float failsafeTimer = 3.0f;
            while ( !HasCreatedAllPlayers() )
            {
                #if DEBUG_LOG
                if( ApplicationManager.useDebugLog ){
                    Debug.LogWarning(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState :: DoProcessLoadGameNow WARNING: Some players aren't created yet, praying for upcoming message from the server..");

                    for( int l_Index = 0; l_Index < MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails.players.Count; ++l_Index ){
                        if( MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[ l_Index ].id ) == null ) {
                            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " Waiting info for player id " + MonoSingleton< NordadexManager >.Instance.VelsavikManager.Persistence.CurrentGameDetails.players[ l_Index ].id );
                        }
                    }
                }
                #endif

                yield return new WaitForEndOfFrame();
                failsafeTimer -= Time.unscaledDeltaTime;
                if( failsafeTimer <= 0 )
                {
                 	if( ApplicationManager.useDebugLog ){
                        Debug.LogError(Time.frameCount + " CarcGameState :: DoProcessLoadGameNow ERROR: Some players are missing, reached timeout. Proceeding anyway...");
                    }
                    break;
                }
            }
        }

        UpdatePlayerColors();

        StartGameEvent  l_StartGameEvent = GetStartGameEvent();
        
        MonoSingleton< GameManager >.Instance.GameInfo.TileOrder                 = l_StartGameEvent.TileList;
        MonoSingleton< GameManager >.Instance.GameInfo.GameVersions.FlagValue    = l_StartGameEvent.Expansion;
        MonoSingleton< GameManager >.Instance.GameInfo.SetupOptionFromFlagValue( l_StartGameEvent.Option );
        
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log( "DEBUG BUG_PRIVATE_LOBBY CarcGameState::ReceiveMessage Dispatch OnColorAssignmentDone" );
        }
#endif

        MonoSingleton< GenericEventManager >.Instance.Dispatch( EGlobalEvent.OnLoadGameNow );
    }

	private void ReceiveLoadGameNow( RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage )
	{	
		#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::ReceiveLoadGameNow");
        }
		#endif

        // Run coroutine to properly wait for all players to be loaded before continuing
        MonoSingleton< ApplicationManager >.Instance.StartCoroutine( DoProcessLoadGameNow( aMessage ) );
	}

    private bool    ReceiveUpdateGameState( RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage )
    {   
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::ReceiveUpdateGameState");
        }
#endif
 
		// Wait for player presence and all game event executed
		if (!GameStarted || !AllGameEventDone) {
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::ReceiveMessage wait game started " + aMessage.MessageType + "------------------------" + "</color>");
            }
            if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                if (!GameStarted) {
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::ReceiveMessage wait game started" + "</color>");
                } else if (!AllGameEventDone) {
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::ReceiveMessage wait execute event is finished" + "</color>");
                }
            }
#endif
            
            HasGameEventTemp = true;
            MonoSingleton< GameManager >.Instance.StartCoroutine( Wait_ReceiveUpdateGameState( aMessage ) );
            
			return( false );
		}
		
        return( true );
    }
    
    private IEnumerator Wait_ReceiveUpdateGameState( RentaBex.WelviNor.Allalor.Domain.Message.Message aMessage )
    {
		if (m_TempMessage != null) {
#if DEBUG_LOG
			if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
	            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::Wait_ReceiveMessageAfterLoadingEnded</color> <color=red>UPDATE message and BREAK new coroutine</color>");
			}
#endif
			m_TempMessage = aMessage;
			yield break;
		} else {
#if DEBUG_LOG
			if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
	            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::Wait_ReceiveMessageAfterLoadingEnded</color> <color=red>UPDATE message and START new coroutine</color>");
			}
#endif
			m_TempMessage = aMessage;
		}
        
		while (!GameStarted || !AllGameEventDone) {
#if DEBUG_LOG
			if( ApplicationManager.useDebugLog && ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
				if (!GameStarted) {
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::Wait_ReceiveMessageAfterLoadingEnded </color> <color=red>WAIT game not started</color>");
                } else if (!AllGameEventDone) {
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " " +"<color=black>"+"CarcGameState::Wait_ReceiveMessageAfterLoadingEnded </color> <color=red>WAIT game execute event</color>");
				}
			}
#endif
            
			yield return new WaitForEndOfFrame();
        }

		RentaBex.WelviNor.Allalor.Domain.Message.Message temp = m_TempMessage;

		m_TempMessage = null;

#if DEBUG_LOG
		if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
			Debug.Log(Time.frameCount + " "+"<color=black>"+"CarcGameState::Wait_ReceiveMessageAfterLoadingEnded </color> <color=red>GAME STARTED -â€“ GO " + aMessage.MessageType + "</color>");
		}
#endif

        ReceiveMessage(temp);
    }

	public void UpdatePlayerColors()
	{
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::UpdatePlayerColors");
        }
#endif

		List< PickedColorEvent > l_PickColorEvents = GetPickedColorEvents();
		if (l_PickColorEvents == null)
		{
#if DEBUG_LOG
			if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
				Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUGCarcGameState::UpdatePlayerColors no event");
			}
#endif
			return;
		}
        
		for( int i = 0; i < l_PickColorEvents.Count; i++ )
		{
#if DEBUG_LOG
			if( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
				Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::UpdatePlayerColors playerId " + l_PickColorEvents [i].PlayerLocalID);
			}
#endif

            CarcPlayer player = MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_PickColorEvents [i].PlayerLocalID ) as CarcPlayer;
            if( player != null ){
                player.AssignColor();
			}
		}
	}

    private void	SendNextPresentPlayerPickColor()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::SendNextPresentPlayerPickColor");
        }
#endif
        MonoSingleton< GameManager >.Instance.GameInfo.CycleNextPlayer();
        while( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && ( !MonoSingleton< GameManager >.Instance.GameInfo.IsNextPlayerInGame() || !MonoSingleton< GameManager >.Instance.GameInfo.IsNextPlayerHuman() ) ){
#if DEBUG_LOG
            if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log( "DEBUG_COLOR_BUG CarcGameState::SendNextPresentPlayerPickColor playerId:" + MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() );
            }
#endif
            ( (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() ) ).ChooseColor();

            MonoSingleton< GameManager >.Instance.GameInfo.CycleNextPlayer();
        }
        SendNextPlayerPickColor();
    }
    
    private void	SendEventVersion(){
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG JANE_PRIVATE_START CarcGameState::SendEventVersion");
        }
#endif
        RentaBex.WelviNor.Allalor.Domain.Message.Message	l_Message = new RentaBex.WelviNor.Allalor.Domain.Message.Message( MonoSingleton< GameManager >.Instance.GameInfo.CarcGameState.GetBaseState(), RentaBex.WelviNor.Allalor.Domain.Message.MessageType.Version );
        SendMessage( MonoSingleton< GameManager >.Instance.GameInfo.GetLocalPlayerIdList(), l_Message );
        
    }

    void SendNextPlayerPickColor()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG_COLOR_BUG CarcGameState::SendNextPlayerPickColor");
        }
#endif
        RentaBex.WelviNor.Allalor.Domain.Message.Message	l_Message = new RentaBex.WelviNor.Allalor.Domain.Message.Message( MonoSingleton< GameManager >.Instance.GameInfo.CarcGameState.GetBaseState(), RentaBex.WelviNor.Allalor.Domain.Message.MessageType.PickColor );
        SendMessage( MonoSingleton< GameManager >.Instance.GameInfo.GetLocalPlayerIdList(), l_Message );
    }
    
    public void SendStartGame()
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG JANE_PRIVATE_START CarcGameState::SendStartGame");
        }
#endif

		MonoSingleton< GameManager >.Instance.GameInfo.TileOrder = MonoSingleton< TileManager >.Instance.GetRandomTileOrder( MonoSingleton< GameManager >.Instance.GameInfo.GameVersions );
        MonoSingleton< GameManager >.Instance.GameInfo.StartGame();
    }
    

    void OnPlayerJoin( int aPlayerLocalId )
    {
    }
    
    void OnPlayerLeave( int aPlayerLocalId )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::OnPlayerLeave");
        }
#endif
        
        if (!MonoSingleton< NordadexManager >.Instance.VelsavikManager.IsFirstPresentPlayer()) {
            return;
        }

		if ( MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() == aPlayerLocalId && ( (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() ) ).ChooseColor() ) {
			SendNextPresentPlayerPickColor();
		}
    }
    
    protected override bool ExecuteEvent( IEvent  aEvent ) 
    {
        if (aEvent is PickedColorEvent)
        {
            return( Execute_PickedColorEvent((PickedColorEvent)aEvent) );
        }
        else if (aEvent is VersionEvent)
        {
            return( Execute_VersionEvent((VersionEvent)aEvent) );
        }
        else if (aEvent is PlaceMeepleEvent)
        {
            return( Execute_PlaceMeepleEvent((PlaceMeepleEvent)aEvent));
        }
        else if (aEvent is TakeBackMeepleEvent)
        {
            return( Execute_TakeBackMeepleEvent((TakeBackMeepleEvent)aEvent));
        }
        else if (aEvent is PlaceTileEvent)
        {
            return( Execute_PlaceTileEvent((PlaceTileEvent)aEvent));
        }
        else if (aEvent is NextPlayerEvent)
        {
            return( Execute_NextPlayerEvent((NextPlayerEvent)aEvent));
        }

        return( true );
    }

    private bool    Execute_VersionEvent( VersionEvent aEvent )
    {
        VersionEvent      l_InternalEvent = (VersionEvent)aEvent;
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=green>ONLINE CarcGameState::ExecuteEvent VersionEvent " + l_InternalEvent.PlayerLocalID +"</color>");
        }
#endif

		MonoSingleton<GameManager>.Instance.GameInfo.VersionEvent = l_InternalEvent.Number;
		return( true );
    }

    private bool    Execute_PickedColorEvent( PickedColorEvent aEvent )
    {
        PickedColorEvent      l_InternalEvent = (PickedColorEvent)aEvent;
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=green>ONLINE CarcGameState::ExecuteEvent PickedColorEvent " + l_InternalEvent.PlayerLocalID +"</color>");
        }
#endif

        ( (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId(l_InternalEvent.PlayerLocalID) ).PlayerColor = MonoSingleton< GameManager >.Instance.m_PlayerColor[l_InternalEvent.Color];
        return( true );
    }

    private bool    Execute_PlaceMeepleEvent( PlaceMeepleEvent aEvent )
    {
        PlaceMeepleEvent      l_InternalEvent = (PlaceMeepleEvent)aEvent;
#if DEBUG_LOG
        if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=yellow>ONLINE CarcGameState::ExecuteEvent PlaceMeepleEvent " + l_InternalEvent.PlayerLocalID + " " + l_InternalEvent.PlayedByLocalID + " " + l_InternalEvent.X + " " + l_InternalEvent.Y + " " + l_InternalEvent.MeepleType + "</color>");
        }
#endif

		CarcPlayer	l_Player = (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.PlayerLocalID );
		CarcPlayer	l_PlayedBy = (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.PlayedByLocalID );

		if (IsLoading || ( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && !l_PlayedBy.IsMe() ))
		{
			( (CarcAgent) l_Player.Agent ).ResetCurrentMeeple();
            MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer = l_Player;
			( ( CarcAgent )l_Player.Agent).PlaceMeeple( MonoSingleton< GameManager >.Instance.Game.Board.CurrentTile.GetMeepleSlotByCoords( l_InternalEvent.X, l_InternalEvent.Y ), (EMeepleType) l_InternalEvent.MeepleType );
			
			if( l_InternalEvent.MeepleType == (int)EMeepleType.Abbot ){
				( ( CarcAgent )l_Player.Agent).TileWithAbbot = MonoSingleton< GameManager >.Instance.Game.Board.CurrentTile;
			}
		}

        return( true );
    }

    private bool    Execute_TakeBackMeepleEvent( TakeBackMeepleEvent aEvent )
    {
        TakeBackMeepleEvent      l_InternalEvent = (TakeBackMeepleEvent)aEvent;
#if DEBUG_LOG
        if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=yellow>ONLINE CarcGameState::ExecuteEvent takeBackMeepleEvent " + l_InternalEvent.PlayerLocalID + " " + l_InternalEvent.PlayedByLocalID + " " + l_InternalEvent.TileKey + " " + l_InternalEvent.MeepleType + "</color>");
        }
#endif

        CarcPlayer l_Player = (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.PlayerLocalID );
		CarcPlayer	l_PlayedBy = (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.PlayedByLocalID );
        Tile l_Tile = MonoSingleton< TileManager >.Instance.GetTileInstance( l_InternalEvent.TileKey );
        
        if ( IsLoading || ( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && !l_PlayedBy.IsMe() ) )
        {
            MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer = l_Player;
            ( ( CarcAgent )l_Player.Agent).TakeBackMeeple( (EMeepleType) l_InternalEvent.MeepleType, l_Tile);
        }

        return( true );
    }

    private bool    Execute_PlaceTileEvent( PlaceTileEvent aEvent )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::Execute_PlaceTileEvent");
        }
#endif
        PlaceTileEvent      l_InternalEvent = (PlaceTileEvent)aEvent;
#if DEBUG_LOG
        if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=magenta>" + "ONLINE CarcGameState::Execute_PlaceTileEvent" + " PlaceTileEvent" + " PlayerLocalID:" + l_InternalEvent.PlayerLocalID + " PlayedByLocalID:" + l_InternalEvent.PlayedByLocalID + " -PosX:" + l_InternalEvent.PosX + " -PosY:" + l_InternalEvent.PosY + " -Rot:" + l_InternalEvent.Rotation + "</color>");
        }
#endif
        
        CarcPlayer l_Player = (CarcPlayer) MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.PlayerLocalID );
        CarcPlayer l_PlayedBy = (CarcPlayer)MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerByLocalId(l_InternalEvent.PlayedByLocalID);

#if DEBUG_LOG
        if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " ONLINE CarcGameState::Execute_PlaceTileEvent IsOnline: " + MonoSingleton< GameManager >.Instance.GameInfo.IsOnline);
        }
#endif

        if ( IsLoading || ( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && !l_PlayedBy.IsMe() ) )
        {
#if DEBUG_LOG
            if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ExecuteEvent PlaceTileEvent opponent tile" );
            }
#endif
            BoardPosition   l_BoardPosition = new BoardPosition( l_InternalEvent.PosX, l_InternalEvent.PosY );
            Tile l_Tile;

            if ( MonoSingleton< GameManager >.Instance.Game.Board.CurrentTile.m_TileData.IsEndTile ){
                // End tile is placed

                if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=magenta>DEBUG CarcGameState::ExecuteEvent PlaceTileEvent last river tile</color>");
                }
			if( ! IsLoading ){

                	m_IsEventQueueBlockedForRiver = true;
                	MonoSingleton< GameManager >.Instance.StartCoroutine( ContinueQueueExecution() );}

            	MonoSingleton<GameManager>.Instance.Game.Board.SetCurrentTilePos( l_BoardPosition, (ETileEdge) l_InternalEvent.Rotation, null, false);
            	MonoSingleton< GameManager >.Instance.Game.Board.TryShowNextTile();
            	l_Tile = MonoSingleton< TileManager >.Instance.GetTileInstance( MonoSingleton< GameManager >.Instance.Game.Board.TileGrid[ l_BoardPosition ].m_Key );
 
            	// Set camera limit to tile position
            	MonoSingleton< GameManager >.Instance.CamTarget.SetLimit( l_Tile.transform.position);
 
            	// Free pos management
            	MonoSingleton< GameManager >.Instance.Game.Board.UpdateFreePos(l_Tile.m_TileData);
                
                // Move to next player
				ActivePlayer( MonoSingleton< NordadexManager >.Instance.GameInfo.WillBeMyTurn, aEvent );

                // Clean board
                MonoSingleton< GameManager >.Instance.Game.Board.m_MergeRegion.Clear();
                MonoSingleton< GameManager >.Instance.Game.Board.m_NewRegion.Clear();
                MonoSingleton< GameManager >.Instance.Game.Board.m_LastRegion.Clear();
                MonoSingleton< GameManager >.Instance.Game.Board.m_LastMeepleSlotPlaced = null;
                MonoSingleton< GameManager >.Instance.Game.Board.m_LastMeepleTakenBackTileKey = -1;
                MonoSingleton< GameManager >.Instance.Game.Board.m_LastMeepleTakenBackType = EMeepleType.None;
                return( IsLoading );
            }

            MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer = l_Player;
	
	    MonoSingleton< GameManager >.Instance.Game.Board.SetCurrentTilePos( l_BoardPosition, (ETileEdge) l_InternalEvent.Rotation, new System.Action( RestartExecution ), false);

            l_Tile = MonoSingleton< TileManager >.Instance.GetTileInstance( MonoSingleton< GameManager >.Instance.Game.Board.TileGrid[ l_BoardPosition ].m_Key );

            // Set camera limit to tile position
            MonoSingleton< GameManager >.Instance.CamTarget.SetLimit( l_Tile.transform.position);
            
            return( false );
        }

        BoardPosition l_PooledPosition = FastPoolUtil.GetBoardPosition();
        l_PooledPosition.x = l_InternalEvent.PosX;
        l_PooledPosition.y = l_InternalEvent.PosY;
        FastPoolUtil.Put( l_PooledPosition );

        return( true );
    }
    
    private bool Execute_NextPlayerEvent( NextPlayerEvent aEvent )
    {	
#if DEBUG_LOG
		if ( ApplicationManager.useDebugLog ){
	        Debug.Log( Time.frameCount + MonoSingleton< GameManager >.Instance.GetGameID()  +"TILE_MISPLACED_BUG CarcGameState::Execute_NextPlayerEvent" );
		}
#endif

        if( MonoSingleton< GameManager >.Instance.Game.GameFlow.IsGameOver() ){
            return( true );
        }

        NextPlayerEvent  l_InternalEvent = (NextPlayerEvent)aEvent;
#if DEBUG_LOG
        if ( MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLog && Debug.isDebugBuild && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " <color=yellow>ONLINE CarcGameState::ExecuteEvent NextPlayerEvent next:" +l_InternalEvent.PlayerLocalID+  " last:"+l_InternalEvent.LastPlayerPlayedByLocalID +"</color>");
        }
#endif

        if( l_InternalEvent.LastPlayerPlayedByLocalID != -1 )
        {
            m_TurnPlayed++;
            
            NordadexPlayer l_LastPlayerPlayedBy = MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( l_InternalEvent.LastPlayerPlayedByLocalID );
		
            if (MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer != null && !IsLoading && MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && !l_LastPlayerPlayedBy.IsMe() && MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer.IsMe())
            {
				MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
			}
            
		
            if( MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer != null ){
                if ( IsLoading || ( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && !l_LastPlayerPlayedBy.IsMe() && !MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer.IsMe() ) )
                {   
                    ( (CarcAgent) MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer.Agent ).ConfirmTilePlacement();
                    if (IsLoading && !MonoSingleton<ApplicationManager>.Instance.Configuration.DisplayBoardConstruction)
                    {
#if DEBUG_LOG
                        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::Execute_NextPlayerEvent wait one frame during loading");
                        }
#endif
                        MonoSingleton< GameManager >.Instance.StartCoroutine( ContinueEventExecutionOnLoading( aEvent ) );
                        return( false );
                    }
                    else
                    {	
#if DEBUG_LOG
                        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
                            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::Execute_NextPlayerEvent wait give point");
                        }
#endif
                        MonoSingleton< GameManager >.Instance.StartCoroutine( ContinueEventExecutionAfterGivePoint( aEvent ) );
                        return( false );
                    }
                }
            }
        }
#if DEBUG_LOG
        else if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() +" CarcGameState::Execute_NextPlayerEvent no previus player");
        }
#endif
        
        SetCurrentPlayer( l_InternalEvent );

        return( true );
    }

    private void    TilePlacementDone()
    {	
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::TilePlacementDone");
        }
#endif
        MonoSingleton< GameManager >.Instance.Game.GameFlow.GivePoints( false );
        MonoSingleton< GameManager >.Instance.Game.Board.TryShowNextTile();
        ( (CarcAgent) MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer.Agent ).ConfirmTilePlacementDone();
    }

    private IEnumerator Wait_TilePlacementDone()
    {	
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::Wait_TilePlacementDone");
        }
#endif
        yield return new WaitForEndOfFrame();
        
        yield return MonoSingleton< GameManager >.Instance.StartCoroutine( MonoSingleton< GameManager >.Instance.Game.GameFlow.WaitGivePointOnline( false ) );
        
        yield return new WaitForEndOfFrame();
        MonoSingleton< GameManager >.Instance.Game.Board.TryShowNextTile();
        yield return new WaitForEndOfFrame();
        
        ( (CarcAgent) MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer.Agent ).ConfirmTilePlacementDone();
    }

    protected IEnumerator ContinueEventExecutionAfterGivePoint( IEvent aEvent )
    {
        yield return new WaitForEndOfFrame();
        yield return MonoSingleton< GameManager >.Instance.StartCoroutine( Wait_TilePlacementDone() );
        SetCurrentPlayer( (NextPlayerEvent)aEvent );
        m_IsEventQueueBlockedForRiver = false;
        yield return new WaitForEndOfFrame();
        ExecuteNextEvent();
    }
    
    protected IEnumerator ContinueEventExecutionOnLoading( IEvent aEvent )
    {
        
        yield return new WaitForEndOfFrame();
        TilePlacementDone();
        SetCurrentPlayer( (NextPlayerEvent)aEvent );
        m_IsEventQueueBlockedForRiver = false;

        ExecuteNextEvent();
    }

    public void CHEAT_NextTile( ){
        m_IsEventQueueBlockedForRiver = false;
        ExecuteNextEvent();
    }
    
    public void SetCurrentPlayer( NextPlayerEvent aNextPlayerEvent, bool mForceExecution = false )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::SetCurrentPlayer:" + aNextPlayerEvent.PlayerLocalID);
        }
#endif
        MonoSingleton< GameManager >.Instance.GameInfo.CurrentPlayer = MonoSingleton< GameManager >.Instance.GameInfo.GetPlayerByLocalId( aNextPlayerEvent.PlayerLocalID );
        ActivePlayer( MonoSingleton< NordadexManager >.Instance.GameInfo.WillBeMyTurn, (IEvent)aNextPlayerEvent );

        // For all players except the one who triggered the LAST event of the queue, this would be a problem
        // because it will never be their turn. This will lock the GameFlow or throw some exception.
        // We need to make sure they are the next player to play and step forward until we make a loop.
        // Except for online matches where each player can have different build info. Each player has to compute
        // that the game has finished at a different last event on the queue.
        if (!MonoSingleton< GameManager >.Instance.GameInfo.IsOnline && IsLastEvent((IEvent)aNextPlayerEvent) && !MonoSingleton< GameManager >.Instance.Game.GameFlow.CheckEndGame(false))
        {
            int iterations = 10;
            while (MonoSingleton< GameManager >.Instance.GameInfo.GetNextPlayerLocalId() != aNextPlayerEvent.PlayerLocalID) {
                MonoSingleton< GameManager >.Instance.GameInfo.CycleNextPlayer();
                iterations--;

                if( iterations <= 0 ){
                    Debug.LogError( "CarcGameState :: SetCurrentPlayer WARNING : Preventing infinite loop! Trying to find aNextPlayerEvent.PlayerLocalID = " + aNextPlayerEvent.PlayerLocalID + " but there is no next player with that local id." );
                    break;
                }
            }
        }
    }

    private void ActivePlayer( bool aActionRequired, IEvent mEvent)
    {
		if( MonoSingleton< GameManager >.Instance.GameInfo.IsOnline ){
			if( !MonoSingleton< GameManager >.Instance.Game.GameFlow.CheckEndGame( false ))
			{
				if (aActionRequired)
				{
					MonoSingleton< GameManager >.Instance.GameInfo.MyTurn = true;
                    MonoSingleton< NordadexManager >.Instance.GameInfo.WillBeMyTurn = false;
#if DEBUG_LOG
                    if ( ApplicationManager.useDebugLog ){
                        Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ActivePlayer1 WillBeMyTurn is now false");
                    }
#endif
					MonoSingleton< GameManager >.Instance.Game.GameFlow.PlayTurn();
				}
				else
				{
					MonoSingleton< GameManager >.Instance.GameInfo.MyTurn = false;
#if DEBUG_LOG
                    if ( ApplicationManager.useDebugLog ){
                        Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ActivePlayer2 WillBeMyTurn is now false");
                    }
#endif
                    MonoSingleton< NordadexManager >.Instance.GameInfo.WillBeMyTurn = false;
					MonoSingleton< GameManager >.Instance.Game.GameFlow.WaitForOtherPlayer();
				}
			}
			else
			{
                MonoSingleton< GameManager >.Instance.GameInfo.MyTurn = false;
				MonoSingleton< NordadexManager >.Instance.GameInfo.WillBeMyTurn = false;
#if DEBUG_LOG
                if ( ApplicationManager.useDebugLog ){
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ActivePlayer3 WillBeMyTurn is now false");
                }
#endif
			}
		}
		else {
			// Offline
            ActivePlayer(mEvent);
		}
    }

    private void ActivePlayer( IEvent mEvent, bool mForceExecution = false)
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ActivePlayer mForceExecution:"+mForceExecution+ "mHACKLastEventTreatedForMyTurn:"+ mHACKLastEventTreatedForMyTurn + "m_CurrentGameEventIndex");
        }
#endif
        if ( IsLastEvent( mEvent ) && !MonoSingleton< GameManager >.Instance.Game.GameFlow.CheckEndGame( false ) )
        {
			if (!mForceExecution && mHACKLastEventTreatedForMyTurn == m_CurrentGameEventIndex) {
				return;
			} else {
				if (MonoSingleton< GameManager >.Instance.GameInfo.WillBeMyTurn) {
					mHACKLastEventTreatedForMyTurn = m_CurrentGameEventIndex;
				}
				MonoSingleton< GameManager >.Instance.GameInfo.MyTurn = MonoSingleton< GameManager >.Instance.GameInfo.WillBeMyTurn;
				MonoSingleton< GameManager >.Instance.GameInfo.WillBeMyTurn = false;
#if DEBUG_LOG
                if ( ApplicationManager.useDebugLog ){
                    Debug.Log(Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " DEBUG CarcGameState::ActivePlayer4 WillBeMyTurn is now false");
                }
#endif
				if (MonoSingleton< GameManager >.Instance.GameInfo.MyTurn) {
					MonoSingleton< GameManager >.Instance.Game.GameFlow.PlayTurn ();
				} else {
					MonoSingleton< GameManager >.Instance.Game.GameFlow.WaitForOtherPlayer ();
				}
			}
		}
    }

    public string GetSaveGameData()
    {
        m_StringBuilder.Remove(0, m_StringBuilder.Length);
        for( int i = 0; i < Events.Count; i++ )
        {
            IEvent event1 = (IEvent)Events[i];
            if(event1 is StartGameEvent)
            {
                StartGameEvent event2 = (StartGameEvent)event1;
                m_StringBuilder.Append("StartGame(");
                m_StringBuilder.Append(event2.PlayerLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.Expansion);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.Option);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append("{");
                for( int j = 0; j < event2.TileList.Count; j++ ){
                    if(j > 0){
                        m_StringBuilder.Append("|");
                    }
                    m_StringBuilder.Append( event2.TileList[j] );
                }
                m_StringBuilder.Append("},");
                m_StringBuilder.Append("{");
                for( int j = 0; j < event2.PlayerLocalId.Count; j++ ){
                    if(j > 0){
                        m_StringBuilder.Append("|");
                    }
                    m_StringBuilder.Append( event2.PlayerLocalId[j] );
                }
                m_StringBuilder.Append("},");
                m_StringBuilder.Append("{");
                for( int j = 0; j < event2.PlayerWWWId.Count; j++ ){
                    if(j > 0){
                        m_StringBuilder.Append("|");
                    }
                    m_StringBuilder.Append( event2.PlayerWWWId[j] );
                }
                m_StringBuilder.Append("},");
                m_StringBuilder.Append("{");
                for( int j = 0; j < event2.PlayerType.Count; j++ ){
                    if(j > 0){
                        m_StringBuilder.Append("|");
                    }
                    m_StringBuilder.Append( event2.PlayerType[j] );
                }
                m_StringBuilder.Append("},");
                m_StringBuilder.Append("{");
                for( int j = 0; j < event2.PlayerOrder.Count; j++ ){
                    if(j > 0){
                        m_StringBuilder.Append("|");
                    }
                    m_StringBuilder.Append( event2.PlayerOrder[j] );
                }
                m_StringBuilder.Append("},");
                m_StringBuilder.Append("{");
				for( int j = 0; j < event2.PlayerName.Count; j++ ){
					if(j > 0){
						m_StringBuilder.Append("|");
					}
					// escaped, so that a name holding a separator of this format reads back whole
					m_StringBuilder.Append( Uri.EscapeDataString( event2.PlayerName[j] ) );
				}
				m_StringBuilder.Append("})");
            }else if( event1 is VersionEvent ){
                VersionEvent  event2 = (VersionEvent)event1;
                m_StringBuilder.Append("Version(");
                m_StringBuilder.Append(event2.Number);
                m_StringBuilder.Append(")");
			}
			else if(event1 is PickedColorEvent)
			{
				PickedColorEvent event2 = (PickedColorEvent)event1;
				m_StringBuilder.Append("PickColor(");
				m_StringBuilder.Append(event2.PlayerLocalID);
				m_StringBuilder.Append(",");
				m_StringBuilder.Append(event2.Color);
				m_StringBuilder.Append(")");
            }
            else if(event1 is PlaceMeepleEvent)
            {
                PlaceMeepleEvent event2 = (PlaceMeepleEvent)event1;
                m_StringBuilder.Append("PlaceMeeple(");
                m_StringBuilder.Append(event2.PlayerLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.PlayedByLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.X);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.Y);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.MeepleType);
                m_StringBuilder.Append(")");
            }
            else if(event1 is PlaceTileEvent)
            {
                PlaceTileEvent event2 = (PlaceTileEvent)event1;
                m_StringBuilder.Append("PlaceTile(");
                m_StringBuilder.Append(event2.PlayerLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.PlayedByLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.PosX);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.PosY);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.Rotation);
                m_StringBuilder.Append(")");
            }
            else if(event1 is NextPlayerEvent)
            {
                NextPlayerEvent event2 = (NextPlayerEvent)event1;
                m_StringBuilder.Append("NextPlayer(");
                m_StringBuilder.Append(event2.PlayerLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.LastPlayerPlayedByLocalID);
                m_StringBuilder.Append(")");
            }
            else if(event1 is TakeBackMeepleEvent){
                TakeBackMeepleEvent event2 = (TakeBackMeepleEvent)event1;
                m_StringBuilder.Append("TakeBackMeeple(");
                m_StringBuilder.Append(event2.PlayerLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.PlayedByLocalID);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.TileKey);
                m_StringBuilder.Append(",");
                m_StringBuilder.Append(event2.MeepleType);
                m_StringBuilder.Append(")");
            }

            m_StringBuilder.Append('\n');
        }
        return m_StringBuilder.ToString();
    }
    
    public override bool FillFromData( string aData )
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log( Time.frameCount + MonoSingleton< GameManager >.Instance. GetGameID() + " CarcGameState::FillFromData" );
        }
#endif
        MonoSingleton< GameManager >.Instance.Cheat_IndexRound = 0;
        ResetFirstPlayerEvent();
        Reset();
        int placerNumber = -1;
        List< int > l_PlayerOrder = new List< int >();
        string[] l_Events = aData.Split('\n');
        for( int i = 0; i < l_Events.Length; i++ ){
            string[] l_EventNameData = l_Events[i].Split('(', ')');
            if(l_EventNameData[0] == "StartGame")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                List< int > l_TileList = l_EventData[3].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Convert.ToInt32( x ) ).ToList();
                List< int > l_PlayerLocalIdList = l_EventData[4].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Convert.ToInt32( x ) ).ToList();
                placerNumber = l_PlayerLocalIdList.Count;
                List< int > l_PlayerWWWList = l_EventData[5].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Convert.ToInt32( x ) ).ToList();
                List< int > l_PlayerTypeList = l_EventData[6].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Convert.ToInt32( x ) ).ToList();
                l_PlayerOrder = l_EventData[7].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Convert.ToInt32( x ) ).ToList();
                List< string > l_PlayerNameList = l_EventData[8].Split('|', '{', '}').ToList().Where( x => x != string.Empty).Select( x => Uri.UnescapeDataString( x ) ).ToList();
                AddStartGameEvent(int.Parse(l_EventData[0]), int.Parse(l_EventData[1]), int.Parse(l_EventData[2]), l_TileList, l_PlayerLocalIdList, l_PlayerWWWList, l_PlayerTypeList, l_PlayerNameList, l_PlayerOrder);
            }else if(l_EventNameData[0] == "Version"){
                AddVersionEvent( int.Parse(l_EventNameData[1]) );
            }
            else if(l_EventNameData[0] == "PickColor")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                AddPickColorEvent(int.Parse( l_EventData[0]) ,int.Parse( l_EventData[1]) );
            }
            else if(l_EventNameData[0] == "PlaceMeeple")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                AddPlaceMeepleEvent(int.Parse(l_EventData[0]), int.Parse(l_EventData[1]), float.Parse(l_EventData[2]), float.Parse(l_EventData[3]), (EMeepleType) int.Parse(l_EventData[4]), false );
            }
            else if(l_EventNameData[0] == "PlaceTile")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                AddPlaceTileEvent(int.Parse(l_EventData[0]), int.Parse(l_EventData[1]), new BoardPosition(int.Parse(l_EventData[2]), int.Parse(l_EventData[3])), (ETileEdge)int.Parse(l_EventData[4]), false);
            }
            else if(l_EventNameData[0] == "NextPlayer")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                AddNextPlayerEvent(int.Parse(l_EventData[0]), int.Parse(l_EventData[1]), false);
                if (MonoSingleton< GameManager >.Instance. Cheat_LoadRound > -1){
                    if (MonoSingleton< GameManager >.Instance. Cheat_IndexRound >= MonoSingleton< GameManager >.Instance. Cheat_LoadRound) {
                        return( base.FillFromData( aData ));
                    }else{
                        MonoSingleton< GameManager >.Instance. Cheat_IndexRound++;
                    }
                }
            }
            else if(l_EventNameData[0] == "TakeBackMeeple")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                AddTakeBackMeepleEvent(int.Parse(l_EventData[0]), int.Parse(l_EventData[1]), int.Parse(l_EventData[2]), (EMeepleType) int.Parse(l_EventData[3]));
            }
            if(i == l_Events.Length - 1 && l_EventNameData[0] != "NextPlayer")
            {
                if(l_EventNameData[0] == string.Empty && i > 0){
                    string[] l_EventTmpNameData = l_Events[i - 1].Split('(', ')');
                    CreateNextPlayerEvent(l_EventTmpNameData, l_PlayerOrder);
                }else{
                    CreateNextPlayerEvent(l_EventNameData, l_PlayerOrder);
                }
            }
        }
        return( base.FillFromData( aData ));
    }
    
    private void CreateNextPlayerEvent(string[] aEventName, List< int > aPlayerOrder){
        if(aEventName[0] == "TakeBackMeeple" || aEventName[0] == "PlaceTile" || aEventName[0] == "PlaceMeeple"){
            string[] l_EventData = aEventName[1].Split(',');
            int lastPlaceNumber = int.Parse(l_EventData[0]);
            int index = aPlayerOrder.IndexOf(int.Parse(l_EventData[0]));
            index++;
            if(index >= aPlayerOrder.Count){
                index = 0;
            }
            AddNextPlayerEvent(aPlayerOrder[index], lastPlaceNumber, false);
        }
    }
    
    public void GetData(string aData, ref int aExpension, ref int aOptions)
    {
#if DEBUG_LOG
        if ( ApplicationManager.useDebugLog && MonoSingleton< ApplicationManager >.Instance. Configuration.UseDebugLogGameState ){
            Debug.Log(Time.frameCount + "CarcGameState::FillFromData");
        }
#endif
        string[] l_Events = aData.Split('\n');
        for( int i = 0; i < l_Events.Length; i++ ){
            string[] l_EventNameData = l_Events[i].Split('(', ')');
            if(l_EventNameData[0] == "StartGame")
            {
                string[] l_EventData = l_EventNameData[1].Split(',');
                aExpension = int.Parse(l_EventData[1]);
                aOptions = int.Parse(l_EventData[2]);
                break;
            }
        }
    }
    
    public bool ValidateSaveGame( SaveGameDataManager.SaveGameStruct aInfo )
    {
        if (aInfo.m_Data.IsCorrupted())
        {
            return( false );
        }
        
        string[] l_Events = aInfo.m_Data.m_GameData.Split('\n');
        bool versionFound = false;
        bool startFound = false;
        for( int i = 0; i < l_Events.Length; i++ )
        {
            string[] l_EventNameData = l_Events[i].Split('(', ')');
            if(l_EventNameData[0] == "Version")
            {
                versionFound = true;
                
                if(startFound){
                    return (true);
                }
            }
            
            if(l_EventNameData[0] == "StartGame")
            {
                startFound = true;
                
                if(versionFound){
                    return (true);
                }
            }
        }

        return( false );
    }
}
