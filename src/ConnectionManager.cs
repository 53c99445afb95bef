/*
 * Watches whether the game server can be reached. Every CHECK_DELAY seconds, unless stopped, it
 * opens and closes a TCP connection to the host and port of the online parameters in use; a failed
 * check (and the first good one after it) is dispatched as OnInternetError. Ping runs one check now
 * and hands its result to a callback. Checks run off the main thread; results come back through
 * the main-thread event queue. The InternetStatusBehaviours of open screens register here, and only
 * the last one registered reacts to a lost connection.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.Common.Plugin.Manager.Event;
using UnityEngine;

public class ConnectionManager : MonoSingleton<ConnectionManager>
{
    private const float CHECK_DELAY = 10f;
    private const int CONNECT_TIMEOUT_MS = 5000;

    private readonly List<InternetStatusBehaviour> m_InternetStatusBehaviours = new List<InternetStatusBehaviour>();
    private bool m_Stopped = false;
    private bool m_Checking = false;
    private float m_CheckTimer = 0f;

    public bool Connected { get; private set; }

    protected override void Init()
    {
    }

    private void Update()
    {
        if (m_Stopped || m_Checking)
        {
            return;
        }
        m_CheckTimer += Time.deltaTime;
        if (m_CheckTimer >= CHECK_DELAY)
        {
            m_CheckTimer = 0f;
            m_Checking = true;
            bool wasConnected = Connected;
            Check(() =>
            {
                m_Checking = false;
                if (!m_Stopped && !(Connected && wasConnected))
                {
                    MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnInternetError, Result);
                }
            });
        }
    }

    public void Ping(Action<EInternetError> aCallback)
    {
        Check(() =>
        {
            if (aCallback != null)
            {
                aCallback(Result);
            }
        });
    }

    public void Stop()
    {
        m_Stopped = true;
    }

    public void Resume()
    {
        m_Stopped = false;
        m_CheckTimer = 0f;
    }

    public void AddInternetStatusBehaviour(InternetStatusBehaviour aBehaviour)
    {
        m_InternetStatusBehaviours.Add(aBehaviour);
    }

    public void RemoveInternetStatusBehaviour(InternetStatusBehaviour aBehaviour)
    {
        m_InternetStatusBehaviours.Remove(aBehaviour);
    }

    public bool IsLastInternetStatusBehaviour(InternetStatusBehaviour aBehaviour)
    {
        return m_InternetStatusBehaviours.Count > 0 && m_InternetStatusBehaviours[m_InternetStatusBehaviours.Count - 1] == aBehaviour;
    }

    private EInternetError Result
    {
        get { return Connected ? EInternetError.OK : EInternetError.NoInternet; }
    }

    /// <summary>
    /// Tries the server off the main thread, then sets Connected and runs aOnChecked on it.
    /// </summary>
    private void Check(Action aOnChecked)
    {
        NordadexManager nordadex = MonoSingleton<NordadexManager>.Instance;
        EventManager events = EventManager.Instance;
        NetworkParameters parameters = nordadex != null && nordadex.VelsavikManager != null ? nordadex.VelsavikManager.NetworkParameters : null;
        Task.Run(() => parameters != null && CanConnect(parameters.HostName, parameters.HostPort)).ContinueWith(task =>
        {
            events.QueueEvent(() =>
            {
                Connected = task.Result;
                aOnChecked();
            });
        });
    }

    private static bool CanConnect(string aHost, int aPort)
    {
        try
        {
            using (TcpClient client = new TcpClient())
            {
                return client.ConnectAsync(aHost, aPort).Wait(CONNECT_TIMEOUT_MS) && client.Connected;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }
}
