using System;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;

namespace Allalor.Igloo.CheatManager
{
    public class LoggerUnity : ILogger
    {
        public void Log(string aMessage)
        {
            Log(aMessage, null);
        }
        
        public void Log(string aMessage, UnityEngine.Object aObject)
        {
            Debug.Log(aMessage, aObject);
        }
        
        public void Info(string aMessage)
        {
            Info(aMessage, null);
        }
        
        public void Info(string aMessage, UnityEngine.Object aObject)
        {
            Debug.Log(aMessage, aObject);
        }
        
        public void Warn(string aMessage)
        {
            Warn(aMessage, null);
        }
        
        public void Warn(string aMessage, UnityEngine.Object aObject)
        {
            Debug.LogWarning(aMessage, aObject);
        }

        public void Error(string aMessage)
        {
            Error(aMessage, null);
        }
        
        public void Error(string aMessage, UnityEngine.Object aObject)
        {
            Debug.LogError(aMessage, aObject);
        }

        public void Fatal(string aMessage)
        {
            Fatal(aMessage, null);
        }
        
        public void Fatal(string aMessage, UnityEngine.Object aObject)
        {
            Debug.LogError(aMessage, aObject);
        }
    }
}
#endif
