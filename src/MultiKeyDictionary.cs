/*
 * A two-level lookup keyed first by T1 and then by T2.
 */
using System.Collections.Generic;

// A Multikey Dictionnary of the format Dictionnary<key1, Dictionnary<key2, value>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing outer key inserts and returns an empty inner dictionary, so reads can grow
    /// the table.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            base.TryGetValue(key, out var t);
            return t;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        // Checks both levels without creating anything.
        base.TryGetValue(key1, out var t);

        if (t == null)
            return false;

        return t.ContainsKey(key2);
    }
}
