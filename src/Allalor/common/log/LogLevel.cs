namespace allalor.common.log
{
	/// <summary>
	/// Severity of a log line, lowest first: Log drops a line whose level is below Log.Level.
	/// </summary>
	public enum LogLevel
	{
		TRACE,
		DEBUG,
		INFO,
		WARNING,
		ERROR,
		FATAL
	}
}
