/*
 * Forwards Log output to the Unity console while the component is enabled, and sets the global Log
 * level from the inspector.
 */
using allalor.common.log;
using allalor.common.log.listeners;

using UnityEngine;

/// <summary>
/// Wrap Snowstorm logging to use Unity logging when GameObjects with this behavior exist in the scene.
/// </summary>
public class SnowstormUnityEngineLogListener : MonoBehaviour
{
	[Tooltip("Minimum log level to display.")]
	public LogLevel MinimumLevel = LogLevel.DEBUG;	

	void OnEnable()
	{
		// Listeners are unique per type, so enabled components share one listener, and the first
		// one disabled removes it for all. Level ends up as whichever component enabled last.
		Log.AddListener<ListenerImplementation>();
		Log.Level = this.MinimumLevel;
		Log.Trace("Unity logging enabled with level '{0}'", this.MinimumLevel);
	}

	void OnDisable()
	{
		// Written before removal so the message still reaches the console.
		Log.Trace("Disabling Unity logging");
		Log.RemoveListener<ListenerImplementation>();
	}

	private class ListenerImplementation : LogListener
	{
		#region Public methods
		public override void Write (string message, LogLevel level)
		{
			switch (level)
			{
				case LogLevel.ERROR:
				case LogLevel.FATAL:
					Debug.LogError(message);
				break;

				case LogLevel.WARNING:
					Debug.LogWarning(message);
				break;

				// TRACE, DEBUG, INFO and any other level go to plain Debug.Log.
				default:
					Debug.Log(message);
				break;
			}
		}
		#endregion
	}
}
