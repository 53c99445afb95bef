using UnityEngine;

/// <summary>
/// Karma display helpers: the star level a karma value reaches against GameManager's
/// m_KarmaLevel thresholds, and the colour of a level (red for the lowest, green for the top).
/// </summary>
public static class KarmaUtil
{
    /// <summary>
    /// Index of the highest threshold the karma reaches (0 when it reaches none).
    /// </summary>
    public static int Get5StarRatingByKarmaLevel(double aKarma)
    {
        var thresholds = MonoSingleton<GameManager>.Instance.m_KarmaLevel;
        int level = 0;
        for (int i = 0; i < thresholds.Count; i++)
        {
            if (aKarma >= thresholds[i])
            {
                level = i;
            }
        }
        return level;
    }

    public static Color GetColorByKarmaLevel(int aLevel)
    {
        int count = MonoSingleton<GameManager>.Instance.m_KarmaLevel.Count;
        return Color.Lerp(Color.red, Color.green, count > 1 ? Mathf.Clamp01(aLevel / (float)(count - 1)) : 1f);
    }
}
