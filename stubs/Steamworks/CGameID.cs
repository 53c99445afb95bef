// Stand-in for Steamworks.NET: CGameID.
namespace Steamworks
{
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            // Steamworks.NET masks the app ID to its low 24 bits here, but this stub copies all
            // 32, so the two agree only below 2^24.
            m_GameID = nAppID.m_AppId;
        }

        public override string ToString()
        {
            return m_GameID.ToString();
        }
    }
}
