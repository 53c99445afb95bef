/*
 * Unity component holding the plugin's ServerConnection and Persistence and tying the connection
 * to the application lifecycle. The first enabled instance becomes Instance and creates both;
 * quitting disconnects and disposes the connection, while pausing or resuming drops or restores
 * it.
 */
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.Common.Plugin.Manager.Random;
using RentaBex.WelviNor.Plugin.Network;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Manager
{
    public class WelviNorManager : MonoBehaviour
    {
        public static WelviNorManager Instance = null;

        #region Network properties

        public ServerConnection ServerConnection;
        public Persistence.Persistence Persistence;
        public NetworkParameters NetworkParameters;

        #endregion

        #region Utility properties

        public bool LogServerConnectionEnabled = true;
        public bool LogLogicEnabled = true;

        #endregion

        /// <summary>
        /// Later instances leave Instance untouched and create nothing, so only the first one has a
        /// connection.
        /// </summary>
        void OnEnable()
        {
            if (Instance == null)
            {
                Instance = this;

                ServerConnection = new ServerConnection(NetworkParameters);
                Persistence = new Persistence.Persistence();
                
                RandomManager.Init(new RandomManagerUnity());
            }
        }

        void OnApplicationQuit()
        {
            if (ServerConnection == null)
                return;
            ServerConnection.Disconnect();
            ServerConnection.Dispose();
            ServerConnection = null;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Relies on ConnectionState ordering: values from InitializingConnection upward count
            // as active. Pausing disconnects an active connection, resuming reconnects an inactive
            // one, and NotInitialized is never touched.
            if (ServerConnection != null && ServerConnection.ConnectionState != ConnectionState.NotInitialized)
            {
                if (pauseStatus == true && ServerConnection.ConnectionState >= ConnectionState.InitializingConnection)
                {
                    ServerConnection.Disconnect();
                }
                else if (pauseStatus == false && ServerConnection.ConnectionState < ConnectionState.InitializingConnection)
                {
                    ServerConnection.Reconnect();
                }
            }
        }
    }
}
