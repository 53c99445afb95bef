/*
 * Shows a localized tooltip with an optional button that runs a stored callback.
 */
using System;
using TMPro;
using UnityEngine;

public class UIToolTip : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_Text;

    [SerializeField]
    private GameObject m_Button;

    private Action mCallback;

    public void ShowTip(string aText, bool ShowButton = true, Action aCallback = null)
    {
        SetText(aText);
        if (ShowButton)
        {
            // With no button, the stored callback is left as it was instead of being cleared.
            mCallback = aCallback;
        }
        if(m_Button != null)
        {
            m_Button.SetActive(ShowButton);
        }
    }

    private void SetText(string aText)
    {
        if (m_Text != null)
        {
            // The text is treated as a localization key passed to the AutoLocalizationTMP on the
            // same object.
            m_Text.GetComponent<AutoLocalizationTMP>().SetNewKey(aText);
        }
    }

    public void OnButtonClicked()
    {
        // Clicking does nothing until some ShowTip call with a button has stored a callback.
        if (mCallback != null)
        {
            mCallback();
        }
    }
}
