using System;

namespace Allalor.Igloo.SaveGame.Serialization
{
	/// <summary>
	/// One read entry of a collection's type table: an item type and the version its items were written with.
	/// </summary>
	public struct TypeVersionItem
	{
		public Type Type;
		public int Version;
	}
}
