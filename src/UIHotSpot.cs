/*
 * Tooltip subclass that adds only serialized scene references, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHotSpot : UIToolTip
{
    [SerializeField]
    private GameObject m_Blocker;

    [SerializeField]
    private Camera m_UICamera;

    [SerializeField]
    private GameObject m_Parent;

    [SerializeField]
    private Canvas m_Canvas;
}
