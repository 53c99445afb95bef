/*
 * Height and width limits for the maximum resolution, plus one height limit for each tier: Low,
 * Medium and High.
 */
using System;
using UnityEngine;

[Serializable]
public class ResolutionConfiguration
{
    [Header("MaxResolution")]
    public int MaxHeightResolution;
    public int MaxWidthResolution;
    [Header("Low")]
    public int MaxLowHeight;
    [Header("Medium")]
    public int MaxMediumHeight;
    [Header("High")]
    public int MaxHighHeight;
}
