/*
 * Immutable four-item tuple with value equality. GetHashCode and the == operator compare item by
 * item, Equals accepts only the same closed generic type and defers to ==, and Unpack hands the
 * items to a delegate in order.
 */
using System;

namespace Eppy
{
    public sealed class Tuple<T1, T2, T3, T4>
    {
        private readonly T1 item1;
        private readonly T2 item2;
        private readonly T3 item3;
        private readonly T4 item4;

        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
            this.item4 = item4;
        }

        public T1 Item1 { get { return item1; } }
        public T2 Item2 { get { return item2; } }
        public T3 Item3 { get { return item3; } }
        public T4 Item4 { get { return item4; } }

        public override int GetHashCode()
        {
            // With every item null or hashing to 0, the result is 17 * 23^4 = 4757297; larger
            // values wrap in unchecked arithmetic.
            int hash = 17;
            hash = hash * 23 + (item1 == null ? 0 : item1.GetHashCode());
            hash = hash * 23 + (item2 == null ? 0 : item2.GetHashCode());
            hash = hash * 23 + (item3 == null ? 0 : item3.GetHashCode());
            hash = hash * 23 + (item4 == null ? 0 : item4.GetHashCode());

            return hash;
        }

        public override bool Equals(object o)
        {
            // Only another Tuple with the same four type arguments can be equal.
            if (o == null || o.GetType() != typeof(Tuple<T1, T2, T3, T4>))
            {
                return false;
            }

            Tuple<T1, T2, T3, T4> other = (Tuple<T1, T2, T3, T4>)o;
            return this == other;
        }

		public static bool operator ==(Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b)
		{
			// Two null references are equal; a null and a non-null are not.
			if (object.ReferenceEquals(a, null))
			{
				return object.ReferenceEquals(b, null);
			}

			if (object.ReferenceEquals(b, null))
			{
				return false;
			}

			// Ensure items are not null or else a.Equals() will throw a null reference exception
			if (a.item1 == null && b.item1 != null) return false;
			if (a.item2 == null && b.item2 != null) return false;
			if (a.item3 == null && b.item3 != null) return false;
			if (a.item4 == null && b.item4 != null) return false;

			return object.Equals(a.item1, b.item1) && object.Equals(a.item2, b.item2) && object.Equals(a.item3, b.item3) && object.Equals(a.item4, b.item4);
		}

		public static bool operator !=(Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b)
		{
			return !(a == b);
		}

        /**
         * Unpack the content of a tuple in the delegate given as parameter
         **/
        public void Unpack(Action<T1, T2, T3, T4> unpackerDelegate)
        {
            // Items are passed in declaration order, Item1 first.
            unpackerDelegate(Item1, Item2, Item3, Item4);
        }
    }
}
