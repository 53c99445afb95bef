/*
 * Base for log sinks. Subclasses implement Write; Dispose suppresses the finalizer, which
 * otherwise calls Dispose itself.
 */
using System;

using allalor.common.log;

namespace allalor.common.log.listeners
{
	public abstract class LogListener : IDisposable
	{
		public abstract void Write(string message, LogLevel level);

		protected LogListener() { }

		#region IDisposable
		public virtual void Dispose()
		{
            GC.SuppressFinalize(this);
		}

		~LogListener()
		{
			this.Dispose();
		}
		#endregion
	}
}
