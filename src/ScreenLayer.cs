using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen layer.
/// </summary>
public class ScreenLayer : MonoBehaviour
{
    /// <summary>
    /// The layers data.
    /// </summary>
    [HideInInspector]
    public List<ScreenLayerData> m_Layers;

    /// <summary>
    /// The layers.
    /// </summary>
    /// <returns>The layer.</returns>
    /// <param name="aLayerName">A layer name.</param>
    public ScreenLayerData GetLayer(string aLayerName)
    {
        if (!this.LayerExist(aLayerName))
        {
            return null;
        }

        return this.GetLayer(this.GetLayerIndex(aLayerName));
    }

    /// <summary>
    /// Gets the Layer by identifier.
    /// </summary>
    /// <returns>The Layer per id.</returns>
    /// <param name="aLayerIndex">A layer index.</param>
    public ScreenLayerData GetLayer(int aLayerIndex)
    {
        if (aLayerIndex >= m_Layers.Count)
        {
            return null;
        }

        return m_Layers[aLayerIndex];
    }
            
    /// <summary>
    /// Gets the get layers names.
    /// </summary>
    /// <returns>The get layers names.</returns>
    public string[] GetLayersNames()
    {
        string[] tempArray = new string[m_Layers.Count];
        for (int i = 0; i < m_Layers.Count; i++)
        {
            tempArray[i] = m_Layers[i].m_LayerName;
        }

        return tempArray;
    }

    /// <summary>
    /// Determines whether or not the layer exits.
    /// </summary>
    /// <param name="aLayerName">A layer name.</param>
    /// <returns>
    /// <c>true</c> if layer exit, <c>false</c> otherwise.
    /// </returns>
    public bool LayerExist(string aLayerName)
    {
        for (int i = 0; i < m_Layers.Count; i++)
        {
            if (m_Layers[i].m_LayerName == aLayerName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the layer index by layer name.
    /// </summary>
    /// <returns>
    /// The layer index.
    /// </returns>
    /// <param name='aLayerName'>
    /// A layer name.
    /// </param>
    public int GetLayerIndex(string aLayerName)
    {
        for (int i = 0; i < m_Layers.Count; i++)
        {
            if (m_Layers[i].m_LayerName == aLayerName)
            {
                return i;
            }
        }

        return 0;
    }
}
