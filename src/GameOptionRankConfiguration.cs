/*
 * Data only: rank bands and a rank list edited in the inspector, plus hidden MinValue and MaxValue
 * fields that start at the extremes of double.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameOptionRankConfiguration
{
    [Serializable]
    public struct MinMaxRank
    {
        public double Min;
        public double Max;
        public bool MinValue;
        public bool MaxValue;
    }

    public List<MinMaxRank> MinMaxRanks;
    public List<int> Ranks;

    [HideInInspector]
    public double MinValue = Double.MinValue;
    [HideInInspector]
    public double MaxValue = Double.MaxValue;
}
