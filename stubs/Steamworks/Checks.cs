// Stand-in for Steamworks.NET: Packsize and DllCheck. The stand-in has no native binaries whose layout or version could differ.
namespace Steamworks
{
    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }

    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }
}
