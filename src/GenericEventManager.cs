/*
 * Routes global events, keyed by EGlobalEvent, to one CustomEvent per key, creating it on the
 * first AddListener and ignoring remove and dispatch calls for keys never added. Deferred
 * dispatches are queued on the CustomEvent and recorded here; Update flushes them, repeating while
 * flushing queues more, then drops keys whose listener count has reached zero. CheckRef only
 * nominates keys for that drop, so a key with no listeners stays registered until the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericEventManager : MonoSingleton<GenericEventManager>
{
	public class EventInfo
	{
		public EGlobalEvent mEventType;

		public CustomEvent mEvent;
	}

	private Dictionary<EGlobalEvent, CustomEvent> mEvents;

	/// <summary>
	/// Keys nominated for removal; may hold duplicates and keys that regained listeners, both
	/// handled in Update.
	/// </summary>
	private List<EGlobalEvent> mEventToDelete;

	/// <summary>
	/// One entry per DispatchAsync call, so the same event can appear several times.
	/// </summary>
	private List<EventInfo> m_AsyncEvents = new List<EventInfo>();

	/// <summary>
	/// Snapshot of one round, so listeners may call DispatchAsync while it runs; their entries go
	/// to m_AsyncEvents for the next round.
	/// </summary>
	private List<EventInfo> m_ProcessList = new List<EventInfo>();

	public GenericEventManager()
	{
		mEvents = new Dictionary<EGlobalEvent, CustomEvent>();
		mEventToDelete = new List<EGlobalEvent>();
	}

	/// <summary>
	/// True whenever the key is registered, even with zero listeners if Update has not yet dropped
	/// it.
	/// </summary>
	public bool ListenerAttached(EGlobalEvent aEvent)
	{
		List<EGlobalEvent> list = new List<EGlobalEvent>(mEvents.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == aEvent)
			{
				return true;
			}
		}
		return false;
	}

	private void CheckRef(EGlobalEvent aEvent)
	{
		// Only nominates the key; the drop happens in Update after CleanListener, so a listener
		// added in between keeps the event.
		if (mEvents[aEvent].Count <= 0)
		{
			mEventToDelete.Add(aEvent);
		}
	}

	private void CheckEvent(EGlobalEvent aEvent)
	{
		if (!mEvents.ContainsKey(aEvent))
		{
			mEvents.Add(aEvent, new CustomEvent());
		}
	}

	public void RemoveListener(EGlobalEvent aEvent, System.Action aFunction)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].RemoveListener(aFunction);
			CheckRef(aEvent);
		}
	}

	public void RemoveListener<T1>(EGlobalEvent aEvent, System.Action<T1> aFunction)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].RemoveListener(aFunction);
			CheckRef(aEvent);
		}
	}

	public void RemoveListener<T1, T2>(EGlobalEvent aEvent, System.Action<T1, T2> aFunction)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].RemoveListener(aFunction);
			CheckRef(aEvent);
		}
	}

	public void RemoveListener<T1, T2, T3>(EGlobalEvent aEvent, System.Action<T1, T2, T3> aFunction)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].RemoveListener(aFunction);
			CheckRef(aEvent);
		}
	}

	public void RemoveListener<T1, T2, T3, T4>(EGlobalEvent aEvent, System.Action<T1, T2, T3, T4> aFunction)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].RemoveListener(aFunction);
			CheckRef(aEvent);
		}
	}

	public void AddListener(EGlobalEvent aEvent, System.Action aFunction)
	{
		CheckEvent(aEvent);
		mEvents[aEvent].AddListener(aFunction);
	}

	public void AddListener<T1>(EGlobalEvent aEvent, System.Action<T1> aFunction)
	{
		CheckEvent(aEvent);
		mEvents[aEvent].AddListener(aFunction);
	}

	public void AddListener<T1, T2>(EGlobalEvent aEvent, System.Action<T1, T2> aFunction)
	{
		CheckEvent(aEvent);
		mEvents[aEvent].AddListener(aFunction);
	}

	public void AddListener<T1, T2, T3>(EGlobalEvent aEvent, System.Action<T1, T2, T3> aFunction)
	{
		CheckEvent(aEvent);
		mEvents[aEvent].AddListener(aFunction);
	}

	public void AddListener<T1, T2, T3, T4>(EGlobalEvent aEvent, System.Action<T1, T2, T3, T4> aFunction)
	{
		CheckEvent(aEvent);
		mEvents[aEvent].AddListener(aFunction);
	}

	/// <summary>
	/// Unknown keys are ignored, so dispatching before any AddListener reaches no one.
	/// </summary>
	public void Dispatch(EGlobalEvent aEvent, params object[] aParams)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			mEvents[aEvent].Dispatch(aParams);
			CheckRef(aEvent);
		}
	}

	public void DispatchAsync(EGlobalEvent aEvent, params object[] aParams)
	{
		if (mEvents.ContainsKey(aEvent))
		{
			// Two calls on one key before Update add two entries; the first FlushAsyncCommand
			// replays both argument sets and the second finds an empty queue and only cleans
			// listeners.
			mEvents[aEvent].DispatchAsync(aParams);
			EventInfo eventInfo = new EventInfo();
			eventInfo.mEvent = mEvents[aEvent];
			eventInfo.mEventType = aEvent;
			m_AsyncEvents.Add(eventInfo);
			CheckRef(aEvent);
		}
	}

	protected override void Init()
	{
	}

	public void Update()
	{
		if (m_AsyncEvents == null)
		{
			return;
		}
		int num = 0;
		while (m_AsyncEvents.Count > 0)
		{
			m_ProcessList.Clear();
			m_ProcessList.AddRange(m_AsyncEvents);
			m_AsyncEvents.Clear();
			for (int i = 0; i < m_ProcessList.Count; i++)
			{
				m_ProcessList[i].mEvent.FlushAsyncCommand();
				CheckRef(m_ProcessList[i].mEventType);
			}
			// num is tested before it is incremented, so the loop stops after 102 rounds; entries
			// still in m_AsyncEvents wait for the next Update.
			if (num++ > 100)
			{
				Debug.LogError("Infinite loop detected");
				break;
			}
		}
		for (int j = 0; j < mEventToDelete.Count; j++)
		{
			if (mEvents.ContainsKey(mEventToDelete[j]))
			{
				// Pending removals are applied first so the count below is current; a key that
				// gained listeners since being nominated is kept.
				mEvents[mEventToDelete[j]].CleanListener();
				if (mEvents[mEventToDelete[j]].Count <= 0)
				{
					mEvents.Remove(mEventToDelete[j]);
				}
			}
		}
		mEventToDelete.Clear();
	}
}
