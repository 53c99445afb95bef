using System;
using System.Collections.Generic;

/// <summary>
/// List helpers of the game: shuffles, swap, and a list of the non-null results of a selector.
/// </summary>
public static class ListShuffleExtension
{
    /// <summary>
    /// Shuffles the list in place with the engine's random generator.
    /// </summary>
    public static void Shuffle<T>(this IList<T> aList)
    {
        for (int i = aList.Count - 1; i > 0; i--)
        {
            aList.SwapItem(i, UnityEngine.Random.Range(0, i + 1));
        }
    }

    /// <summary>
    /// Shuffles the list in place from the given seed; a negative seed takes a random one.
    /// </summary>
    public static void ShuffleWithSeed<T>(this IList<T> aList, int aSeed)
    {
        Random random = aSeed < 0 ? new Random() : new Random(aSeed);
        for (int i = aList.Count - 1; i > 0; i--)
        {
            aList.SwapItem(i, random.Next(i + 1));
        }
    }

    public static void SwapItem<T>(this IList<T> aList, int aIndexA, int aIndexB)
    {
        T temp = aList[aIndexA];
        aList[aIndexA] = aList[aIndexB];
        aList[aIndexB] = temp;
    }

    /// <summary>
    /// Runs the selector on every item and keeps the results that are not null.
    /// </summary>
    public static List<TResult> CreateListNonNull<T, TResult>(this IEnumerable<T> aSource, Func<T, TResult?> aSelector) where TResult : struct
    {
        List<TResult> result = new List<TResult>();
        foreach (T item in aSource)
        {
            TResult? value = aSelector(item);
            if (value.HasValue)
            {
                result.Add(value.Value);
            }
        }
        return result;
    }
}
