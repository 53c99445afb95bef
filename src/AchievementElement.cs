/*
 * Shows one achievement as a clickable tile. SetData stores the data and callback, then draws the
 * icon and shows the lock unless the achievement is done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementElement : MonoBehaviour
{
    public GameObject m_Lock;
    public Image m_Body;

    private AchievementData m_Data;
    private Action<AchievementData> m_OnClick;

    private void Start()
    {
    }

    private void UpdateData()
    {
        m_Body.sprite = m_Data.m_Icon;

        if (m_Data.IsDone)
        {
            m_Lock.SetActive(false);
        }
        else
        {
            m_Lock.SetActive(true);
        }
    }

    public void SetData(AchievementData aData, Action<AchievementData> aOnClick)
    {
        m_Data = aData;
        m_OnClick = aOnClick;

        UpdateData();
    }

    public void OnClick()
    {
        // If no callback was given, or SetData was never called, a click does nothing.
        if (m_OnClick  != null)
        {
            m_OnClick(m_Data);
        }
    }
}
