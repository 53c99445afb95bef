/*
 * Settings asset for the online services: the game server's address, TLS and key pins, ping and
 * reconnection delays in seconds, the game type sent at login, and the REST service's host, key
 * pins and client credentials, the web address of plain files (the online version file, avatars, the
 * reachability probe) and of the log upload. Point the hosts at this machine (127.0.0.1) for a local server.
 */
using UnityEngine;

namespace RentaBex.Common.Plugin.Domain.Data
{
    [CreateAssetMenu(fileName = "NetworkParameters", menuName = "NetworkParameters")]
    public class NetworkParameters : ScriptableObject
    {
        [Header("Game server")]
        public string HostName = "127.0.0.1";
        public int HostPort;
        public bool UseSSL;
        public string[] PinPublicKeys = new string[0];
        public int PingDelay = 30;
        public int AutoReconnectDelay = 5;
        public string GameType;

        [Header("REST API")]
        public string RestAPIHostName = "127.0.0.1";
        public string[] RestAPIPinPublicKeys = new string[0];
        public string ClientId;
        public string ClientSecret;

        [Header("Web files")]
        public string WebFilesUrl = "http://127.0.0.1:5080/";
        public string LogServerUrl = "http://127.0.0.1:5080/logging";
    }
}
