/*
 * A generic base for components meant to exist once. Instance returns the cached component. If
 * none is cached, it searches the loaded scenes, and if nothing is found it creates a new game
 * object carrying the component that survives scene loads. Awake registers a scene-placed
 * component as the instance when none is set yet.
 */
using UnityEngine;

namespace LorvaTor
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public MonoSingleton() { }

		public static bool IsInstantiated
		{
			// Only reads the cache and never searches or creates.
			get { return !applicationIsQuitting && m_Instance != null; }
		}

		protected static T m_Instance;
		private static object _lock = new object();
		private static bool applicationIsQuitting = false;

		public static T Instance
		{
			get
			{
				if ( applicationIsQuitting )
				{
					return null;
				}

				// The lock makes the check, find and create steps one unit for every caller of
				// this getter.
				lock ( _lock )
				{
					if ( m_Instance == null )
					{
						m_Instance = (T)FindObjectOfType( typeof(T) );

						// When duplicates exist, the first one found stays cached and is returned
						// after the error.
						if ( FindObjectsOfType( typeof(T) ).Length > 1 )
						{
							Debug.LogError( "[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopening the scene might fix it." );
							return m_Instance;
						}

						if ( m_Instance == null )
						{

							GameObject singleton = new GameObject();
							m_Instance = singleton.AddComponent<T>();
							singleton.name = "(singleton) " + typeof(T).ToString();

							DontDestroyOnLoad( singleton );

							Debug.Log( "[Singleton] An instance of " + typeof(T) + " is needed in the scene, so '" + singleton + "' was created with DontDestroyOnLoad." );
						}
						else
						{
							Debug.Log( "[Singleton] Using instance already created: " + m_Instance.gameObject.name );
						}
					}

					return m_Instance;
				}
			}
		}

		protected virtual void Awake()
		{
			// A second component only logs an error, and the first one stays the instance.
			if ( !IsInstantiated )
				m_Instance = this as T;
			else
				Debug.LogError("Another instance of MonoSingleton of type " + typeof(T) + " already exist");
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
