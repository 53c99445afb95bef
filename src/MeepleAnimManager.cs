/*
 * Makes the meeples in a to-bounce list bounce one after another on a timed loop. A state machine,
 * ticked every frame from Update, waits DelayStartBounce seconds in IDLE. It then walks
 * m_MeeplesToBounce in comparer order, calling StartBounce on each with IntervalBounce seconds
 * between them, and returns to IDLE after the last one. A bird view change from the global event
 * resets the loop, and END_GAME cancels the bounces and empties the list. NOT_ACTIVE, used when
 * the bounce setting is off, has no update handler, so it lasts until something sets another
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeepleAnimManager : MonoBehaviour
{
    /// <summary>
    /// START_BOUNCE_LOOP and MEEPLE_BOUNCE have only enter handlers. Each of them picks the next
    /// state at once, so only IDLE and WAIT_NEXT_BOUNCE last across frames.
    /// </summary>
    public enum MEEPLE_BOUNCE_STATE
    {
        IDLE,
        START_BOUNCE_LOOP,
        MEEPLE_BOUNCE,
        WAIT_NEXT_BOUNCE,
        END_GAME,
        NOT_ACTIVE,
    }

    /// <summary>
    /// Meeples registered as placed on the board, kept apart from the bounce list.
    /// </summary>
    List<MeepleBounce> m_MeeplesActiveOnBoard = new List<MeepleBounce>();
    List<MeepleBounce> m_MeeplesToBounce = new List<MeepleBounce>();

    /// <summary>
    /// Index of the next meeple to bounce. A loop start resets it to 0, and each bounce clamps it
    /// into range, because the list can change between bounces.
    /// </summary>
    int m_IndexMeepleToBounce = -1;
    StateMachineGame m_StateMachineBounce;

    /// <summary>
    /// Last bird view value received; it is passed to StartBounce to choose between the move and
    /// scale animations.
    /// </summary>
    bool m_IsBirdView;

    /// <summary>
    /// Seconds accumulated in IDLE (m_TimerStartBounceLoop) and in WAIT_NEXT_BOUNCE
    /// (m_TimerIntervalBounce).
    /// </summary>
    float m_TimerStartBounceLoop;
    float m_TimerIntervalBounce;

    void Start()
    {
        // Add listener for the bird view change
        MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnBirdViewClick, SetBirdView);
        
        m_StateMachineBounce = new StateMachineGame();
        m_StateMachineBounce.LogActive = ApplicationManager.useDebugLog && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogStateMachine;
        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.IDLE, StateMachineGame.TypeActionState.OnEnter, EnterIdle);
        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.IDLE, StateMachineGame.TypeActionState.Update, UpdateIdle);
        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.IDLE, StateMachineGame.TypeActionState.OnExit, ExitIdle);

        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.START_BOUNCE_LOOP, StateMachineGame.TypeActionState.OnEnter, EnterStartBounceLoop);

        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.MEEPLE_BOUNCE, StateMachineGame.TypeActionState.OnEnter, EnterMeepleBounce);

        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.WAIT_NEXT_BOUNCE, StateMachineGame.TypeActionState.OnEnter, EnterWaitNextBounce);
        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.WAIT_NEXT_BOUNCE, StateMachineGame.TypeActionState.Update, UpdateWaitNextBounce);
        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.WAIT_NEXT_BOUNCE, StateMachineGame.TypeActionState.OnExit, ExitWaitNextBounce);

        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.END_GAME, StateMachineGame.TypeActionState.OnEnter, EnterEndGame);

        m_StateMachineBounce.AddState(MEEPLE_BOUNCE_STATE.NOT_ACTIVE, StateMachineGame.TypeActionState.OnEnter, EnterNotActive);

        // The starting state follows the saved bounce setting.
        if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_MeepleBounce)
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.IDLE);
        }
        else
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.NOT_ACTIVE);
        }

    }

    void Update()
    {
        if (m_StateMachineBounce != null)
            m_StateMachineBounce.SMUpdate();
    }

    void OnDestroy()
    {
        MonoSingleton<GenericEventManager>.Instance.RemoveListener<bool>(EGlobalEvent.OnBirdViewClick, SetBirdView);
    }

    void EnterIdle()
    {
        m_TimerStartBounceLoop = 0.0f;
    }

    void UpdateIdle()
    {
        m_TimerStartBounceLoop += Time.deltaTime;
        // With a DelayStartBounce of 3, idling lasts until the summed deltaTime first goes above 3
        // seconds.
        if (m_TimerStartBounceLoop > MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.DelayStartBounce)
        {
            m_TimerStartBounceLoop = 0.0f;
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.START_BOUNCE_LOOP);
        }
    }

    void ExitIdle()
    {
        m_TimerStartBounceLoop = 0.0f;
    }

    void EnterStartBounceLoop()
    {
        // With an empty list the machine goes back to IDLE, whose enter handler zeroes the timer,
        // so the next try comes after another full delay.
        if (m_MeeplesToBounce.Count <= 0)
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.IDLE);
        }
        else
        {
            m_IndexMeepleToBounce = 0;
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.MEEPLE_BOUNCE);
        }
    }

    void EnterMeepleBounce()
    {
        if (m_MeeplesToBounce.Count <= 0)
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.IDLE);
            return;
        }

        // The index is clamped into the list's range. If the list shrank from 5 to 3 while the
        // index was 4, it becomes 2: the last meeple bounces and the loop ends.
        m_IndexMeepleToBounce = Mathf.Max(m_IndexMeepleToBounce, 0);
        m_IndexMeepleToBounce = Mathf.Min(m_IndexMeepleToBounce, m_MeeplesToBounce.Count - 1);
        // A null entry is logged and skipped, but it still uses up its index.
        if (m_MeeplesToBounce[m_IndexMeepleToBounce] != null)
            m_MeeplesToBounce[m_IndexMeepleToBounce].StartBounce(m_IsBirdView);
        else if (ApplicationManager.useDebugLog)
            Debug.LogError("MeepleAnimManager::EnterMeepleBounce index " + m_IndexMeepleToBounce + " of m_MeeplesToBounce is null");

        m_IndexMeepleToBounce++;
        // After the increment, reaching Count ends the loop. With 3 meeples the index goes 0, 1,
        // 2, 3, and the third bounce leads to IDLE.
        if (m_MeeplesToBounce.Count <= m_IndexMeepleToBounce)
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.IDLE);
        }
        else
        {
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.WAIT_NEXT_BOUNCE);
        }
    }

    void EnterWaitNextBounce()
    {
        m_TimerIntervalBounce = 0.0f;
    }

    void UpdateWaitNextBounce()
    {
        m_TimerIntervalBounce += Time.deltaTime;
        // IntervalBounce plays the same role between bounces that DelayStartBounce plays before
        // the loop.
        if (m_TimerIntervalBounce > MonoSingleton<ApplicationManager>.Instance.Configuration.MeepleAnimationConfig.IntervalBounce)
        {
            m_TimerIntervalBounce = 0.0f;
            m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.MEEPLE_BOUNCE);
        }
    }

    void ExitWaitNextBounce()
    {
        m_TimerIntervalBounce = 0.0f;
    }

    void EnterEndGame()
    {
        // Bounces are cancelled before the list is cleared, so each listed meeple is still reached
        // and reset.
        CancelAllBounce();

        CleanMeepleToBounceList();
    }

    void EnterNotActive()
    {
        m_TimerStartBounceLoop = 0.0f;
    }

    void SortMeepleBounceList()
    {
        MeepleBounceComparer comparer = new MeepleBounceComparer();
        // The whole list is ordered with MeepleBounceComparer, so meeples bounce from the largest
        // world x to the smallest.
        m_MeeplesToBounce.Sort(0, m_MeeplesToBounce.Count, comparer);
    }

    public void SetBirdView(bool aIsBirdView)
    {
        // Only a real change of view resets the loop.
        if (aIsBirdView != m_IsBirdView)
        {
            m_IsBirdView = aIsBirdView;
            ResetBounce();
        }
    }

    public void ResetBounce()
    {
        // Outside IDLE, meaning while bouncing, waiting, in END_GAME or in NOT_ACTIVE, running
        // bounces are cancelled and the machine re-enters IDLE or NOT_ACTIVE from the setting,
        // which can leave END_GAME too. In IDLE only the delay restarts.
        if (m_StateMachineBounce.CurrentState != (int)MEEPLE_BOUNCE_STATE.IDLE)
        {
            CancelAllBounce();

            if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_MeepleBounce)
            {
                m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.IDLE);
            }
            else
            {
                m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.NOT_ACTIVE);
            }
        }
        else
        {
            m_TimerStartBounceLoop = 0.0f;
        }
    }

    void CancelAllBounce()
    {
        for (int i = 0; i < m_MeeplesToBounce.Count; ++i)
        {
            if (m_MeeplesToBounce[i] != null)
                m_MeeplesToBounce[i].CancelBounce();
            else if (ApplicationManager.useDebugLog)
                Debug.LogError("MeepleAnimManager::CancelAllBounce index " + i + " of m_MeeplesToBounce is null");
        }
    }

    public void AddMeepleOnBoard(MeepleBounce aMeeple)
    {
        // Duplicates are not added; they are only logged when debug logging is on.
        if (m_MeeplesActiveOnBoard.Contains(aMeeple) == false)
        {
            m_MeeplesActiveOnBoard.Add(aMeeple);
        }
        else if (ApplicationManager.useDebugLog)
            Debug.Log("MeepleAnimManager::AddMeepleOnBoard already contain " + aMeeple.name);
    }

    public void RemoveMeepleOnBoard(MeepleBounce aMeeple)
    {
        if (m_MeeplesActiveOnBoard.Contains(aMeeple))
        {
            m_MeeplesActiveOnBoard.Remove(aMeeple);
        }
        else if (ApplicationManager.useDebugLog)
            Debug.Log("MeepleAnimManager::RemoveMeepleOnBoard no contain " + aMeeple.name);
    }

    public void CleanMeepleToOnBoardt()
    {
        m_MeeplesActiveOnBoard.Clear();
    }    

    /// <summary>
    /// The list is re-sorted after every add and remove, using the positions at that moment.
    /// Indexes can shift during a running loop, which the clamp in EnterMeepleBounce absorbs.
    /// </summary>
    public void AddMeepleToBounceList(MeepleBounce aMeeple)
    {
        if (m_MeeplesToBounce.Contains(aMeeple) == false)
        {
            m_MeeplesToBounce.Add(aMeeple);
            SortMeepleBounceList();
        }
        else if (ApplicationManager.useDebugLog)
            Debug.Log("MeepleAnimManager::AddMeepleToBounceList already contain " + aMeeple.name);
    }

    public void RemoveMeepleToBounceList(MeepleBounce aMeeple)
    {
        if (m_MeeplesToBounce.Contains(aMeeple))
        {
            m_MeeplesToBounce.Remove(aMeeple);
            SortMeepleBounceList();
        }
        else if (ApplicationManager.useDebugLog)
            Debug.Log("MeepleAnimManager::RemoveMeepleToBounceList no contain " + aMeeple.name);
    }

    public void CleanMeepleToBounceList()
    {
        m_MeeplesToBounce.Clear();
    }

    public void EndGame()
    {
        m_StateMachineBounce.SetState(MEEPLE_BOUNCE_STATE.END_GAME);
    }

    public void SetActiveAnimator(MeepleBounce aMeeple, bool aActive)
    {
        // The Animator is toggled only when the meeple has one.
        if (aMeeple.GetComponent<Animator>() != null)
        {
            aMeeple.GetComponent<Animator>().enabled = aActive;
        }
    }
}
