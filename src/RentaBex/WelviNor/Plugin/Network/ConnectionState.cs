// Ordered: the code compares states with < and >=.
namespace RentaBex.WelviNor.Plugin.Network
{
    public enum ConnectionState
    {
        NotInitialized,
        NotConnected,
        WaitingConnection,
        InitializingConnection = WaitingConnection,
        Connecting = WaitingConnection,
        Connected,
        WaitingAuthentication,
        Authenticated
    }
}
