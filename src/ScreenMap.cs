/*
 * Maps EScreen values to a prefab GameObject and a default EScreenLayer, using entries edited in
 * the asset. A lookup scans the array once per identifier and then serves it from a dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScreenData
{
    [SerializeField]
    private EScreen m_ReferenceIdentifier;

    [SerializeField]
    private GameObject m_GameObject;

    [SerializeField]
    private EScreenLayer m_ScreenLayer;

    public EScreen ReferenceIdentifier { get { return m_ReferenceIdentifier; } }

    public GameObject GameObject { get { return m_GameObject; } }

    public EScreenLayer DefaultLayer { get { return m_ScreenLayer; } }
}

public class ScreenMap : ScriptableObject
{
    [SerializeField]
    private ScreenData[] m_Screens;

    private readonly Dictionary<EScreen, ScreenData> m_ScreenDataCache = new Dictionary<EScreen, ScreenData>();

    public ScreenData GetScreen(EScreen aReferenceIdentifier)
    {
        ScreenData screen;
        // Misses are never cached, so a missing identifier rescans the whole array on every call
        // and returns null.
        if (m_ScreenDataCache.TryGetValue(aReferenceIdentifier, out screen))
        {
            return screen;
        }

        // If an identifier appears twice, the first entry wins, and later edits to m_Screens are
        // not seen for identifiers already cached.
        for (int i = 0, length = m_Screens.Length; i < length; i++)
        {
            screen = m_Screens[i];
            if (screen.ReferenceIdentifier != aReferenceIdentifier)
            {
                continue;
            }

            m_ScreenDataCache.Add(aReferenceIdentifier, screen);
            return screen;
        }

        return null;
    }
}
