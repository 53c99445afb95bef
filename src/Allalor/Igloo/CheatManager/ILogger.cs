namespace Allalor.Igloo.CheatManager
{
    /// <summary>
    /// Writes the cheat console's messages at five levels, optionally about an engine object.
    /// </summary>
    public interface ILogger
    {
        void Log(string aMessage);
        void Log(string aMessage, UnityEngine.Object aObject);
        void Info(string aMessage);
        void Info(string aMessage, UnityEngine.Object aObject);
        void Warn(string aMessage);
        void Warn(string aMessage, UnityEngine.Object aObject);
        void Error(string aMessage);
        void Error(string aMessage, UnityEngine.Object aObject);
        void Fatal(string aMessage);
        void Fatal(string aMessage, UnityEngine.Object aObject);
    }
}
