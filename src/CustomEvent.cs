/*
 * Keeps an ordered list of callbacks taking zero to four arguments and invokes them with an
 * untyped argument array, either at once through Dispatch or later when queued argument sets are
 * flushed. Each callback is wrapped in a listener whose own Dispatch method is found by
 * reflection, so the arguments passed must match that listener's parameter count and types.
 * Removals requested while a dispatch runs are parked in a pending list and applied after the
 * loop, so the listener list never shifts under the running index. Listeners whose target reports
 * itself equal to null are skipped and dropped when a dispatch reaches them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class CustomEvent
{
	/// <summary>
	/// Common base so listeners of every arity share one list; each concrete subclass supplies the
	/// Dispatch signature that reflection finds.
	/// </summary>
	private abstract class BaseListener
	{
		public abstract bool IsNull();

		public abstract string GetTargetName();
	}

	private class Listener0 : BaseListener
	{
		public Action mCallback;

		public override bool IsNull()
		{
			// True only when there is a target and it claims equality with null, as a destroyed
			// Unity object does; delegates to static methods have no target and never count as
			// dead.
			return mCallback.Target != null && mCallback.Target.Equals(null);
		}

		public void Dispatch()
		{
			if (mCallback != null)
			{
				mCallback();
			}
		}

		public override string GetTargetName()
		{
			return mCallback.Target.ToString() + " => " + mCallback.Method.ToString();
		}
	}

	private class Listener1<T1> : BaseListener
	{
		public Action<T1> mCallback;

		public override bool IsNull()
		{
			return mCallback.Target != null && mCallback.Target.Equals(null);
		}

		public void Dispatch(T1 p1)
		{
			if (mCallback != null)
			{
				mCallback(p1);
			}
		}

		public override string GetTargetName()
		{
			// Static methods have no Target, so this placeholder is used instead of reading a null
			// target.
			string text = "Unknown";
			if (mCallback.Target != null)
			{
				text = mCallback.Target.ToString();
			}
			return text + " => " + mCallback.Method.ToString();
		}
	}

	private class Listener2<T1, T2> : BaseListener
	{
		public Action<T1, T2> mCallback;

		public override bool IsNull()
		{
			return mCallback.Target != null && mCallback.Target.Equals(null);
		}

		public void Dispatch(T1 p1, T2 p2)
		{
			if (mCallback != null)
			{
				mCallback(p1, p2);
			}
		}

		public override string GetTargetName()
		{
			return mCallback.Target.ToString() + " => " + mCallback.Method.ToString();
		}
	}

	private class Listener3<T1, T2, T3> : BaseListener
	{
		public Action<T1, T2, T3> mCallback;

		public override bool IsNull()
		{
			return mCallback.Target != null && mCallback.Target.Equals(null);
		}

		public void Dispatch(T1 p1, T2 p2, T3 p3)
		{
            if (mCallback != null)
			{
				mCallback(p1, p2, p3);
			}
		}

		public override string GetTargetName()
		{
			return mCallback.Target.ToString() + " => " + mCallback.Method.ToString();
		}
	}

	private class Listener4<T1, T2, T3, T4> : BaseListener
	{
		public Action<T1, T2, T3, T4> mCallback;

		public override bool IsNull()
		{
			return mCallback.Target != null && mCallback.Target.Equals(null);
		}

		public void Dispatch(T1 p1, T2 p2, T3 p3, T4 p4)
		{
			if (mCallback != null)
			{
				mCallback(p1, p2, p3, p4);
			}
		}

		public override string GetTargetName()
		{
			return mCallback.Target.ToString() + " => " + mCallback.Method.ToString();
		}
	}

	private List<BaseListener> mListeners;

	/// <summary>
	/// Listeners waiting to be removed, filled by RemoveListener and by Dispatch when a dead target
	/// is found, and emptied once no dispatch is running.
	/// </summary>
	private List<BaseListener> mDeletedListener;

	/// <summary>
	/// Set for the length of a Dispatch loop; blocks a nested Dispatch of this event and makes
	/// removals wait.
	/// </summary>
	protected bool mInsideDispatch;

	/// <summary>
	/// Argument sets from DispatchAsync, created on first use and replayed in order by
	/// FlushAsyncCommand.
	/// </summary>
	private List<object[]> mCommandQueue;

	/// <summary>
	/// Includes listeners already marked for removal until the pending list is applied.
	/// </summary>
	public int Count
	{
		get
		{
			return mListeners.Count;
		}
	}

	public CustomEvent()
	{
		mListeners = new List<BaseListener>();
		mDeletedListener = new List<BaseListener>();
		mInsideDispatch = false;
	}

	/// <summary>
	/// Applies pending removals without checking mInsideDispatch; FlushAsyncCommand calls it only
	/// after its dispatches have returned.
	/// </summary>
	public void CleanListener()
	{
		if (mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	/// <summary>
	/// Each call appends a new wrapper, so adding the same delegate twice makes it run twice per
	/// dispatch and needs two removals.
	/// </summary>
	public void AddListener(Action aFunction)
	{
		Listener0 listener = new Listener0();
		listener.mCallback = aFunction;
		mListeners.Add(listener);
	}

	public void AddListener<T1>(Action<T1> aFunction)
	{
		Listener1<T1> listener = new Listener1<T1>();
		listener.mCallback = aFunction;
		mListeners.Add(listener);
	}

	public void AddListener<T1, T2>(Action<T1, T2> aFunction)
	{
		Listener2<T1, T2> listener = new Listener2<T1, T2>();
		listener.mCallback = aFunction;
		mListeners.Add(listener);
	}

	public void AddListener<T1, T2, T3>(Action<T1, T2, T3> aFunction)
	{
		Listener3<T1, T2, T3> listener = new Listener3<T1, T2, T3>();
		listener.mCallback = aFunction;
		mListeners.Add(listener);
	}

	public void AddListener<T1, T2, T3, T4>(Action<T1, T2, T3, T4> aFunction)
	{
		Listener4<T1, T2, T3, T4> listener = new Listener4<T1, T2, T3, T4>();
		listener.mCallback = aFunction;
		mListeners.Add(listener);
	}

	/// <summary>
	/// Stores the array as given and runs nothing; two calls before a flush produce two full
	/// dispatches, in call order.
	/// </summary>
	public void DispatchAsync(params object[] aParams)
	{
		if (mCommandQueue == null)
		{
			mCommandQueue = new List<object[]>();
		}
		mCommandQueue.Add(aParams);
	}

	public void FlushAsyncCommand()
	{
		if (mCommandQueue != null && mCommandQueue.Count > 0)
		{
			// Count is reread every pass, so argument sets queued by listeners during this flush
			// also run before the queue is cleared.
			for (int i = 0; i < mCommandQueue.Count; i++)
			{
				Dispatch(mCommandQueue[i]);
			}
			mCommandQueue.Clear();
		}
		CleanListener();
	}

	public void Dispatch(params object[] aParams)
	{
		if (!mInsideDispatch)
		{
			mInsideDispatch = true;
			try
			{
				// The count is taken once, so listeners added by a callback during this loop are
				// first called on the next dispatch; listeners removed during the loop stay in the
				// list and are still called if they come later.
				for (int count = mListeners.Count, i = 0; i < count; i++)
				{
					BaseListener baseListener = mListeners[i];
					if (!baseListener.IsNull())
					{
						// Looked up on the concrete listener type, so for a Listener2<int, string>
						// aParams must hold exactly an int and a string; a mismatch makes Invoke
						// throw, and an exception from a callback comes out wrapped in
						// TargetInvocationException, either way ending the loop.
						MethodInfo method = baseListener.GetType().GetMethod("Dispatch");
						method.Invoke(baseListener, aParams);
					}
					else
					{
						// Dead listeners are not called and are removed after the loop.
						mDeletedListener.Add(baseListener);
					}
				}
			}
			finally
			{
				// Cleared even when Invoke throws, so a failed dispatch does not lock out later
				// ones.
				mInsideDispatch = false;
			}
			// Skipped when an exception escapes the loop, leaving those entries pending until the
			// next purge.
			if (mDeletedListener.Count > 0)
			{
				foreach (BaseListener deletedListener in mDeletedListener)
				{
					mListeners.Remove(deletedListener);
				}
				mDeletedListener.Clear();
			}
		}
		else
		{
			// A nested call is dropped, not deferred: its arguments are lost and only the listener
			// names and stack trace are logged.
			string listenerStr = GetListenerStr();
			string stackTrace = Environment.StackTrace;
			Debug.LogError("Nested Dispatch of the same event is ignored at " + listenerStr + " CallStack: " + stackTrace);
		}
	}

	public void RemoveListener(Action aFunction)
	{
		// Only the first wrapper of this arity whose delegate equals aFunction is marked; delegate
		// equality compares target and method, so the same method on another instance does not
		// match.
		for (int i = 0; i < mListeners.Count; i++)
		{
			Listener0 listener = mListeners[i] as Listener0;
			if (listener != null && listener.mCallback == aFunction)
			{
				mDeletedListener.Add(listener);
				break;
			}
		}
		// Inside a dispatch the removal stays pending so the running loop's indices remain valid;
		// Dispatch applies it when the loop ends.
		if (!mInsideDispatch && mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	public void RemoveListener<T1>(Action<T1> aFunction)
	{
		for (int i = 0; i < mListeners.Count; i++)
		{
			Listener1<T1> listener = mListeners[i] as Listener1<T1>;
			if (listener != null && listener.mCallback == aFunction)
			{
				mDeletedListener.Add(listener);
				break;
			}
		}
		if (!mInsideDispatch && mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	public void RemoveListener<T1, T2>(Action<T1, T2> aFunction)
	{
		for (int i = 0; i < mListeners.Count; i++)
		{
			Listener2<T1, T2> listener = mListeners[i] as Listener2<T1, T2>;
			if (listener != null && listener.mCallback == aFunction)
			{
				mDeletedListener.Add(listener);
				break;
			}
		}
		if (!mInsideDispatch && mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	public void RemoveListener<T1, T2, T3>(Action<T1, T2, T3> aFunction)
	{
		for (int i = 0; i < mListeners.Count; i++)
		{
			Listener3<T1, T2, T3> listener = mListeners[i] as Listener3<T1, T2, T3>;
			if (listener != null && listener.mCallback == aFunction)
			{
				mDeletedListener.Add(listener);
				break;
			}
		}
		if (!mInsideDispatch && mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	public void RemoveListener<T1, T2, T3, T4>(Action<T1, T2, T3, T4> aFunction)
	{
		for (int i = 0; i < mListeners.Count; i++)
		{
			Listener4<T1, T2, T3, T4> listener = mListeners[i] as Listener4<T1, T2, T3, T4>;
			if (listener != null && listener.mCallback == aFunction)
			{
				mDeletedListener.Add(listener);
				break;
			}
		}
		if (!mInsideDispatch && mDeletedListener.Count > 0)
		{
			foreach (BaseListener deletedListener in mDeletedListener)
			{
				mListeners.Remove(deletedListener);
			}
			mDeletedListener.Clear();
		}
	}

	/// <summary>
	/// Writes each listener's target and method to the Unity console, wrapped in rich-text color
	/// tags.
	/// </summary>
	public void PrintListeners()
	{
		for (int i = 0; i < mListeners.Count; i++)
		{
			Debug.Log("<color=yellow><B>Listener: " + mListeners[i].GetTargetName() + "</B></color>");
		}
	}

	/// <summary>
	/// One braced entry per listener, or an empty string when there are none; Dispatch uses it in
	/// the nested-dispatch error.
	/// </summary>
	public string GetListenerStr()
	{
		string text = string.Empty;
		for (int i = 0; i < mListeners.Count; i++)
		{
			text = text + "{Listener :: " + mListeners[i].GetTargetName() + "}";
		}
		return text;
	}

	public List<string> GetAllReferences()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < mListeners.Count; i++)
		{
			list.Add("<color=yellow>Listener: " + mListeners[i].GetTargetName() + "</color>");
		}
		return list;
	}
}
