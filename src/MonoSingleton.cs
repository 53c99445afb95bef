/*
 * Lazily provides one shared component of type T, finding an existing one in the scene or creating
 * a persistent GameObject for it. The static fields are separate for each closed type T. Awake
 * places each singleton other than ApplicationManager under a container held by
 * ApplicationManager.Instance, then calls the subclass's Init. Once any instance of T is
 * destroyed, the quitting flag makes Instance return null and IsInstantiated false for that T from
 * then on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static GameObject _SingletonsParent;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    protected abstract void Init();

    /// <summary>
    /// use this to avoid creating the instance if it doesn't already exists
    /// </summary>
    public static bool IsInstantiated
    {
        get
        {
            if (applicationIsQuitting)
            {
                return false;
            }

            if(_instance != null)
            {
                return true;
            }
            
            return FindObjectOfType(typeof(T)) != null;
        }
    }
 
    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }
 
            lock(_lock)
            {
                if (_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));
                     
                     // With duplicates in the scene, logs an error and returns the first one found
                     // without creating another.
                     if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        // AddComponent runs Awake, and with it Init, before this call returns.
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
 
                        DontDestroyOnLoad(singleton);
                    }
                }
                 
                return _instance;
            }
        }
    }


    private void Awake()
    {
        if (GetType() != typeof(ApplicationManager))
        {
            // Full type names containing "Manager" in any case, such as InitialGameManager, go
            // under ManagerContainers; all others go under SingletonContainer.
            gameObject.transform.SetParent(GetType().ToString().IndexOf("Manager", StringComparison.CurrentCultureIgnoreCase) != -1 ? ApplicationManager.Instance.ManagerContainers.transform : ApplicationManager.Instance.SingletonContainer.transform);
        }
        Init();
    }

    
    protected virtual void OnDestroy () 
    {
        applicationIsQuitting = true;
        _instance = null;
    }

    /// <summary>
    /// Coroutine helper that yields at the end of each frame until ApplicationManager reports
    /// ready.
    /// </summary>
    protected virtual IEnumerator WaitAllManagerIsReady()
    {
        while (!ApplicationManager.Instance.IsReady)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
