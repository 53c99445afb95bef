using UnityEngine;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
namespace Allalor.Igloo.CheatManager.MonoExtention
{
    /// <summary>
    /// Defines a simple thread-unsafe MonoBehaviour singleton.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        /// <summary>
        /// Gets the cached instance or null if not instantiated.
        /// </summary>
        private static T m_Instance;

        /// <summary>
        /// Handles all your custom initializations.
        /// </summary>
        protected abstract void Init();

        /// <summary>
        /// Gets the cached instance.
        /// The instance has to be already instantiated, otherwise an error is logged.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    Debug.LogError(string.Format("The MonoSingleton '{0}' was not found in the scene.", typeof(T).Name));
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Gets the cached instance or finds it in the scene.
        /// If none is found, an error is logged.
        /// </summary>
        public static T InstanceOrFind
        {
            get
            {
                if(m_Instance==null)
                {
                    var lInstance = FindObjectOfType(typeof(T)) as T;
                    if (lInstance != null)
                    {
                        lInstance.Init();
                    }
                    else
                    {
                        Debug.LogError(string.Format("The MonoSingleton '{0}' was not found in the scene.", typeof(T).Name));
                    }

                    m_Instance = lInstance;
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Gets the cached instance or creates it on a new GameObject in the scene.
        /// </summary>
        public static T InstanceOrCreate
        {
            get
            {
                if (m_Instance == null)
                {
                    var lInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                    if (lInstance != null)
                    {
                        if (m_Instance != lInstance)
                        {
                            lInstance.Init();
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Format("The MonoSingleton '{0}' can't be created.", typeof(T).Name));
                    }

                    m_Instance = lInstance;
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Returns true is the instance exists.
        /// </summary>
        public static bool IsInstantiated
        {
            get { return m_Instance != null; }
        }

        /// <summary>
        /// Called internally.
        /// Define the unique instance.
        /// </summary>
        private void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this as T;
                m_Instance.Init();
            }
            else if (m_Instance != this as T)
            {
                DestroyImmediate(this);
                return;
            }
        }

        /// <summary>
        /// Called internally.
        /// Clean up the instance.
        /// </summary>
        protected void OnDestroy()
        {
            if (m_Instance == this as T)
            {
                m_Instance = null;
            }
        }
    }
}
#endif
