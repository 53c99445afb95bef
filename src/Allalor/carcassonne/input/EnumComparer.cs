using System.Collections.Generic;

namespace allalor.carcassonne.input
{
    /// <summary>
    /// Equality comparers for enum keys that compare the int values without boxing.
    /// </summary>
    public static class EnumComparer
    {
        public static readonly IEqualityComparer<EInputSelectionOrder> InputOrderEnumComparer = new InputOrderComparer();

        private class InputOrderComparer : IEqualityComparer<EInputSelectionOrder>
        {
            public bool Equals(EInputSelectionOrder aX, EInputSelectionOrder aY)
            {
                return (int)aX == (int)aY;
            }

            public int GetHashCode(EInputSelectionOrder aValue)
            {
                return (int)aValue;
            }
        }
    }
}
