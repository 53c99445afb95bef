// Stand-in for the small easing library the cross-promo view uses: Easer, Ease and the Easing coroutine.
using System;
using System.Collections;
using UnityEngine;

public delegate float Easer(float t);

public static class Ease
{
    public static readonly Easer CubeInOut = t => t <= 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
}

public static class Easing
{
    // Calls onUpdate once a frame with the eased value from 'from' to 'to' over 'duration' seconds, ending on 'to'.
    public static IEnumerator EaseFromTo(float from, float to, float duration, Easer ease, Action<float> onUpdate)
    {
        float passed = 0f;
        while (passed < duration)
        {
            onUpdate(from + (to - from) * ease(passed / duration));
            yield return null;
            passed += Time.deltaTime;
        }
        onUpdate(to);
    }
}
