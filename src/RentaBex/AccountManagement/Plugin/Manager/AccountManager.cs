/*
 * Keeps one shared AccountManager component that builds its REST client from the NetworkParameters
 * set on it.
 */
using UnityEngine;
using UnityEngine.Networking;
using RentaBex.Common.Plugin.Domain;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.Common.Plugin.Network;
using RentaBex.Common.Plugin.Utils;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.CrossPromo.Plugin.Domain;

namespace RentaBex.AccountManagement.Plugin.Manager
{
    public class AccountManager : MonoBehaviour
    {
        // Singleton
        public static AccountManager Instance;

        // Network
        public RestAPI RestAPI;
        public NetworkParameters NetworkParameters;

        // MonoBehaviour Functions
        void OnEnable()
        {
            // Only the first component enabled becomes Instance and builds RestAPI. Later ones
            // leave both Instance and their own RestAPI untouched.
            if (Instance == null)
            {
                Instance = this;
                RestAPI = new RestAPI(NetworkParameters);
            }
        }

        void OnApplicationQuit()
        {
        }
    }
}
