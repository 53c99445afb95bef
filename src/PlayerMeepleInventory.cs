/*
 * Shows a player's remaining meeples per type as rows in m_List. Start turns on the follower row
 * plus the rows for meeple types enabled by the game's version flags. SetInventory fills in every
 * row whose type is in the dictionary, and UpdateInventory rewrites one row's count. SetColor
 * tints the flag and all row images. Lookups scan the list and return the first row of the type,
 * or null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

[System.Serializable]
public class MeepleInventoryStructure
{
    /// <summary>
    /// Hidden in the Inspector and not read by this class.
    /// </summary>
    [HideInInspector]
    public string m_Name;

    public EMeepleType m_Type;
    public GameObject m_MeepleObj;
    public TextMeshProUGUI m_Text;
    public Image m_Image;
}


public class PlayerMeepleInventory : MonoBehaviour
{
    public List<MeepleInventoryStructure> m_List;
    public Image FlagImage;

    // ***************************************************************************

    private void Start ()
    {
        SetMeepleInventory();
    }

    // ***************************************************************************

    private void SetMeepleInventory()
    {
        // Without game info, the rows keep the active state from the prefab.
        if (GameManager.Instance.GameInfo == null)
           return;
        // A row must exist for Follower and for each enabled type, since a null lookup here
        // throws.
        FindInventory(EMeepleType.Follower).m_MeepleObj.SetActive(true);
        MaskFlag gameVersion = GameManager.Instance.GameInfo.GameVersions;

        if (gameVersion.HasFlag(MaskFlag.Abbot))
            FindInventory(EMeepleType.Abbot).m_MeepleObj.SetActive(true);
        if (gameVersion.HasFlag(MaskFlag.BigFollower))
            FindInventory(EMeepleType.BigFollower).m_MeepleObj.SetActive(true);
        // One flag turns on two rows, Builder and Pig.
        if (gameVersion.HasFlag(MaskFlag.BuilderPig))
        {
            FindInventory(EMeepleType.Builder).m_MeepleObj.SetActive(true);
            FindInventory(EMeepleType.Pig).m_MeepleObj.SetActive(true);
        }
    }

    // ***************************************************************************

    public void SetColor(Color aColor)
    {
        FlagImage.color = aColor;
        for (int i = 0; i < m_List.Count; i++)
        {
            m_List[i].m_Image.color = aColor;
        }
    }

    // ***************************************************************************

    public void SetInventory(Dictionary<EMeepleType, int> m_MeepleLeft)
    {
        
        for (int i = 0; i < m_List.Count; i++)
        {
            // Rows whose type is missing from the dictionary keep their old text; dictionary types
            // with no row are ignored.
            if (m_MeepleLeft.ContainsKey(m_List[i].m_Type))
            {
                m_List[i].m_Text.text = m_MeepleLeft[m_List[i].m_Type].ToString();
            }
        }
    }

    // ***************************************************************************

    public void UpdateInventory(EMeepleType aMeepleType, int aNumbMeeples)
    {
        MeepleInventoryStructure meepleStructure = FindInventory(aMeepleType);
        // A type with no row, such as None, is ignored.
        if (meepleStructure != null)
            meepleStructure.m_Text.text = aNumbMeeples.ToString();
    }

    // ***************************************************************************

    private MeepleInventoryStructure FindInventory(EMeepleType aMeepleType)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_Type == aMeepleType)
            {
                return m_List[i];
            }
        }
        return null;
    }

    // ***************************************************************************
}
