// Stand-in for Steamworks.NET: SteamApps, SteamFriends, SteamClient, SteamUtils. No DLC is installed or subscribed; the overlay does not exist.
using System.Text;

namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0,
        k_EOverlayToStoreFlag_AddToCart = 1,
        k_EOverlayToStoreFlag_AddToCartAndShow = 2,
    }

    public static class SteamApps
    {
        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return false;
        }

        public static bool BIsSubscribedApp(AppId_t appID)
        {
            return false;
        }
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
        }

        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
        }
    }

    public static class SteamClient
    {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
        }
    }

    public static class SteamUtils
    {
        /// <summary>
        /// Unlike Steamworks.NET, which returns the running game's app id, this stub always gives
        /// AppId_t.Invalid.
        /// </summary>
        public static AppId_t GetAppID()
        {
            return AppId_t.Invalid;
        }
    }
}
