// Stand-in for Steamworks.NET: AppId_t.
namespace Steamworks
{
    /// <summary>
    /// Steamworks.NET gives AppId_t == and != operators, comparison and explicit uint conversions,
    /// but this stub defines none of them.
    /// </summary>
    public struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0);

        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }
    }
}
