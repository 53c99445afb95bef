/*
 * Shows or hides groups of GameObjects on a 2D tile. Each public toggle sets every object in its
 * lists active or inactive, and a null list is skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tile2D : MonoBehaviour
{
    public List<GameObject> m_Wall;
    public List<GameObject> m_House;
    public List<GameObject> m_FXs;
    public List<GameObject> m_Construction;
    public List<GameObject> m_Road;
    public List<GameObject> m_Plains;

    void Start()
    {
    }

    public void ToggleCity(bool aActive)
    {
        // Construction objects take the opposite state, so they are visible exactly when walls and
        // houses are hidden.
        Toggle(m_Construction, !aActive);
        Toggle(m_Wall, aActive);
        Toggle(m_House, aActive);
    }

    public void ToggleRoad(bool aActive)
    {
        Toggle(m_Road, aActive);
    }

    public void TogglePlains(bool aActive)
    {
        Toggle(m_Plains, aActive);
    }

    void Toggle(List<GameObject> aList, bool aActive)
    {
        if (aList == null) return;
        for(int i =0; i <aList.Count; i++)
        {
            aList[i].SetActive(aActive);
        }
    }
}
