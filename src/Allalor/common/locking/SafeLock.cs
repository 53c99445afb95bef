/*
 * A lock guarded by a token. Lock sets the flag and returns a new GUID token, and Unlock accepts
 * only the current token. The default constructor starts unlocked; the string constructor starts
 * locked with the given token.
 */
using System;
using allalor.common.atomic;
using allalor.common.log;

namespace allalor.common.locking
{
	public class SafeLock
	{
		#region Public Methods
		public SafeLock()
		{
			this.lockToken = string.Empty;
			this.isLocked = new AtomicBoolean(false);
		}

		public SafeLock(string lockToken)
		{
			if (string.IsNullOrEmpty(lockToken))
			{
				throw new ArgumentNullException("lockToken", "Cannot be null or empty.");
			}

			this.lockToken = lockToken;
			this.isLocked = new AtomicBoolean(true);
		}

		public bool IsLocked
		{
			get { return this.isLocked.Value; }
		}

		public string Lock()
		{
			if (!this.isLocked.CompareAndSet(false, true))
			{
				Log.Warning("Already locked.");
			}

			// Even if we were already locked, we create a new token value, rendering the previous one inoperative.
			return this.lockToken = System.Guid.NewGuid().ToString();
		}

		public void Unlock(string token)
		{
			// A token from an earlier Lock throws here, even while the lock is held.
			if (this.lockToken != token)
			{
				throw new InvalidOperationException("Invalid lock token specified.");
			}

			if (!this.isLocked.CompareAndSet(true, false))
			{
				Log.Warning("Already unlocked.");
			}
		}
		#endregion

		#region Private Members
		private AtomicBoolean isLocked;
		private string lockToken;
		#endregion
	}
}
