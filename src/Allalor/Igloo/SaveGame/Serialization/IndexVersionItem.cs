namespace Allalor.Igloo.SaveGame.Serialization
{
	/// <summary>
	/// One entry of a collection's type table while writing: the type's index in the table and its version.
	/// </summary>
	public struct IndexVersionItem
	{
		public int Index;
		public int Version;
	}
}
