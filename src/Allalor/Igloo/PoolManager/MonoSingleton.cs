/*
 * Singleton base for the pool manager: Instance returns the cached component, else one found in
 * the scene, else a new GameObject named after T carrying it. Destroying the cached one clears the
 * cache, so the next request finds or creates again.
 */
using UnityEngine;

namespace Allalor.Igloo.PoolManager.MonoExtension
{
    /// <summary>
    /// The pool manager's singleton: Instance finds the component in the scene or creates it.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_Instance;

        public static bool IsInstantiated
        {
            get { return s_Instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType(typeof(T)) as T;
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_Instance;
            }
        }

        protected virtual void Awake()
        {
            // Only the first awakened component becomes the instance; a later one stays alive but
            // is never returned.
            if (s_Instance == null)
            {
                s_Instance = (T)this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
