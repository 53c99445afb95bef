/*
 * Timing and size values for the bouncing pieces: a default delay of 3 before each loop, 0.1
 * between pieces, and a bounce of 0.25 in height and 0.5 in scale. AnimWithAnimator chooses
 * between animator clips and code tweens.
 */
using System;
using UnityEngine;

[Serializable]
public class MeepleAnimationConfiguration
{
    [Header("Timers")]
    [Tooltip("Timer before start the new loop of bounce meeples")]
    public float DelayStartBounce = 3.0f;
    [Tooltip("Timer before start the bounce of next meeples")]
    public float IntervalBounce = 0.1f;
    [Tooltip("flag for use animtation make by art3D or use prog tween")]
    public bool AnimWithAnimator = true;
    
    [Tooltip("value for bounce meeple on the Y axis")]
    [Header("Bounce")]
    public float BounceMoveY = 0.25f;
    [Tooltip("value for scale meeple when bounc in bird view")]
    public float BounceScale = 0.5f;

}
