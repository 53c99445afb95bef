/*
 * Maps EScene values to scene names through an asset-edited array. A lookup scans the array once
 * per identifier and then serves it from a dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SceneData
{
    [SerializeField]
    public string m_SceneName;

    [SerializeField]
    public EScene m_ReferenceIdentifier;

    public EScene SceneType { get { return m_ReferenceIdentifier; } }
	public string SceneName { get { return m_SceneName; } }
}

public class SceneMap : ScriptableObject
{
    [SerializeField]
    private SceneData[] m_Scenes;

    private readonly Dictionary<EScene, SceneData> m_SceneDataCache = new Dictionary<EScene, SceneData>();

    public SceneData GetScene(EScene aSceneType)
    {
        SceneData sceneData;
        // Only hits are cached, so a missing identifier rescans the whole array on every call and
        // returns null each time.
        if (m_SceneDataCache.TryGetValue(aSceneType, out sceneData))
        {
            return sceneData;
        }

        // If an identifier appears twice, the first entry wins, and later edits to m_Scenes are
        // not seen for identifiers already cached.
        for (int i = 0, length = m_Scenes.Length; i < length; i++)
        {
            sceneData = m_Scenes[i];
            if (sceneData.SceneType != aSceneType)
            {
                continue;
            }

            m_SceneDataCache.Add(aSceneType, sceneData);
            return sceneData;
        }

        return null;
    }

    public SceneData[] Scenes
    {
        get { return m_Scenes; }
    }
}
