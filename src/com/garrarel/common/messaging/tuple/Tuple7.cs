/*
 * Adds a seventh object slot, Item7, to Tuple6. The full constructor lets the base store the first
 * six items, then sets Item7.
 */
using System;

namespace com.garrarel.common.messaging.tuple {
    [Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
    public class Tuple7 : Tuple6 {
        public object Item7;

        /// <summary>
        /// Leaves Item7 null. Whoever uses this constructor sets the public fields afterwards.
        /// </summary>
        [Obsolete("The parameterless constructor should only be used for AMF deserialization")]
        public Tuple7() { }

        public Tuple7(object item1, object item2, object item3, object item4, object item5, object item6, object item7) : base(item1, item2, item3, item4, item5, item6) {
            Item7 = item7;
        }

        public override string ToString() {
            // A null item interpolates as an empty string, so an unset seventh slot prints as
            // Item7=''.
            return $"[Tuple7 Item1='{Item1}', Item2='{Item2}', Item3='{Item3}', Item4='{Item4}', Item5='{Item5}', Item6='{Item6}', Item7='{Item7}']";
        }
    }
}
