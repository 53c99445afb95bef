/*
 * Untyped tuples of two to six object items. Each size extends the previous one by adding one
 * public field and filling the earlier fields through the base constructor, so a larger tuple can
 * be passed where a smaller one is expected, with only the first items visible. Parameterless
 * constructors leave every field null for deserializers to fill and are marked Obsolete, so other
 * callers get a compiler warning.
 */
using System;

namespace com.garrarel.common.messaging.tuple
{
	/// <summary>
	/// Abstract with no members; it only serves as a common type for all tuple sizes.
	/// </summary>
	public abstract class Tuple
	{
		#region Constructor
		protected Tuple()
		{
		}
		#endregion
	}

	public class Tuple2 : Tuple
	{
		#region Public members
		/// <summary>
		/// Fields are typed object, so value-type items are boxed and must be cast back by the
		/// reader.
		/// </summary>
		public object Item1;
		public object Item2;
		#endregion

		#region Constructor
		[Obsolete("The parameterless constructor should only be used for AMF deserialization")]
		public Tuple2()
		{
		}

		public Tuple2(object item1, object item2)
		{
			Item1 = item1;
			Item2 = item2;
		}
		#endregion

		#region Public API
		public override string ToString ()
		{
			// A null item prints as empty, e.g. new Tuple2(1, null) gives "[Tuple2 Item1='1',
			// Item2='']".
			return string.Format ("[Tuple2 Item1='{0}', Item2='{1}']", this.Item1, this.Item2);
		}
		#endregion
	}

	public class Tuple3 : Tuple2
	{
		#region Public members
		public object Item3;
		#endregion

		#region Constructor
		[Obsolete("The parameterless constructor should only be used for AMF deserialization")]
		public Tuple3()
		{}

		/// <summary>
		/// The base constructor sets Item1 and Item2; only Item3 is set here.
		/// </summary>
		public Tuple3(object item1, object item2, object item3)
		: base(item1, item2)
		{
			Item3 = item3;
		}
		#endregion

		#region Public API
		/// <summary>
		/// Overridden so that the added item also appears; otherwise the Tuple2 text would be used.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[Tuple3 Item1='{0}', Item2='{1}', Item3='{2}']", this.Item1, this.Item2, this.Item3);
		}
		#endregion
	}

	public class Tuple4 : Tuple3
	{
		#region Public members
		public object Item4;
		#endregion

		#region Constructor
		[Obsolete("The parameterless constructor should only be used for AMF deserialization")]
		public Tuple4()
		{
		}

		/// <summary>
		/// Each level delegates to the one below it, so Item1 through Item3 are set by the Tuple3
		/// and Tuple2 constructors.
		/// </summary>
		public Tuple4(object item1, object item2, object item3, object item4)
		: base(item1, item2, item3)
		{
			Item4 = item4;
		}
		#endregion
		#region Public API
		public override string ToString ()
		{
			return string.Format ("[Tuple4 Item1='{0}', Item2='{1}', Item3='{2}', Item4='{3}']", this.Item1, this.Item2, this.Item3, this.Item4);
		}
		#endregion
	}

	/// <summary>
	/// Tuple5
	/// </summary>
	[Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
	public class Tuple5 : Tuple4
	{
		#region Public For AMF (de)serialization
		public object Item5;
		#endregion
		#region Constructor
		[Obsolete("The parameterless constructor should only be used for AMF deserialization")]
		public Tuple5()
		{
		}

		/// <summary>
		/// Because the Tuple5 class itself is Obsolete, any reference to Tuple5 or to Tuple6, which
		/// derives from it, raises a warning, not only calls to the parameterless constructor.
		/// </summary>
		public Tuple5(object item1, object item2, object item3, object item4, object item5)
		: base(item1, item2, item3, item4)
		{
			Item5 = item5;
		}
		#endregion
		#region Public API
		public override string ToString ()
		{
			return string.Format ("[Tuple5 Item1='{0}', Item2='{1}', Item3='{2}', Item4='{3}', Item5='{4}']", this.Item1, this.Item2, this.Item3, this.Item4, this.Item5);
		}
		#endregion
	}

	/// <summary>
	/// Tuple6
	/// </summary>
	[Obsolete("Tuples with more than 4 items should not be used, think about creating an object instead.")]
	public class Tuple6 : Tuple5
	{
		#region Public For AMF (de)serialization
		public object Item6;
		#endregion
		#region Constructor
		[Obsolete("The parameterless constructor should only be used for AMF deserialization")]
		public Tuple6()
		{
		}

		public Tuple6(object item1, object item2, object item3, object item4, object item5, object item6)
		: base(item1, item2, item3, item4, item5)
		{
			Item6 = item6;
		}
		#endregion
		#region Public API
		/// <summary>
		/// Lists all six items in order, reading the five inherited fields directly.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[Tuple6 Item1='{0}', Item2='{1}', Item3='{2}', Item4='{3}', Item5='{4}', Item6='{5}']", this.Item1, this.Item2, this.Item3, this.Item4, this.Item5, this.Item6);
		}
		#endregion
	}
}
