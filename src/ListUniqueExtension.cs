using System.Collections.Generic;

/// <summary>
/// List helpers that add an item only when the list lacks it, and remove a set of items.
/// </summary>
public static class ListUniqueExtension
{
    public static void AddUnique<T>(this List<T> aList, T aItem)
    {
        if (!aList.Contains(aItem))
        {
            aList.Add(aItem);
        }
    }

    public static void AddRangeUnique<T>(this List<T> aList, IEnumerable<T> aItems)
    {
        foreach (T item in aItems)
        {
            aList.AddUnique(item);
        }
    }

    public static void RemoveRange<T>(this List<T> aList, IEnumerable<T> aItems)
    {
        foreach (T item in aItems)
        {
            aList.Remove(item);
        }
    }
}
