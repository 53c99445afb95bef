/*
 * Holds a game's shared base state and replays its event list in order, one index at a time.
 * ExecuteNextEvent pulls events through GetNextEvent and hands each to the overridable
 * ExecuteEvent, recursing until the list runs out, a handler returns false, or the river block
 * flag stops the queue; ContinueQueueExecution later resumes a blocked queue. New states arrive
 * through ReceiveMessage, which SendMessage calls directly when offline, or through
 * FillFromBinary. Each replaces the base state wholesale while keeping the current index.
 * StartGame must run before StartExecution does anything, and Reset returns every flag and index
 * to its initial values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


using System.Linq;

using ProtoBuf;


using RentaBex.WelviNor.Allalor.Domain.Message;

using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using System.IO;
using TorsaNix.Foundation;
using RentaBex.WelviNor.Plugin.Domain;

[System.Serializable]
[ProtoContract]
public class GameState
{
    /// <summary>
    /// Owns the event list, next players and player seats; UpdateBaseState swaps it as a whole, so
    /// list references taken from the old state no longer point at the live lists.
    /// </summary>
    GameStateBase m_BaseState;

    public bool IsLoading { get; set; }

    public int CurrentGameEventIndex { get { return m_CurrentGameEventIndex; } }

    protected bool IsExecuting { get { return m_IsExecuting; } }
    protected bool GameStarted { get { return m_GameStarted; } }
    public bool AllGameEventDone { get; protected set; }
    public bool HasGameEventTemp { get; protected set; }

    /// <summary>
    /// Position of the last event handed out by GetNextEvent; -1 means none yet, so the first call
    /// yields index 0.
    /// </summary>
    protected int m_CurrentGameEventIndex = -1;
    private bool m_IsExecuting;

	/// <summary>
	/// While true, ExecuteNextEvent returns without consuming an event and StartExecution does
	/// nothing; in this class only EndExecution and Reset clear it.
	/// </summary>
	public bool m_IsEventQueueBlockedForRiver = false;
    bool m_GameStarted;

    protected int mHACKLastEventTreatedForMyTurn = -1;

    public GameState()
    {
        IsLoading = false;

        m_IsExecuting = false;
        m_GameStarted = false;
        m_IsEventQueueBlockedForRiver = false;

        AllGameEventDone = true;
        HasGameEventTemp = false;

        // The base state must exist before the Events and NextPlayers setters run, since they
        // write to it directly.
        UpdateBaseState(new GameStateBase());
        Events = new List<IEvent>();
        m_BaseState.PlayerSeats = new List<RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat>();
        m_BaseState.NextPlayers = new List<int>();
    }

    public List<IEvent> Events
    {
        get { return GetBaseState().Events; }
        set { m_BaseState.Events = value; }
    }

    public List<int> NextPlayers
    {
        get { return GetBaseState().NextPlayers; }
        set { m_BaseState.NextPlayers = value; }
    }

    public void Reset()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "GameState::Reset");
        }

        IsLoading = false;

        m_IsExecuting = false;
        m_GameStarted = false;
        m_IsEventQueueBlockedForRiver = false;

        AllGameEventDone = true;
        HasGameEventTemp = false;
        // The base state may carry no event list, so it is only cleared when present; the index
        // returns to -1 so the next GetNextEvent starts at the first event.
        if (Events != null)
        {
            Events.Clear();
        }
        NextPlayers.Clear();
        m_CurrentGameEventIndex = -1;
        mHACKLastEventTreatedForMyTurn = -1;
    }

    public void UpdateBaseState(GameStateBase aNewBaseState)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "GameState::UpdateBaseState all events done:" + AllGameEventDone);
            Debug.Log(Time.frameCount + " <color=cyan>" + "-------------GameState::UpdateBaseState-----------------" + "</color>");
        }
        m_BaseState = aNewBaseState;
    }

    public GameStateBase GetBaseState()
    {
        return m_BaseState;
    }

    
    /// <summary>
    /// Compares by reference against the final event of the list; a missing or empty list gives
    /// false.
    /// </summary>
    public  bool IsLastEvent(IEvent aEvent)
{
if (Events == null || Events.Count == 0)
{
return false;
}
return Events.Last() == aEvent;
}
    

    /// <summary>
    /// Precondition: the index must be in range, which holds only after GetNextEvent has returned
    /// an event; at -1 the list indexer throws.
    /// </summary>
    public IEvent GetCurrentEvent()
    {
        return Events[m_CurrentGameEventIndex];
    }

    public IEvent GetNextEvent()
    {
        if (Events == null)
        {
            return null;
        }

        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
          
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "<color=magenta>" + "GameState::GetNextEvent total events:" + (Events.Count - 1) + "</color>");
            Debug.Log("GameState::GetNextEvent previus event ID:" + m_CurrentGameEventIndex);

            if ( m_CurrentGameEventIndex >= 0)
                Debug.Log("GameState::GetNextEvent previus event from:" + Events[m_CurrentGameEventIndex].PlayerLocalID);
        }

        
        // Advance, then clamp. With 3 events and index 2, the index becomes 3, is flagged out of
        // range, is clamped back to 2, and null is returned, so the index stays on the last event
        // and IsAtEnd can report true. With an empty list the clamp yields -1.
        m_CurrentGameEventIndex++;

        int lastIndex = Events.Count - 1;
        bool isOut = false;
        if (m_CurrentGameEventIndex > lastIndex)
        {
            isOut = true;
        }
        m_CurrentGameEventIndex = Mathf.Clamp(m_CurrentGameEventIndex, 0, lastIndex);
        IEvent lEvent = null;
        if(!isOut)
        {
           lEvent = Events[m_CurrentGameEventIndex];
        }

        if (lEvent == null)
        {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
            {
                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "<color=magenta>" + "GameState::GetNextEvent no next event" + "</color>");
            }
        }

        return lEvent;
    }

    /// <summary>
    /// Events must be non-null here; with an empty list and index -1 this returns true.
    /// </summary>
    public bool IsLastEvent()
    {
        if (m_CurrentGameEventIndex == Events.Count - 1)
        {
            return true;
        }
        return false;
    }

    public IEvent GetLastEvent()
    {
        if (Events == null || Events.Count == 0)
        {
            return null;
        }

        return Events[Events.Count - 1];
    }

    /// <summary>
    /// Hook for subclasses: return true to continue straight to the next event, false to pause the
    /// queue until StartExecution or RestartExecution is called again. The base accepts every event
    /// without doing anything.
    /// </summary>
    protected virtual bool ExecuteEvent(IEvent aEvent)
    {
        return true;
    }

    public bool IsAtEnd()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::IsAtEnd " + m_IsExecuting);
        }
        // While a pass is running the queue is never reported finished, even if the index already
        // sits on the last event.
        if (m_IsExecuting)
        {
            return false;
        }
        return (m_CurrentGameEventIndex == Events.Count - 1);
    }

    /// <summary>
    /// Unlike StartExecution, skips the started and executing guards, though ExecuteNextEvent
    /// itself still honors the block flag.
    /// </summary>
    public void RestartExecution()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::RestartExecution");
        }

        ExecuteNextEvent();
    }

    public void StartExecution()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::StartExecution Executing:" + m_IsExecuting + " - QueueBlocked:" + m_IsEventQueueBlockedForRiver);
        }

        // Prevents a second pass from starting while one is running or paused by the block, and
        // ignores calls made before StartGame.
        if (m_IsExecuting || m_IsEventQueueBlockedForRiver || !m_GameStarted)
        {
            return;
        }

        ExecuteNextEvent();
    }

    public void StartGame()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::StartGame");
        }

        m_GameStarted = true;
        StartExecution();
    }

    protected void EndExecution()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::EndExecution - all event on current game state is executed-------------------------------------");
        }

        AllGameEventDone = true;
        m_IsExecuting = false;

        // Finishing a pass also lifts the river block.
        m_IsEventQueueBlockedForRiver = false;
    }

    public virtual void ExecuteNextEvent()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::ExecuteNextEvent QueueBlocked:" + m_IsEventQueueBlockedForRiver);
        }
        // Flags are set before the block check, so a blocked call leaves m_IsExecuting true;
        // further StartExecution calls are then ignored until ContinueQueueExecution or
        // RestartExecution resumes the queue.
        AllGameEventDone = false;

        m_IsExecuting = true;


        if (m_IsEventQueueBlockedForRiver)
        {
            return;
        }
        IEvent lEvent = GetNextEvent();
        if (lEvent == null)
        {
            if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
            {
                Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::ExecuteNextEvent no next event");
            }
            EndExecution();

            // EndExecution has just set AllGameEventDone, so loading ends here unless
            // HasGameEventTemp is set, in which case IsLoading stays true.
            if (IsLoading)
            {
                if (AllGameEventDone && !HasGameEventTemp)
                {
                    IsLoading = false;
                }
                else
                {
                    IsLoading = true;
                }
            }
            return;
        }

        // A false result stops the pass; the index stays on this event, so the next pass begins
        // with the one after it.
        if (!ExecuteEvent(lEvent))
        {
            m_IsExecuting = false;
            return;
        }
        // Recursion: each synchronously handled event adds a stack frame until the list ends or a
        // handler pauses.
        ExecuteNextEvent();
    }

    /// <summary>
    /// Meant to run as a Unity coroutine: polls every half second while the queue is blocked, then
    /// waits one more second before resuming with ExecuteNextEvent.
    /// </summary>
    protected IEnumerator ContinueQueueExecution()
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "<color=red>" + "ONLINE GameState::ContinueQueueExecution ---------- start new Continue!!!!!!!!!!!!!!!!!!" + "</color>");
        }

        while (m_IsEventQueueBlockedForRiver)
        {
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1.0f);

        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::ContinueQueueExecution continue queue process");
        }

        ExecuteNextEvent();
    }

    public virtual void SendMessage(List<int> aPlayersId, Message aMessage)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "<color=black>" + "ONLINE GameState::SendMessage " + aMessage.MessageType + "</color>");
        }
        // Offline there is no server round trip, so the message is fed straight back into
        // ReceiveMessage on this instance.
        if (NordadexManager.Instance.GameInfo.IsOnline)
        {
            NordadexManager.Instance.VelsavikManager.SendMessage(aPlayersId, aMessage);
        }
        else
        {
            ReceiveMessage(aMessage);
        }
    }

    public virtual void ReceiveMessage(Message aMessage)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "ONLINE GameState::ReceiveMessage " + aMessage.MessageType);
        }
        // The incoming state replaces the current one but the index is kept, so execution
        // continues from the same position in the new event list.
        UpdateBaseState(aMessage.GameState);
        StartExecution();
    }


    /* ----------------------FILES------------------------- */
    public virtual void DumpInToFile(string aFileName)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "DEBUG CarcGameInfo::DumpInToFile ");
        }
    }

    /// <summary>
    /// The base versions of FillFromFile and FillFromData only mark loading and report success;
    /// subclasses supply the actual reading.
    /// </summary>
    public virtual bool FillFromFile(string aFileName)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "DEBUG JORDAN_RESUME CarcGameInfo::FillFromFile ");
        }
        IsLoading = true;
        return true;
    }

    public virtual bool FillFromData(string aData)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "DEBUG JORDAN_RESUME CarcGameInfo::FillFromData ");
        }
        IsLoading = true;
        return true;
    }

    public bool FillFromBinary(Byte[] data)
    {
        if (ApplicationManager.useDebugLog && ApplicationManager.Instance.Configuration.UseDebugLogGameState)
        {
            Debug.Log(Time.frameCount + GameManager.Instance.GetGameID() + " " + "DEBUG JORDAN_RESUME CarcGameInfo::FillFromBinary ");
        }
        // Null or empty input returns false and leaves the current state untouched.
        if (data == null || data.Length <= 0)
        {
            return false;
        }

        using (MemoryStream lStream = new MemoryStream(data))
        {
            GameStateBase lNewBaseState = null;
            // Decodes through the server connection's game data model; CheckGameState runs on the
            // decoded state before it replaces the current one.
            lNewBaseState = (GameStateBase) NordadexManager.Instance.VelsavikManager.ServerConnection.GameDataModel.Deserialize(lStream, lNewBaseState, typeof(GameStateBase));
            lNewBaseState.CheckGameState();
            UpdateBaseState(lNewBaseState);          
        }
        // Marks loading so that the next pass that runs out of events decides, in
        // ExecuteNextEvent, whether loading has finished.
        IsLoading = true;
        return true;

    }

}
