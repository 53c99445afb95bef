/*
 * Holds one achievement's Inspector-set configuration plus its runtime state, which the
 * achievement UI reads to draw its icon, lock state, progress and award date.
 */
using UnityEngine;
using RentaBex.Common.Plugin.Network;
using Boardgame.Achievement;

[System.Serializable]
public class AchievementData
{
    [HideInInspector]
    public string m_Name;
    public AchievementCategoryType m_CategoryType;
    public AchievementList m_Type;
    public EGameVersion m_ExpansionOwner;
    public string m_NameId;
    public string m_DescId;
    public Sprite m_Icon;
    public int m_Goal;

    public AwardStructure Award
    {
        get { return m_Award; }
        set { m_Award = value; }
    }

    public bool IsDone
    {
        get { return m_Done; }
        set { m_Done = value; }
    }

    private AwardStructure m_Award;
    /// <summary>
    /// Starts false, so every achievement shows as locked until IsDone is set.
    /// </summary>
    private bool m_Done = false;

    public bool m_ShowNotification = true;
}
