using System.Reflection;
using System.Security;

namespace allalor.common.typeregistry
{
	public static class AssemblyExtensions
	{
		/// <summary>
		/// The assembly's name, built from its full name where the runtime refuses GetName.
		/// </summary>
		public static AssemblyName GetNameSafe(this Assembly assembly)
		{
			try
			{
				return assembly.GetName();
			}
			catch (SecurityException)
			{
				return new AssemblyName(assembly.FullName);
			}
		}
	}
}
