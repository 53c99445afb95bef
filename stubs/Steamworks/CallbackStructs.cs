// Stand-in for Steamworks.NET: the callback structs that the game registers for.
namespace Steamworks
{
    public struct GameOverlayActivated_t
    {
        public const int k_iCallback = 331;
        public byte m_bActive;
    }

    public struct DlcInstalled_t
    {
        public AppId_t m_nAppID;
    }
}
