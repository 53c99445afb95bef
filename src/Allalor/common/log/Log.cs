/*
 * Static logger. Messages below Level are dropped; the rest are formatted, prefixed with the level
 * and the caller's location from the stack trace, and passed to each listener in the order they
 * were added. Listeners are unique per exact type and are kept in a list and a type dictionary
 * that must change together. The static constructor runs Reset, so both collections exist before
 * the first call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

using allalor.common.log.listeners;

using Repackaged.JetBrains.Annotations;

using Debug = System.Diagnostics.Debug;

namespace allalor.common.log
{
	public static class Log
	{
		#region Constructor
		static Log()
		{
			Reset();
		}
		#endregion

		#region Public API
		public static LogLevel Level
		{
			get;
			set;
		}

		public static void Reset()
		{
			Level = LogLevel.DEBUG;

			// The dictionary is replaced without disposal because it holds the same instances as
			// the list, which are disposed below.
			log_listeners_by_type = new Dictionary<Type, LogListener>();

			if (log_listeners != null)
			{
				foreach (var listener in log_listeners)
				{
					listener.Dispose();
				}

				log_listeners.Clear();
			}

			log_listeners = new List<LogListener>();
		}

		/// <summary>
		/// Registering a type that is already present returns the existing instance, so repeated
		/// calls never add a second one. Lookup uses typeof(T) exactly, so a subclass counts as a
		/// separate listener.
		/// </summary>
		public static T AddListener<T>() where T : LogListener, new ()
		{
			if (HasListener<T>())
			{
				return GetListener<T>();
			}

			var instance = new T();

            log_listeners.Add(instance);
			log_listeners_by_type.Add(typeof(T), instance);

			return instance;
		}

		public static T GetListener<T>() where T : LogListener
		{
			if (HasListener<T>())
			{
				return (T) log_listeners_by_type[typeof(T)];
			}

			return null;
		}

		public static bool HasListener<T>() where T : LogListener
		{
			return log_listeners_by_type.ContainsKey(typeof(T));
		}
		
		public static void RemoveListener<T>() where T : LogListener
		{
			if (HasListener<T>())
			{
				Type type = typeof(T);
				LogListener listener = log_listeners_by_type[type];

				// The listener leaves both collections before Dispose, so later Write calls no
				// longer reach it.
				log_listeners.Remove(listener);
				log_listeners_by_type.Remove(type);

				listener.Dispose();
			}
		}
		#endregion

		#region Private Log Write
		static private void Write(string message, LogLevel level, params object[] formatArgs)
		{
			// Relies on the ordering of the LogLevel values: anything comparing lower than Level
			// is skipped before any formatting work.
			if (level < Level)
			{
				return;
			}

			string formattedString;
			// Formatting runs only when arguments are given, so a message with literal braces and
			// no arguments is passed through instead of failing in String.Format.
			if (formatArgs != null && formatArgs.Length > 0)
			{
				formattedString = String.Format(message, formatArgs);
			}
			else
			{
				formattedString = message;
			}

			string callerDisplay = GetCallerDisplay();
			string finalString;
			if (string.IsNullOrEmpty(callerDisplay))
			{
				finalString = string.Format("{0} - {1}", level, formattedString);
			}
			else
			{
				finalString = string.Format("{0} {1} - {2}", level, callerDisplay, formattedString);
			}

			foreach (LogListener listener in log_listeners)
			{
				listener.Write(finalString, level);
			}
		}

		private static string GetCallerDisplay()
		{
			// Skips this method, Write and the public Trace/Debug/Info/... wrapper, so the first
			// remaining frame is the code that called Log.
			const int STACK_FRAMES_TO_SKIP = 3;

			var callStack = new StackTrace(STACK_FRAMES_TO_SKIP, true);
			StackFrame[] frames = callStack.GetFrames();
			// Null when the stack is shallower than the skipped frames; Write then omits the
			// caller part.
			if (frames == null || frames.Length == 0)
			{
				return null;
			}
			
			StackFrame frame = frames.First();
			MethodBase callingMethod = frame.GetMethod();

			string callingFile = frame.GetFileName();
			int lineNumber = frame.GetFileLineNumber();
			// File and line are only available with debug symbols, giving for example
			// "Foo.cs::Bar(42)".
			if (!string.IsNullOrEmpty(callingFile) && lineNumber != 0)
			{
				return string.Format("{0}::{1}({2})", callingFile, callingMethod.Name, lineNumber);
			}

			// To support those odd cases where debug symbols do not exist; use the type name instead
			string typeDisplayName = GetTypeDisplayName(callingMethod.DeclaringType);

			return string.Format("{0}::{1}", typeDisplayName, callingMethod.Name);
		}

		/// <summary>
		/// Walks outward through declaring types, prefixing each name: Inner nested in Outer nested
		/// in Top yields "Top.Outer.Inner".
		/// </summary>
		private static string GetTypeDisplayName(Type type)
		{
			if (!type.IsNested)
			{
				return type.Name;
			}

			var sb = new StringBuilder(type.Name);
			while (type.IsNested)
			{
				type = type.DeclaringType;
				sb.Insert(0, string.Format("{0}.", type.Name));
			}

			return sb.ToString();
		}
		#endregion

		#region Public Log Write
		[StringFormatMethod("format")]
		static public void Trace(string format, params object[] args)
		{
			Write(format, LogLevel.TRACE, args);
		}

		[StringFormatMethod("format")]
		static public void Debug(string format, params object[] args) {
			Write(format, LogLevel.DEBUG, args);
		}

		[StringFormatMethod("format")]
		static public void Info(string format, params object[] args) {
			Write(format, LogLevel.INFO, args);
		}

		[StringFormatMethod("format")]
		static public void Warning(string format, params object[] args) {
			Write(format, LogLevel.WARNING, args);
		}

		[StringFormatMethod("format")]
		static public void Error(string format, params object[] args) {
			Write(format, LogLevel.ERROR, args);
		}

		[StringFormatMethod("format")]
		static public void Fatal(string format, params object[] args) {
			Write(format, LogLevel.FATAL, args);
		}
		#endregion
		#region Private Members
		/// <summary>
		/// The list fixes write order; the dictionary gives lookup by type.
		/// </summary>
		static private Dictionary<Type, LogListener> log_listeners_by_type = null;
		static private List<LogListener> log_listeners = null;
		#endregion
	}
}
