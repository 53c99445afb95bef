/*
 * Orders MeepleBounce components by world x position, largest first, for sorting the bounce list.
 */
using System.Collections.Generic;

public class MeepleBounceComparer : IComparer<MeepleBounce>
{
    #region IComparer

    // Compares by x position, descending.
    public int Compare(MeepleBounce x, MeepleBounce y)
    {
        if (x.transform.position.x < y.transform.position.x)
            return 1;
        else if (x.transform.position.x > y.transform.position.x)
            return -1;
        // Equal x values return 0, and List.Sort is not stable, so ties can come out in any order.
        return 0;
    }

    #endregion IComparer
}
