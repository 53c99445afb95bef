/*
 * Shows one meeple icon in the UI: SetFull shows both the filled and hollow images, SetEmpty
 * leaves only the hollow one, and SetColor tints both images.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeeplePlacement : MonoBehaviour
{
    public Image m_Meeple;
    public Image m_MeepleHollow;

    public void SetFull()
    {
        m_Meeple.gameObject.SetActive(true);
        m_MeepleHollow.gameObject.SetActive(true);
    }

    public void SetEmpty()
    {
        m_Meeple.gameObject.SetActive(false);
        m_MeepleHollow.gameObject.SetActive(true);
    }

    public void SetColor(Color aColor)
    {
        m_Meeple.color = aColor;
        m_MeepleHollow.color = aColor;
    }
}
