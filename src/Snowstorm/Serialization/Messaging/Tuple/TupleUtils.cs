/*
 * Builds tuples of two to eight untyped items. The Create overload is chosen by argument count,
 * and each one constructs the matching Tuple class with the items in the given order. Items may be
 * null and are passed through unchecked.
 */
using System;
using com.garrarel.common.messaging.tuple;
using JetBrains.Annotations;

namespace Snowstorm.Serialization.Messaging.Tuple
{
    public static class TupleUtils
    {
        /// <summary>
        /// NotNull tells JetBrains analysis the result is never null. This holds for every overload
        /// here, since each returns a newly constructed tuple.
        /// </summary>
        [NotNull]
        public static Tuple2 Create(object item1, object item2)
        {
            return new Tuple2(item1, item2);
        }

        [NotNull]
        public static Tuple3 Create(object item1, object item2, object item3)
        {
            return new Tuple3(item1, item2, item3);
        }

        [NotNull]
        public static Tuple4 Create(object item1, object item2, object item3, object item4)
        {
            return new Tuple4(item1, item2, item3, item4);
        }

        /// <summary>
        /// Obsolete without the error flag only produces a compiler warning, so calls with five or
        /// more items still build.
        /// </summary>
        [NotNull]
        [Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
        public static Tuple5 Create(object item1, object item2, object item3, object item4, object item5)
        {
            return new Tuple5(item1, item2, item3, item4, item5);
        }

        [NotNull]
        [Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
        public static Tuple6 Create(object item1, object item2, object item3, object item4, object item5, object item6)
        {
            return new Tuple6(item1, item2, item3, item4, item5, item6);
        }

        [NotNull]
        [Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
        public static Tuple7 Create(object item1, object item2, object item3, object item4, object item5, object item6,
            object item7)
        {
            return new Tuple7(item1, item2, item3, item4, item5, item6, item7);
        }

        /// <summary>
        /// Eight items is the largest arity offered here. More values need a dedicated type.
        /// </summary>
        [NotNull]
        [Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
        public static Tuple8 Create(object item1, object item2, object item3, object item4, object item5, object item6,
            object item7, object item8)
        {
            return new Tuple8(item1, item2, item3, item4, item5, item6, item7, item8);
        }
    }
}
