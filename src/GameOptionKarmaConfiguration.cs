/*
 * Maps karma values to numbered bands, where band n is MinMaxKarmas[n - 1]. Lookups by karma scan
 * in list order and take the first band whose inclusive range holds the value, so overlapping
 * bands resolve to the earlier one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameOptionKarmaConfiguration
{
    public List<MinMaxKarma> MinMaxKarmas;

    [Serializable]
    public struct MinMaxKarma
    {
        public int Min;
        public int Max;
    }

    public int GetMinKarma(int aNbDot)
    {
        // A count of zero or below reads the first band, so the list needs at least one entry. A
        // count of 3 reads MinMaxKarmas[2].
        if (aNbDot <= 0)
            return MinMaxKarmas[0].Min;

        return MinMaxKarmas[aNbDot - 1].Min;
    }

    public int GetMaxKarma(int aNbDot)
    {
        if(aNbDot <= 0)
            return MinMaxKarmas[0].Max;

        return MinMaxKarmas[aNbDot - 1].Max;
    }

    public int GetMinKarmaByPlayer(int aPlayerKarma)
    {
        for(int i = 0; i < MinMaxKarmas.Count; i++ )
        {
            if(aPlayerKarma >= MinMaxKarmas[i].Min && aPlayerKarma <= MinMaxKarmas[i].Max)
            {
                return MinMaxKarmas[i].Min;
            }
        }

        // When no band holds the karma, 0 is returned as the lower limit.
        return 0;
    }

    public int GetMaxKarmaByPlayer(int aPlayerKarma)
    {
        for (int i = 0; i < MinMaxKarmas.Count; i++)
        {
            if (aPlayerKarma >= MinMaxKarmas[i].Min && aPlayerKarma <= MinMaxKarmas[i].Max)
            {
                return MinMaxKarmas[i].Max;
            }
        }

        return 100;
    }

    public int GetDotKarma(int aKarma)
    {
        for (int i = 0; i < MinMaxKarmas.Count; i++)
        {
            if (aKarma >= MinMaxKarmas[i].Min && aKarma <= MinMaxKarmas[i].Max)
            {
                return i + 1;
            }
        }
        // With bands 0-20 and 21-50, karma 30 gives 2. Karma 80 matches no band and also gives 2,
        // the last band.
        return MinMaxKarmas.Count;
    }

}
