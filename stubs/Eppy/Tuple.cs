// Stand-in for the Eppy tuple library: the two-item Tuple (the game's own folder holds the four-item one).
namespace Eppy
{
    public sealed class Tuple<T1, T2>
    {
        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + (Item1 == null ? 0 : Item1.GetHashCode());
            hash = hash * 23 + (Item2 == null ? 0 : Item2.GetHashCode());
            return hash;
        }

        public override bool Equals(object o)
        {
            return o is Tuple<T1, T2> && this == (Tuple<T1, T2>)o;
        }

        public static bool operator ==(Tuple<T1, T2> a, Tuple<T1, T2> b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return Equals(a.Item1, b.Item1) && Equals(a.Item2, b.Item2);
        }

        public static bool operator !=(Tuple<T1, T2> a, Tuple<T1, T2> b)
        {
            return !(a == b);
        }
    }
}
