/*
 * Runs a state machine keyed by int. Callers register Action callbacks per state for enter, exit,
 * update, late update and fixed update, then drive it by calling SMUpdate, SMLateUpdate and
 * SMFixedUpdate from their own loop. SetState records the target and switches at once, or on the
 * next SMUpdate when SetStateNextFrame is set. A switch runs the old state's OnExit, then the new
 * state's OnEnter, and resets StateTimer. States are stored by the enum's integer value, so
 * members of different enums with equal values share one state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateMachineGame 
{
    /// <summary>
    /// Holds one callback list per TypeActionState, indexed by its integer value (OnEnter 0 through
    /// FixedUpdate 4), so every list exists before any action is added.
    /// </summary>
    public class StateCompo
    {
        public StateCompo()
        {
            m_Actions = new List<List<Action>>();
            for (int i = 0; i < (int)TypeActionState.Count; i++)
            {
                m_Actions.Add(new List<Action>());
            }
        }
        public List<List<Action>> m_Actions;
    }

    public enum TypeActionState
    {
        None = -1,
        OnEnter,
        OnExit,
        Update,
        LateUpdate,
        FixedUpdate,
        Count,
    }
    
    private Dictionary<int, StateCompo> m_DicState = new Dictionary<int, StateCompo>();

    /// <summary>
    /// -1 means no state yet; CallActionGenerique does nothing while CurrentState is negative.
    /// </summary>
    private int m_CurrentState = -1;
    private int m_ChangeState = -1;

    /// <summary>
    /// False until the first switch, so that switch skips OnExit because there is no previous
    /// state.
    /// </summary>
    private bool m_SMInit;
    private bool m_SetStateNextFrame;
    private bool m_PendingChange;
    private bool m_LogActive = true;
    private float m_StateTimer;
    private Action m_TmpCall;

    public int CurrentState { get { return m_CurrentState;} }
    public int NextState { get { return m_ChangeState; } }

    public float StateTimer { get { return m_StateTimer; } }
    public bool SMInit { get { return m_SMInit; } }
    public bool SetStateNextFrame { get { return m_SetStateNextFrame; } set { m_SetStateNextFrame = value; } }
    public bool LogActive { get { return m_LogActive; } set { m_LogActive = value;} }

    protected virtual void OnDestroy()
    {
        m_DicState = null;
        m_TmpCall = null;
    }
    protected virtual void Init()
    {
        if (m_DicState != null)
            m_DicState.Clear();
        
        m_SMInit = false;
        m_CurrentState = -1;
        m_ChangeState = -1;
        m_PendingChange = false;
        m_StateTimer = 0;
    }

    /// <summary>
    /// Registers a state with no actions; adding an existing state again is ignored and still
    /// returns true.
    /// </summary>
    public bool AddState(Enum a_State)
    {
        if (!m_DicState.ContainsKey(Convert.ToInt32(a_State)))
        {
            AddStateInternal(a_State);
        }
        return true;
    }

    /// <summary>
    /// Creates the state if needed, then appends the action unless the same delegate is already in
    /// that list, in which case it returns false.
    /// </summary>
    public bool AddState(Enum a_State, TypeActionState a_Type, Action a_Action)
    {
        if (!m_DicState.ContainsKey(Convert.ToInt32(a_State)))
        {
            AddStateInternal(a_State);
        }
        List<Action> aListAction = m_DicState[Convert.ToInt32(a_State)].m_Actions[(int)a_Type];

        if (aListAction.IndexOf(a_Action) == -1)
        {
            aListAction.Add(a_Action);
            return true;
        }
        return false;
    }

    public void RemoveState(Enum a_State, TypeActionState a_Type, Action a_Action)
    {
        if (m_LogActive)
            Debug.Log(Time.frameCount + " <color=blue>StateMachineGame::RemoveState:" + a_State + " for Action: " + a_Type + "</color>");
        if (m_DicState.ContainsKey(Convert.ToInt32(a_State)))
        {
            List<Action> aListAction = m_DicState[Convert.ToInt32(a_State)].m_Actions[(int)a_Type];
            int aIndex = aListAction.IndexOf(a_Action);
            if (aIndex != -1)
            {
                aListAction.RemoveAt(aIndex);
            }
        }
    }

    private void AddStateInternal(Enum a_State)
    {
        if (m_LogActive)
            Debug.Log(Time.frameCount + " <color=blue>StateMachineGame::AddStateInternal:" + a_State + "</color>");
        StateCompo aNewState = new StateCompo();
        //create state
        m_DicState.Add(Convert.ToInt32(a_State), aNewState);
    }

    public bool SetState(Enum a_NewState)
    {
        if (m_LogActive)
            Debug.Log(Time.frameCount + " <color=blue>StateMachineGame::SetState:" + a_NewState + "</color>");
        return SetState(Convert.ToInt32(a_NewState));
    }

    /// <summary>
    /// A request for the current state is ignored unless aForceChangeState is true, which re-runs
    /// OnExit and OnEnter of that same state. With SetStateNextFrame set, a later request before
    /// the next SMUpdate overwrites the pending target.
    /// </summary>
    public bool SetState(int a_NewState, bool aForceChangeState = false)
    {
        if (aForceChangeState || a_NewState != CurrentState)
        {
            m_ChangeState = a_NewState;
            m_PendingChange = true;
            if (!m_SetStateNextFrame)
            {
                ChangeState();
            }
            return true;
        }
        return false;
    }

    public bool CompareState(Enum a_State)
    {
        return (CurrentState == Convert.ToInt32(a_State));
    }

    /// <summary>
    /// Order matters: OnExit runs while m_CurrentState still holds the old state, and OnEnter only
    /// after it holds the new one.
    /// </summary>
    private void ChangeState()
    {
        if (m_LogActive)
            Debug.Log(Time.frameCount + " <color=blue>StateMachineGame::ChangeState</color>");
        m_PendingChange = false;
        CallUnloadState();
        m_CurrentState = m_ChangeState;
        CallLoadState();
        m_SMInit = true;
        m_StateTimer = 0;
    }

    private void CallLoadState()
    {
        CallActionGenerique(TypeActionState.OnEnter);
    }

    private void CallUnloadState()
    {
        if (SMInit)
        {
            CallActionGenerique(TypeActionState.OnExit);
        }
    }

    public void SMUpdate()
    {
        if (m_SetStateNextFrame && m_PendingChange) // do not update state Timer if state has changed this frame
        {
            ChangeState();
        }
        else
        {
            // StateTimer sums seconds since the last switch, e.g. three frames of 0.02 s give
            // 0.06.
            m_StateTimer += Time.deltaTime;
        }
        // Update actions run after any pending switch, so on a switch frame the new state's Update
        // follows its OnEnter.
        CallActionGenerique(TypeActionState.Update);
    }
    public void SMFixedUpdate()
    {
        CallActionGenerique(TypeActionState.FixedUpdate);
    }
    public void SMLateUpdate()
    {
        CallActionGenerique(TypeActionState.LateUpdate);
    }

    private void CallActionGenerique(TypeActionState a_Action)
    {
        // Captured before the loop so that, if an action switches state, the rest of the old
        // state's list is skipped.
        int aCurrentState = CurrentState;
        if (CurrentState >= 0)
        {
            // This lookup has no presence check and throws KeyNotFoundException for a state that
            // was never added, so states must be registered before they are set.
            List<Action> aListAction = m_DicState[CurrentState].m_Actions[(int)a_Action];
            for (int i = 0; i < aListAction.Count; i++)
            {
                if (aCurrentState != CurrentState) // if current state has changed aboard
                {
                    break;
                }

                m_TmpCall = aListAction[i];
                if (m_TmpCall != null)
                    m_TmpCall();
            }
        }
    }
}
