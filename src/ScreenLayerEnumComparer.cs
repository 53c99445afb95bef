/*
 * Equality comparer for EScreenLayer keys that compares and hashes by the enum's integer value,
 * with one shared instance.
 */
using System.Collections.Generic;

public class ScreenLayerEnumComparer : IEqualityComparer<EScreenLayer>
{
    public bool Equals(EScreenLayer aX, EScreenLayer aY)
    {
        return aX == aY;
    }

    public int GetHashCode(EScreenLayer aObj)
    {
        return (int)aObj;
    }

    public static readonly ScreenLayerEnumComparer Shared = new ScreenLayerEnumComparer();
}
