using UnityEngine;

/// <summary>
/// The drag threshold in pixels that keeps the same physical distance on every screen density.
/// </summary>
public static class DragThresholdUtility
{
    private const float BASE_THRESHOLD = 5f;
    private const float BASE_DPI = 160f;

    public static int GetOptimalDragThreshold()
    {
        float dpi = Screen.dpi > 0 ? Screen.dpi : BASE_DPI;
        return Mathf.Max((int)BASE_THRESHOLD, Mathf.RoundToInt(BASE_THRESHOLD * dpi / BASE_DPI));
    }
}
