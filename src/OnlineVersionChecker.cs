/*
 * Fetches a JSON file from the configured web files URL, reads its integer OnlineVersion entry and
 * caches it once read. GetOnlineVersion answers from the cache or starts a download coroutine on
 * GameManager. HasLatestVersion compares the server value with the application's configured online
 * version.
 */
using UnityEngine;
using System.Collections;
using BestHTTP.JSON;
using System.Collections.Generic;

public class OnlineVersionChecker
{
    static string FILE_PATH { get { return MonoSingleton<NordadexManager>.Instance.VelsavikManager.NetworkParameters.WebFilesUrl; } }
    const string FILE_NAME = "OnlineVersion.json";
    const string VERSION_KEY = "OnlineVersion";

    private bool m_dataAcquired = false;
    private int m_serverVersion = -1;

    public OnlineVersionChecker()
    {  
        // Starts a fetch at construction with no callback, so a later GetOnlineVersion can answer
        // from the cache.
        FetchJSONData(null);        
    }

    public void HasLatestVersion(System.Action<bool, bool> callback)
    {
        GetOnlineVersion((bool success, int version) =>
        {
            HasLatestVersionCallback(success, version, callback);
        });
    }

    private void HasLatestVersionCallback(bool success, int version, System.Action<bool, bool> callback)
    {
        // True only when the fetch succeeded and the server version is not above the local one.
        // For example, server 5 with local 6 gives true, while server 7 gives false.
        callback(success, success ? version <= ApplicationManager.Instance.Configuration.OnlineApplicationVersion : false);
    }

    public void GetOnlineVersion(System.Action<bool, int> callback)
    {
        if (m_dataAcquired)
        {
            callback(true, m_serverVersion);
            return;
        }

        FetchJSONData(callback);
    }

    private void FetchJSONData(System.Action<bool, int> callback)
    {
        GameManager.Instance.StartCoroutine(FetchJSONDataCoroutine(callback));
    }

    private IEnumerator FetchJSONDataCoroutine(System.Action<bool, int> callback)
    {
        WWW www = new WWW(FILE_PATH + FILE_NAME);
        yield return www;
     
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            m_dataAcquired = false;
        }
        else
        {
            bool success = false;
            Dictionary<string, object> infos = Json.Decode(www.text, ref success) as Dictionary<string, object>;
            if(success)
            {
                DecriptJson(infos);
            }
            
        }

        www.Dispose();

        if (callback != null)
        {
            // On a download failure, or when the key was missing, callers get false and -1.
            callback(m_dataAcquired, m_dataAcquired ? m_serverVersion : -1);
        }
    }

    private void DecriptJson(Dictionary<string, object> aData)
    {        
        if (aData.ContainsKey(VERSION_KEY))
        {
            m_serverVersion = int.Parse(aData[VERSION_KEY].ToString());
            m_dataAcquired = true;
        }
    }
}
