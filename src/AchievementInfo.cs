/*
 * Fills the detail panel for one achievement from its data and its saved progress, showing either
 * a capped progress counter or, once awarded, the award date.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementInfo : MonoBehaviour
{

    public Image m_Body;
    public GameObject m_Lock;
    public GameObject m_ProgressionPanel;
    public ExpansionIcon m_Expansion;
    public AutoLocalizationTMP m_NameText;
    public AutoLocalizationTMP m_DescriptionText;
    public AutoLocalizationTMP m_Progression;
    public AutoLocalizationTMP m_Date;

    public void SetInfo(AchievementData aData)
    {
        m_Body.sprite = aData.m_Icon;

        if (aData.IsDone)
        {
            m_Lock.SetActive(false);
        }
        else
        {
            m_Lock.SetActive(true);
        }
        
        m_Expansion.SetExpansion(aData.m_ExpansionOwner);
        m_NameText.SetNewKey(aData.m_NameId.ToString());
        m_DescriptionText.SetNewKey(aData.m_DescId.ToString());

        // Reactivated first so that a reused panel shows progress again for achievements that have
        // no award.
        m_ProgressionPanel.SetActive(true);
        int progression = MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements.GetAchievementGoal(aData.m_Type);
        // Caps the counter at the goal: saved progress 12 with goal 10 shows 10/10.
        if (progression > aData.m_Goal)
        {
            progression = aData.m_Goal;
        }
        m_Progression.SetNewKey(string.Format("{0}/{1}", progression, aData.m_Goal));

        // An award replaces the progress counter with the award date.
        if (aData.Award != null)
        {
            m_ProgressionPanel.SetActive(false);
            m_Date.SetNewKey(aData.Award.awarded_cet.ToShortDateString());
        }
        

    }

    void Start()
    {

    }

    void Update()
    {

    }

}
