/*
 * Unity component for a meeple slot's visuals: it tints its materials, picks a material by meeple
 * type, and hides or shows its renderers, asking an OrientTowardsCam on itself or a child to
 * update when shown.
 */
using UnityEngine;

public class MeepleSlotObj : MonoBehaviour
{
    public MeshRenderer[] m_Mesh;
    public Material[] m_Material;
    public MaskFlag mMeepleMask;
    public bool mIsAMeepleTakeBack;

    public void SetColor(Color aColor)
    {
        for (int i = 0; i < m_Material.Length; i++)
        {
            if (m_Material[i] != null)
            {
                m_Material[i].SetColor("_TintColor", aColor);
            }
        }

        // Renderer.material gives each renderer its own material instance, so these copies are
        // tinted as well as the array entries.
        for (int i = 0; i < m_Mesh.Length; i++)
        {
            m_Mesh[i].material.SetColor("_TintColor", aColor);
        }
    }

    private void SetMaterial(int aIndex)
    {
        // Only the first renderer changes; SetMeepleType casts the enum to this index, so
        // m_Material must be ordered by EMeepleType.
        m_Mesh[0].material = m_Material[aIndex];
    }

    public MaskFlag MeepleMask
    {
        get { return mMeepleMask; }
        set { mMeepleMask = value; }
    }

    public void SetMeepleType(EMeepleType aMeepleType)
    {
        SetMaterial((int)aMeepleType);
    }

    public void HideMesh()
    {
        for (int i = 0; i < m_Mesh.Length; i++)
        {
            m_Mesh[i].enabled = false;
        }
    }

    public void ShowMesh()
    {
        for (int i = 0; i < m_Mesh.Length; i++)
        {
            m_Mesh[i].enabled = true;
        }

        OrientTowardsCam lOrienting = GetComponentInChildren<OrientTowardsCam>();

        if(lOrienting != null)
        {
            lOrienting.ForceUpdateNextFrame(true);
        }
        
    }
}
