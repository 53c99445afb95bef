using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI Screen.
/// </summary>
public class UIScreen : MonoBehaviour
{
    public ScreenLayer Layers;

    [HideInInspector]
    public List<UIScreenData> m_UIScreens;

    /// <summary>
    /// Gets the type of the screen.
    /// </summary>
    /// <param name='aType'>
    /// A type.
    /// </param>
    public UIScreenData GetScreen(EScreen aType)
    {
        for (int i = 0; i < m_UIScreens.Count; i++)
        {
            if (m_UIScreens[i] != null)
            {
                if (m_UIScreens[i].m_Type == aType)
                {
                    return m_UIScreens[i];
                }
            }
            else
            {
                return null;
            }
        }

        return null;
    }
}
