// Stand-in for the engine's Java bridge: AndroidJavaObject and AndroidJavaClass fail as on a desktop player.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject is only supported on Android: " + className);
        }

        public T Call<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        public void Call(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        public T Get<T>(string fieldName) { throw new PlatformNotSupportedException(fieldName); }
        public T GetStatic<T>(string fieldName) { throw new PlatformNotSupportedException(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        /// <summary>
        /// Stores nothing to release; Unity's Dispose frees the Java object's reference, but here
        /// the constructor throws first.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
