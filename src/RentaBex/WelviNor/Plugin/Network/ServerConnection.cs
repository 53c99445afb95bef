/*
 * Keeps one TCP connection to a game server, optionally wrapped in TLS that is accepted by
 * public-key pinning, and turns it into typed outgoing requests and queued incoming events. Each
 * request method builds a Packet, and SendToServer serializes it with GameDataModel, puts a
 * four-byte big-endian length in front and writes it under a lock. The first completed write
 * starts a read loop that gathers bytes in _bufferPacket, cuts out whole frames and passes each
 * decoded Packet to PacketProcessor, which queues the matching public event through EventManager.
 * ConnectionState gates sends, pings and read callbacks. A lost link goes through
 * DisconnectedFromServer into a timer-driven reconnect that makes up to five attempts and signs in
 * again with the saved credentials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Timers;
using com.zenmerix;
using com.zenmerix.@async;
using com.zenmerix.game.push;
using RentaBex.Common.Plugin.Domain.Data;
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.Common.Plugin.Utils;
using RentaBex.Common.Plugin.Utils.Extensions;
using RentaBex.WelviNor.Plugin.Domain;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using Debug = UnityEngine.Debug;

namespace RentaBex.WelviNor.Plugin.Network
{
    using Timer = System.Timers.Timer;
    /// <summary>
    /// Owns the socket, streams, timers and receive buffer of one server link, and every public
    /// request method shares them. Callbacks from socket I/O and from System.Timers run on pool
    /// threads, so ConnectionState and the buffers are touched from several threads. Construct it,
    /// call Connect, and wait for ConnectedToServerEvent before signing in with AuthenticateUser or
    /// AuthenticateUserByToken, because SendToServer throws below Connected. Dispose ends pinging
    /// and reconnecting.
    /// </summary>
    public class ServerConnection : IDisposable
    {
        /// <summary>
        /// Used as the AsmoLogger category for connection messages. LogPayload appends ".receiver"
        /// or ".sender" to it, which gives "AsyncServer.receiver" for incoming packets.
        /// </summary>
        public const string DebugModuleName = "AsyncServer";
        /// <summary>
        /// When true, ReceiveCallback hex-dumps each complete frame through LogPacket before the
        /// frame is removed from the buffer.
        /// </summary>
        public bool LogPacketEnabled = false;
        /// <summary>
        /// When true, ReceiveCallback dumps the whole accumulated receive buffer after each read,
        /// including bytes of frames that are not yet complete.
        /// </summary>
        public bool LogAllBytesEnabled = false;

        /// <summary>
        /// Set by Dispose. Once it is true, SendToServer returns without writing and without
        /// throwing, so requests made during shutdown are dropped silently.
        /// </summary>
        public bool IsQuitting = false;


        /// <summary>
        /// Queued through EventManager when ConnectCallback has finished the TCP connect and, if
        /// UseSSL is set, the TLS handshake. The constructor subscribes
        /// ServerConnection_ConnectedToServerEvent to it, and that handler signs in again during a
        /// reconnect cycle.
        /// </summary>
        public event Action                                      ConnectedToServerEvent;
        /// <summary>
        /// Queued by DisconnectedFromServer when a link loss starts the reconnect cycle. It is also
        /// queued by the callback that Disconnect hands to SendToServer, after a deliberate
        /// disconnect has closed the connection.
        /// </summary>
        public event Action                                      DisconnectedFromServerEvent;
        /// <summary>
        /// Queued only from ServerConnection_AsyncConnectedEvent, when the server accepts a sign-in
        /// while the reconnect timer is still running.
        /// </summary>
        public event Action                                      ReconnectedToServerEvent;
        /// <summary>
        /// Queued when _timerReconnect_Elapsed finds that _reconnectionAttempt has reached
        /// _maxReconnectionAttempt. Reconnecting then stops until something calls
        /// DisconnectedFromServer or Reconnect again.
        /// </summary>
        public event Action                                      CantReconnectToServerEvent;
        /// <summary>
        /// From here on, each event matches one payload field tested by PacketProcessor and carries
        /// that field's object. The constructor also subscribes to AsyncConnectedEvent, and that
        /// handler is what moves the connection to Authenticated.
        /// </summary>
        public event Action<AsyncConnectedRequest>               AsyncConnectedEvent;
        public event Action<AsyncConnectionErrorRequest>         AsyncConnectionErrorEvent;
        public event Action<GameCreatedRequest>                  GameCreatedEvent;
        public event Action<ActionRequiredRequest>               ActionRequiredEvent;
        /// <summary>
        /// Queued once for each StatusReport in a game_status_report_request.
        /// GameStatusReportAllEvent gets the same reports as one list in a single call.
        /// </summary>
        public event Action<StatusReport>                        GameStatusReportEvent;
        public event Action<List<StatusReport>>                  GameStatusReportAllEvent;
        public event Action<InvitationAnsweredRequest>           InvitationAnsweredEvent;
        public event Action<PlayerPresenceUpdateRequest>         PlayerPresenceUpdatedEvent;
        public event Action<LobbyPlayerInfoRequest>              LobbyPlayerInfoEvent;
        public event Action<PlayerInfoRequest>                   PlayerInfoEvent;
        public event Action<PingRequest>                         PingEvent;
        public event Action<AsyncBuddyListContentRequest>        AsyncBuddyListContentEvent;
        public event Action<ActionCommitedRequest>               ActionCommitedEvent;
        public event Action<PlayerReplacedRequest>               PlayerReplacedEvent;
        public event Action<GameAbortedRequest>                  GameAbortedEvent;
        public event Action<PlayerTimeoutRequest>                PlayerTimeoutEvent;
        public event Action<ClientDataRequest>                  ClientDataEvent;
        public event Action<GameOutcomeRequest>                  GameOutcomeEvent;
        public event Action<GameForfeitedRequest>                GameForfeitedEvent;
        public event Action<LobbyEnteredRequest>                 LobbyEnteredEvent;
        /// <summary>
        /// Receives the lobby player list. PacketProcessor first inflates the compressed
        /// player_list bytes with GetObjectFromDeflateDatas and then turns the resulting array into
        /// a List.
        /// </summary>
        public event Action<List<SmallPlayer>>                   LobbyPlayerListEvent;
        /// <summary>
        /// Receives a GameList inflated from the compressed game_list bytes. The inflation runs
        /// only when this event has at least one subscriber.
        /// </summary>
        public event Action<GameList>                            LobbyGameListEvent;
        public event Action<LobbyExitedRequest>                  LobbyExitedEvent;
        public event Action<ClientChatRequest>                   ClientChatEvent;
        public event Action<ClientChatHistoryRequest>            ClientChatHistoryEvent;
        public event Action<AsyncIgnoreListContentRequest>       AsyncIgnoreListContentEvent;
        public event Action<LobbyGameCreatedRequest>             LobbyGameCreatedEvent;
        public event Action<LobbyJoinDeniedRequest>              LobbyJoinDeniedEvent;
        public event Action<LobbyNewPlayerRequest>               LobbyNewPlayerEvent;
        public event Action<LobbyPlayerLeftGameRequest>          LobbyPlayerLeftGameEvent;
        public event Action<ErrorRequest>                        ErrorEvent;
        public event Action<ClientChatBlockedRequest>            ClientChatBlockedEvent;
        public event Action<ServerStatisticsRequest>             ServerStatisticsEvent;
        public event Action<AsyncDeviceUnlinkedRequest>          AsyncDeviceUnlinkedEvent;
        public event Action<AsyncBuddyPresencePartialUpdateRequest>    AsyncBuddyPresencePartialUpdateEvent;
        public event Action<AsyncBuddyAddedRequest>              AsyncBuddyAddedEvent;
        public event Action<AsyncBuddyRemovedRequest>            AsyncBuddyRemovedEvent;
        public event Action<ClocksStatusRequest>                 ClocksStatusEvent;
        public event Action<AsyncIgnoreAddedRequest>             AsyncIgnoreAddedEvent;
        public event Action<AsyncIgnoreRemovedRequest>           AsyncIgnoreRemovedEvent;
        public event Action<GameObservedRequest>                 GameObservedEvent;

        /// <summary>
        /// Progress of the link, compared with &lt; and == throughout the class. Any state ranked
        /// below Connected makes SendToServer throw and makes the read and write callbacks return
        /// early. Only Authenticated lets PingToServer send, and only Authenticated lets a
        /// zero-byte read or an internet error start reconnection.
        /// </summary>
        public ConnectionState    ConnectionState = ConnectionState.NotInitialized;

        /// <summary>
        /// Built by Connect from the first resolved address and the configured port, then passed to
        /// BeginConnect.
        /// </summary>
        private IPEndPoint       _endPoint;
        /// <summary>
        /// Replaced on each Connect. CloseConnection shuts it down in both directions, closes it
        /// and sets the field to null.
        /// </summary>
        public  Socket           _socket;
        /// <summary>
        /// Created in ConnectCallback only when UseSSL is set. Because leaveInnerStreamOpen is
        /// true, closing it leaves _networkStream open, and CloseConnection closes that stream
        /// separately.
        /// </summary>
        private SslStream        _sslStream;
        /// <summary>
        /// Raw stream over _socket. It is used directly for reads and writes when UseSSL is off,
        /// and it sits under _sslStream otherwise.
        /// </summary>
        private NetworkStream    _networkStream;

        /// <summary>
        /// Serializes outgoing Packets, game states and multicast data. It also deserializes
        /// incoming Packets and the inflated lobby lists.
        /// </summary>
        public SoldeLix GameDataModel = new SoldeLix();

        /// <summary>
        /// False until the first write completes after a Connect. SendCallback then starts the read
        /// loop once and sets the flag. Connect and CloseConnection reset it, so each new
        /// connection starts its own loop.
        /// </summary>
        private bool _allreadySent = false;

        /// <summary>
        /// Receive-side accumulator shared by every read callback. Bytes from successive reads are
        /// appended here until at least one whole length-prefixed frame is present at the front.
        /// </summary>
        private BufferPacket _bufferPacket = new BufferPacket();
        /// <summary>
        /// Supplies the host and port, the TLS flag, the pinned keys, the game type, and the ping
        /// and reconnect delays, which are given in seconds and multiplied by 1000 for the timers.
        /// </summary>
        private NetworkParameters _networkParameters;


        /// <summary>
        /// Fires every PingDelay seconds on a pool thread and calls PingToServer. Connect disposes
        /// it and creates a new one each time.
        /// </summary>
        private Timer _timerPing;
        /// <summary>
        /// Held around each BeginWrite together with its wait, so only one write is pending on the
        /// stream at any moment.
        /// </summary>
        private readonly object _writeLock = new object();

        /// <summary>
        /// Non-null while a reconnect cycle runs; IsReconnecting tests only this.
        /// StartTimerReconnect creates it, and StopTimerReconnect disposes it and sets it back to
        /// null.
        /// </summary>
        private Timer _timerReconnect = null;
        /// <summary>
        /// Started after each Connect made by the reconnect cycle. If it fires before the server
        /// answers the sign-in, it clears IsProcessingReconnection.
        /// </summary>
        private Timer _timerReconnectWaitAnswer = null;
        /// <summary>
        /// Counts the attempts of the current reconnect cycle. StartTimerReconnect resets it to 0,
        /// and _timerReconnect_Elapsed raises it before each try.
        /// </summary>
        private int _reconnectionAttempt = 0;

        /// <summary>
        /// With 5, a cycle makes at most five attempts: the tick after the fifth attempt finds the
        /// counter at 5 and ends the cycle with CantReconnectToServerEvent.
        /// </summary>
        private int _maxReconnectionAttempt = 5;

        /// <summary>
        /// Last sign-in inputs, kept so the reconnect path can authenticate again on its own. The
        /// password is kept only as its MD5 hex digest.
        /// </summary>
        private string _lastUserName = string.Empty;
        private string _lastOAuthToken = string.Empty;
        private string _lastPasswordMD5 = string.Empty;

        /// <summary>
        /// Device type and token for the sign-in request. A null token leaves the device block out
        /// of the packet.
        /// </summary>
        private Devices.Type _lastDeviceType;
        private byte[] _lastDeviceToken;
        /// <summary>
        /// Session sent only by the password sign-in. The token sign-in neither sets it nor sends
        /// it.
        /// </summary>
        private Session _lastSession;

        ///////////
        // INIT ///
        ///////////

        public ServerConnection(NetworkParameters networkParameters)
        {
            // Kept for the lifetime of the connection. Connect, the sends and receives, the
            // pinning check and the timers all read it.
            this._networkParameters = networkParameters;

            // The class listens to its own events, so the reconnect sign-in and the Authenticated
            // state follow the queued ConnectedToServerEvent and AsyncConnectedEvent rather than
            // the socket callbacks. Dispose removes both handlers.
            ConnectedToServerEvent += ServerConnection_ConnectedToServerEvent;
            AsyncConnectedEvent += ServerConnection_AsyncConnectedEvent;

            // Global internet-error notifications go to ConnectionManager_OnInternetError. Dispose
            // removes this listener if the GenericEventManager instance still exists.
            MonoSingleton<GenericEventManager>.Instance.AddListener<EInternetError>(EGlobalEvent.OnInternetError, ConnectionManager_OnInternetError);
        }

        /// <summary>
        /// Turns an internet error into a disconnect only when the link is Authenticated.
        /// EInternetError.OK and every other state are ignored, so an error during connect or
        /// sign-in is left to the socket callbacks and the reconnect timers.
        /// </summary>
        private void ConnectionManager_OnInternetError(EInternetError aError)
        {
            if (aError != EInternetError.OK)
            {
                if (this.ConnectionState == ConnectionState.Authenticated)
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        UnityEngine.Debug.LogWarning("DEBUG_ROBIN_LOGIN ServerConnection :: ConnectionManager_OnInternetError WARNING : Lost connection, disconnecting from Lumen : ConnectionState = " + this.ConnectionState);
                    }

                    // Takes the same queue-event-then-reconnect path as a socket failure.
                    this.DisconnectedFromServer();
                }
            }
        }

        //////////////////////
        // SOCKET - CONNECT //
        //////////////////////

        public void Connect()
        {
            // Resolves the host, starts an asynchronous TCP connect and restarts the ping timer.
            // Completing the connect, setting up TLS and reaching the Connected state happen
            // later, in ConnectCallback on a pool thread.
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection::Connect ConnectionState:" + ConnectionState);
            }

            IPHostEntry ipHostInfo;
            IPAddress ipAddress; 
            try
            {
                // Resolution is synchronous and blocks the calling thread. Only the first returned
                // address is used, so an answer that lists IPv6 first leads to an IPv6 socket.
                ipHostInfo = Dns.GetHostEntry(_networkParameters.HostName);
                if(ipHostInfo == null)
                {
                    // ConnectCallback with null fails on ar.AsyncState inside its own try. Its
                    // catch then sets NotConnected and calls DisconnectedFromServer, the same path
                    // as a refused connection.
                    ConnectCallback(null);
                    return;
                }
                // An empty AddressList throws here, and the exception lands in the catch below.
                ipAddress = ipHostInfo.AddressList[0];
                if(ipAddress == null)
                {
                    ConnectCallback(null);
                    return;
                }
            }
            catch(Exception e)
            {
                if (ApplicationManager.useDebugLog)
                {
                    UnityEngine.Debug.LogError(e.Message);
                    UnityEngine.Debug.LogError(e.StackTrace);
                }

                // A resolution failure returns without changing ConnectionState or calling
                // DisconnectedFromServer. Inside a reconnect cycle the state stays NotConnected,
                // so the next timer tick counts another attempt and calls Connect again.
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::Connect::Exception call RETURN</color>");
                return;
            }

            // Records whether the chosen address is IPv6 or IPv4, together with the host name and
            // port.
            AsmoLogger.Info(DebugModuleName, "Connecting to Scalable Server", 
                new Hashtable
                {
                    { 
                        "internet_protocol",
                        string.Format("IPv{0}", ipAddress.AddressFamily == AddressFamily.InterNetworkV6 ? "6" : "4")
                    },
                    { "host_name", this._networkParameters.HostName },
                    { "host_port", this._networkParameters.HostPort }
                }
            );
            _endPoint      = new IPEndPoint(ipAddress, this._networkParameters.HostPort);

            

            try
            {
                // Create a TCP/IP socket.
                _socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Set before BeginConnect, so a reconnect tick that fires while this connect is
                // pending returns early instead of counting another attempt.
                ConnectionState = ConnectionState.WaitingConnection;


                // Connect to the remote endpoint.
                _socket.BeginConnect(_endPoint, new AsyncCallback(ConnectCallback), _socket);
            }
            catch (Exception e)
            {
                if (ApplicationManager.useDebugLog)
                {
                    UnityEngine.Debug.LogError(e.Message);
                    UnityEngine.Debug.LogError(e.StackTrace);
                }

                // A failure to create the socket or start the connect returns here. The state may
                // already be WaitingConnection, and the ping timer is not restarted.
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::Connect::Exception call RETURN</color>");
                return;
            }

            // Reset so that the first completed write on the new connection starts the read loop.
            _allreadySent = false;

            // The old ping timer is disposed before a new one is made, so repeated Connect calls
            // leave one timer firing. With PingDelay 30 the interval is 30000 ms. Ticks before
            // sign-in do nothing because PingToServer needs Authenticated.
            _timerPing?.Dispose();
            _timerPing         = new Timer(this._networkParameters.PingDelay * 1000);
            _timerPing.Elapsed += TimerPing_Elapsed;
            _timerPing.Enabled  = true;
        }

        // The following method is invoked by the RemoteCertificateValidationDelegate.
        public bool PinPublicKey(object sender, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server only when the certificate's public key, as the hex string from
            // GetPublicKeyString, equals one of PinPublicKeys with ordinal, case-sensitive
            // comparison. The chain and sslPolicyErrors arguments are not read, so the result
            // depends only on whether the key matches.
            if (certificate == null)
            {
                // With no certificate there is no key to compare, so the handshake is refused.
                return false;
            }

            var publicKey = certificate.GetPublicKeyString();

            // Keys are tried in array order and the first match returns true. An empty
            // PinPublicKeys array rejects every certificate.
            for (var i = 0; i < _networkParameters.PinPublicKeys.Length; i++)
            {
                if (publicKey.Equals(_networkParameters.PinPublicKeys[i]))
                {
                    return true;
                }
            }
            // Logged on each mismatch. Returning false makes AuthenticateAsClient throw, and
            // ConnectCallback's catch turns that into NotConnected and the reconnect path.
            Debug.LogError("The public key do not correspond to the key received from the server");
            return false;
        }

        /// <summary>
        /// Runs on a pool thread when BeginConnect completes, and AsyncState is the socket that was
        /// passed there. Any failure, including a refused TLS handshake, ends in NotConnected
        /// followed by DisconnectedFromServer.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: ConnectCallback : ar = " + ar);
                }

                // Complete the connection.
                var socket = (Socket)ar.AsyncState;
                // EndConnect rethrows a refused or timed-out connect, and the catch below turns
                // that into the reconnect path.
                socket.EndConnect(ar);
                _networkStream = new NetworkStream(_socket);

                // The handshake runs synchronously on this callback thread, and PinPublicKey
                // decides whether it succeeds. Connected is set only after it returns, so
                // SendToServer cannot write to a stream whose handshake has not finished.
                if (_networkParameters.UseSSL)
                {
					this._sslStream = new SslStream (_networkStream, true, PinPublicKey);
                    this._sslStream.AuthenticateAsClient("always_wrong");
                }

                // Connected lets SendToServer work. The state rises to Authenticated only when the
                // queued AsyncConnectedEvent for the server's async_connected_request is handled.
                ConnectionState = ConnectionState.Connected;
                if (ConnectedToServerEvent != null)
                {
                    // Queued rather than invoked here, so the handlers, including the reconnect
                    // sign-in, run whenever EventManager delivers its queue.
                    EventManager.Instance.QueueEvent(ConnectedToServerEvent);
                }
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::ConnectCallback::Exception call DisconnectedFromServer()</color>");
                // NotConnected is set before DisconnectedFromServer, so a running reconnect cycle
                // finds a state it can retry from on its next tick.
                ConnectionState = ConnectionState.NotConnected;
                DisconnectedFromServer();
            }
        }


        ///////////////////
        // RECONNECTION ///
        ///////////////////
        private bool IsReconnecting()
        {
            // A cycle counts as running from StartTimerReconnect until StopTimerReconnect, which
            // is called on an accepted sign-in during the cycle, when the attempts run out, in
            // CloseConnection and in Dispose.
            return _timerReconnect != null;
        }

        /// <summary>
        /// True from Reconnect until the server answers a sign-in, the wait-answer timer fires, or
        /// the attempts run out. While it is true, DisconnectedFromServer and Reconnect return
        /// without doing anything.
        /// </summary>
        public bool IsProcessingReconnection { get; private set; }

        /// <summary>
        /// Single entry point for detected link loss: socket errors, zero-byte reads on an
        /// authenticated link, failed connects and internet errors all call it. The two guards keep
        /// a running cycle from being restarted or having its counter reset.
        /// </summary>
        private void DisconnectedFromServer()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: DisconnectedFromServer : IsReconnecting() = " + this.IsReconnecting());
            }

            if (this.IsReconnecting())
            {   // Already reconnecting
                return;
            }

            if (this.IsProcessingReconnection)
            {   // Already reconnecting
                return;
            }

            AsmoLogger.Warning(DebugModuleName, "Disconnected from the server");

            // Listeners hear about the loss before reconnection starts.
            if (this.DisconnectedFromServerEvent != null)
            {
                EventManager.Instance.QueueEvent(this.DisconnectedFromServerEvent);
            }

            this.Reconnect();
        }

        /// <summary>
        /// Public, so callers can start a cycle themselves. It marks the link NotConnected, sets
        /// IsProcessingReconnection and starts the timer, whose first tick runs at once.
        /// </summary>
        public void Reconnect()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: Reconnect : IsReconnecting() = " + this.IsReconnecting());
            }

            if (this.IsReconnecting())
            {   // Already reconnecting
                return;
            }

            if (this.IsProcessingReconnection)
            {   // Already reconnecting
                return;
            }

            // NotConnected is the state _timerReconnect_Elapsed needs before it will call Connect.
            this.ConnectionState = ConnectionState.NotConnected;
            this.IsProcessingReconnection = true;
            this.StartTimerReconnect();
        }

        private void StartTimerReconnect()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: StartTimerReconnect : _timerReconnect = " + this._timerReconnect);
            }

            // The timer is created only when none exists, so a second call during a cycle keeps
            // the current attempt count. The interval is AutoReconnectDelay seconds; for example,
            // 5 gives 5000 ms between ticks.
            if (this._timerReconnect == null)
            {
                this._reconnectionAttempt = 0;

                this._timerReconnect = new Timer(this._networkParameters.AutoReconnectDelay * 1000);
                this._timerReconnect.Elapsed += this._timerReconnect_Elapsed;
                this._timerReconnect.Start();

                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("ServerConnection :: StartTimerReconnect : _timerReconnect = " + this._timerReconnect.Interval);
                }

                // Runs the first attempt immediately on the calling thread instead of waiting one
                // full interval. Later attempts come from the timer on pool threads.
                this._timerReconnect_Elapsed(null, null);
            }
        }

        private void StopTimerReconnect()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: StopTimerReconnect : _timerReconnect = " + this._timerReconnect);
            }

            // Does nothing when no timer exists. Otherwise it stops the timer, unhooks and
            // disposes it, and sets the field to null, which makes IsReconnecting false.
            if (this._timerReconnect != null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("ServerConnection :: StopTimerReconnect : _timerReconnect = " + this._timerReconnect.Interval);
                }

                this._timerReconnect.Stop();
                this._timerReconnect.Elapsed -= this._timerReconnect_Elapsed;
                this._timerReconnect.Dispose();
                this._timerReconnect = null;
            }
        }

        /// <summary>
        /// Each tick decides whether to try another connect. A pending connect is left alone and
        /// not counted, and a used-up counter ends the cycle. Otherwise the counter goes up and,
        /// from NotConnected, Connect runs and the answer timer restarts.
        /// </summary>
        private void _timerReconnect_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ServerConnection :: _timerReconnect_Elapsed : ConnectionState = " + this.ConnectionState);
            }

            // A link still at Connected on a tick has connected without an accepted sign-in. It is
            // counted as not connected, so a new connect starts below.
            if (this.ConnectionState == ConnectionState.Connected)
            {
                this.ConnectionState = ConnectionState.NotConnected;
            }

            // A pending connect is waiting for its own callback, so returning here does not use up
            // an attempt.
            if (this.ConnectionState == ConnectionState.WaitingConnection ||
                this.ConnectionState == ConnectionState.WaitingAuthentication)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: _timerReconnect_Elapsed : ConnectionState = " + this.ConnectionState);
                }

                return;
            }


            // The check comes before the increment, so with a limit of 5, attempts 1 to 5 run and
            // the sixth tick ends the cycle.
            if (this._reconnectionAttempt >= this._maxReconnectionAttempt)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.LogError("DEBUG_ROBIN_LOGIN ServerConnection::_timerReconnect_Elapsed  Can't reconnect to the server");
                }
                AsmoLogger.Error(DebugModuleName, "ServerConnection :: _timerReconnect_Elapsed Can't reconnect to the server", new Hashtable
                    {
                        { "trials_count", this._maxReconnectionAttempt },
                    }
                );

                // Stopping first makes IsReconnecting false, so once IsProcessingReconnection is
                // cleared below, a later DisconnectedFromServer or Reconnect can start a fresh
                // cycle.
                this.StopTimerReconnect();

                if (this.CantReconnectToServerEvent != null)
                {
                    EventManager.Instance.QueueEvent(this.CantReconnectToServerEvent);
                }

                this.IsProcessingReconnection = false;
                return;
            }


            this._reconnectionAttempt++;
            AsmoLogger.Warning(DebugModuleName, "Reconnection attempt", new Hashtable
                { 
                    { "trial", this._reconnectionAttempt },
                    { "max_trials", this._maxReconnectionAttempt }
                }
            );

            // Only NotConnected leads to a new Connect. Any other state just logs, and the counter
            // has already been raised above.
            if (this.ConnectionState == ConnectionState.NotConnected)
            {
                this.Connect();
                // Stopping and then starting resets the answer window so that it is measured from
                // this attempt.
                this.StopTimerReconnectWaitAnswer();
                this.StartTimerReconnectWaitAnswer();
            }
            else
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: _timerReconnect_Elapsed : ConnectionState = " + this.ConnectionState);
                }
            }
        }

        /// <summary>
        /// If no sign-in answer arrives within the window, this lets DisconnectedFromServer and
        /// Reconnect act again. The reconnect timer itself keeps ticking.
        /// </summary>
        private void _timerReconnectWaitAnswer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ServerConnection :: _timerReconnectWaitAnswer_Elapsed : ConnectionState = " + this.ConnectionState);
            }

            this.StopTimerReconnectWaitAnswer();

            this.IsProcessingReconnection = false;
        }

        private void StartTimerReconnectWaitAnswer()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ServerConnection :: StartTimerReconnectWaitAnswer");
            }

            // Creates the timer only when none exists. Its handler stops and disposes it on the
            // first tick, so it fires once; the window is 15000 ms on mobile platforms and 10000
            // ms elsewhere.
            if (this._timerReconnectWaitAnswer == null)
            {
                this._timerReconnectWaitAnswer = new Timer(UnityEngine.Application.isMobilePlatform ? 15 * 1000 : 10 * 1000);
                this._timerReconnectWaitAnswer.Elapsed += this._timerReconnectWaitAnswer_Elapsed;
                this._timerReconnectWaitAnswer.Start();

                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("ServerConnection :: StartTimerReconnectWaitAnswer : _timerReconnect = " + this._timerReconnectWaitAnswer.Interval);
                }
            }
        }

        private void StopTimerReconnectWaitAnswer()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("ServerConnection :: StopTimerReconnectWaitAnswer");
            }

            // Does nothing without a timer. PacketProcessor also calls it when the server answers
            // a sign-in, which cancels the pending timeout.
            if (this._timerReconnectWaitAnswer != null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("ServerConnection :: StopTimerReconnectWaitAnswer : _timerReconnectWaitAnswer = " + this._timerReconnectWaitAnswer.Interval);
                }

                this._timerReconnectWaitAnswer.Stop();
                this._timerReconnectWaitAnswer.Elapsed -= this._timerReconnectWaitAnswer_Elapsed;
                this._timerReconnectWaitAnswer.Dispose();
                this._timerReconnectWaitAnswer = null;
            }
        }


        /// <summary>
        /// Handler for the queued ConnectedToServerEvent. Outside a reconnect cycle it does
        /// nothing, so the first sign-in after a manual Connect is left to the caller.
        /// </summary>
        private void ServerConnection_ConnectedToServerEvent()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: ServerConnection_ConnectedToServerEvent : IsReconnecting() = " + this.IsReconnecting());
            }

            if (this.IsReconnecting())
            {   // We sent a connection request, we don't have to wait the time to reconnect
                AsmoLogger.Debug(DebugModuleName, "Reconnection : Connected to server");
                // The reconnect timer runs on until the server confirms the sign-in (ServerConnection_AsyncConnectedEvent stops it).
                // Signs in again as the user last did: by token, or by password when no token was given.
                if (string.IsNullOrEmpty(_lastOAuthToken))
                {
                    AuthenticateUser();
                }
                else
                {
                    AuthenticateUserByToken();
                }
            }
        }

        /// <summary>
        /// Every accepted sign-in, first or reconnect, sets Authenticated here, and that enables
        /// pings. During a cycle it also ends the cycle and queues ReconnectedToServerEvent.
        /// </summary>
        private void ServerConnection_AsyncConnectedEvent(AsyncConnectedRequest obj)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection :: ServerConnection_AsyncConnectedEvent : IsReconnecting() = " + this.IsReconnecting());
            }

            this.ConnectionState = ConnectionState.Authenticated;
            if (this.IsReconnecting())
            {   // We sent a connection request, we don't have to wait the time to reconnect
                AsmoLogger.Debug(DebugModuleName, "Reconnection : Authenticated");
                // Stopping the reconnect timer ends IsReconnecting. IsProcessingReconnection was
                // already cleared when PacketProcessor handled the packet.
                StopTimerReconnect();

                if (this.ReconnectedToServerEvent != null)
                {
                    EventManager.Instance.QueueEvent(this.ReconnectedToServerEvent);
                }
            }
        }

        //////////
        // SEND //
        //////////

        private void SendToServer(Packet packet, Action callBackSent = null)
        {
            // Frames and writes one packet, blocking the caller until the write completes. The
            // optional callBackSent runs from SendCallback after EndWrite, on the write's
            // completion thread.
            if (IsQuitting)
            {
                return;
            }

            // Thrown before the try, so the exception reaches the caller. Callers with their own
            // try only log it, and the others pass it up to their own caller.
            if (ConnectionState < ConnectionState.Connected)
            {
                throw new Exception("Not authenticated to Lumen server");
            }

            try
            {
                var state = new StateObject();
                state.CallbackSent = callBackSent;

                // Picks the TLS stream when UseSSL is set and the raw network stream otherwise.
                // Receive makes the same choice, so reads and writes use one stream.
                if (_networkParameters.UseSSL)
                {
                    state.WorkStream = _sslStream;
                }
                else
                {
                    state.WorkStream = _networkStream;
                }             

                byte[] serializedPacket;
                using (var stream = new MemoryStream())
                {
                  
                    // The whole Packet is serialized into memory first, so its length is known
                    // before anything is written.
                    GameDataModel.Serialize(stream, packet);
                    serializedPacket = stream.ToArray();
                }

               
                // Frame layout: four length bytes, most significant first, then the payload.
                // BitConverter gives the host's byte order, little-endian on common hosts, and the
                // reverse flips it. A 300-byte payload gives 2C 01 00 00, reversed to 00 00 01 2C,
                // which GetSize reads back as 300.
                var serializedPacketSize = BitConverter.GetBytes(serializedPacket.Length);

                Array.Reverse(serializedPacketSize);

                // Header and payload go into one array, so they leave in a single write.
                var data = new byte[serializedPacket.Length + 4];

                Array.Copy(serializedPacketSize, 0, data, 0, 4);
                Array.Copy(serializedPacket, 0, data, 4, serializedPacket.Length);

                // One write at a time: the ping timer sends from a pool thread, and a stream takes no write while another is pending.
                lock (_writeLock)
                {
                    // WaitOne blocks until the asynchronous write signals completion, so each send
                    // finishes before the lock is released and the caller goes on. SendCallback
                    // still runs as the write's callback.
                    state.WorkStream.BeginWrite(data, 0, data.Length, new AsyncCallback(SendCallback), state).AsyncWaitHandle.WaitOne();
                }
            }
            catch (IOException e)
            {
                // An I/O failure while writing is treated as a lost link.
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::SendToServer::IOException call DisconnectedFromServer()</color>");
                DisconnectedFromServer();
            }
            catch (Exception e)
            {
                // Other exceptions are logged and the packet is dropped without changing the
                // connection state.
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::SendToServer::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        // Finish sending the data to the remote device.
        private void SendCallback(IAsyncResult ar)
        {
            // Below Connected the write result is not collected, and neither the sent callback nor
            // the read-loop start runs.
            if (ConnectionState < ConnectionState.Connected)
            {
                return;
            }

            try
            {
                // Retrieve the workStream and state object.         
                var state = (StateObject)ar.AsyncState;

                // Write the data to the remote device.
                state.WorkStream.EndWrite(ar);
                // Runs the caller's follow-up on this callback thread. Disconnect uses it to close
                // the connection once its request has been written.
                if (state.CallbackSent != null)
                {
                    state.CallbackSent();
                }

                // Starts the read loop after the first completed write of a connection. Later
                // writes skip this step.
                if (!_allreadySent)
                {
                    this.Receive();
                    _allreadySent = true;
                }
            }
            catch (IOException e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::SendCallback::IOException call DisconnectedFromServer()</color>");
                DisconnectedFromServer();
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::Receive::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        //////////////
        // RECEIVE  //
        //////////////

        private void Receive()
        {
            // Posts one read of up to 256 bytes on the stream the sends also use. ReceiveCallback
            // posts the next read only after handling this one, so one read is outstanding at a
            // time.
            if (ConnectionState < ConnectionState.Connected)
            {
                return;
            }

            try
            {
                var state = new StateObject();

                if (_networkParameters.UseSSL)
                {
                    state.WorkStream = _sslStream;
                }
                else
                {
                    state.WorkStream = _networkStream;
                }

                state.WorkStream.BeginRead(state.Buffer, 0, StateObject.BufferSize, new AsyncCallback(ReceiveCallback), state);
            }
            catch (IOException e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::Receive::IOException call DisconnectedFromServer()</color>");
                // A failure to post the read counts as a lost link.
                DisconnectedFromServer();
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::Receive::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        /// <summary>
        /// Appends each read to _bufferPacket, decodes and dispatches every complete frame now at
        /// its front, and then posts the next read unless the state has dropped below Connected.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            if (ConnectionState < ConnectionState.Connected)
            {
                return;
            }

            try
            {
                var state = (StateObject)ar.AsyncState;

                // EndRead returns 0 when the peer has closed the stream.
                var bytesRead = state.WorkStream.EndRead(ar);
                if (bytesRead == 0)
                {
                    // Only an authenticated link reconnects after a close. In other states the
                    // loop just ends without posting another read.
                    if (ConnectionState == ConnectionState.Authenticated)
                    {
                        DisconnectedFromServer();
                    }
                    return;
                }

                if (bytesRead > 0)
                {
                    // Bytes are appended one by one to the shared list, so a full 256-byte read
                    // adds 256 entries.
                    for (int i = 0; i < bytesRead; i++)
                    {
                        _bufferPacket.Bytes.Add(state.Buffer[i]);          
                    }

                    // Recomputes PacketSize and BytesToRead from the buffer's first four bytes
                    // after each append.
                    ComputeStateReceive(_bufferPacket);
                }


                if (LogAllBytesEnabled)
                {
                    LogAllBytes();
                }

                // BytesToRead is 0 only when the front frame is complete. Null, left when fewer
                // than four bytes or a zero header remain, ends the loop because null == 0 is
                // false. Example: one 9-byte frame with header 00 00 00 05, plus 3 bytes of the
                // next frame, is handled once, and the 3 leftover bytes give null.
                while (_bufferPacket.BytesToRead == 0)
                {
                    // Wraps a copy of the buffer, starting after the four-byte header and spanning
                    // PacketSize bytes. It is not writable and allows GetBuffer. Because it is a
                    // copy, the RemoveRange below does not change it.
                    _bufferPacket.StreamPacket = new MemoryStream(_bufferPacket.Bytes.ToArray(), 4, _bufferPacket.PacketSize.Value, false, true);

                    if(LogPacketEnabled)
                    {
                        LogPacket();
                    } 

                    // Drops the handled frame, header included, so the next frame moves to the
                    // front of the list.
                    _bufferPacket.Bytes.RemoveRange(0, _bufferPacket.PacketSize.Value + 4);

                    // Recomputed before deserializing, so the loop condition already reflects the
                    // next frame when this pass ends.
                    ComputeStateReceive(_bufferPacket);

                    // Deserialize packet to object payload
                    Packet packetReceived = (Packet)GameDataModel.Deserialize(_bufferPacket.StreamPacket, null, typeof(Packet));

                    // Dispatch happens on this read-callback thread. Handlers only get queued
                    // events, but the sign-in bookkeeping in PacketProcessor changes reconnect
                    // state here.
                    this.PacketProcessor(packetReceived);
                }

                // If another thread has lowered the state, for example CloseConnection after
                // Disconnect, no further read is posted and the loop ends.
                if (ConnectionState < ConnectionState.Connected)
                {
                    return;
                }

               
                // Posts the next read, using a new StateObject and a new 256-byte buffer.
                Receive();
            }
            catch (IOException e)
            {
                // A read failure counts as a lost link.
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("ServerConnection::ReceiveCallback::IOException = " + e.Message);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::ReceiveCallback::IOException call DisconnectedFromServer()</color>");
                DisconnectedFromServer();
            }
            catch (Exception e)
            {

                // Any other failure, such as a frame that does not deserialize, dumps the buffer
                // and the current frame before the link is treated as lost.
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                LogAllBytes();
                LogPacket();
                UnityEngine.Debug.LogError("ServerConnection::ReceiveCallback::Exception = " + e.Message);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::ReceiveCallback::Exception call DisconnectedFromServer()</color>");
                DisconnectedFromServer();
            }
        }



        /// <summary>
        /// Works out the two buffer counters: PacketSize from the first four bytes, and BytesToRead
        /// as the bytes the front frame still lacks, never below 0. Example: 6 bytes held with
        /// header 00 00 00 0A give PacketSize 10 and BytesToRead 14 - 6 = 8; with 3 bytes held,
        /// both stay null.
        /// </summary>
        private void ComputeStateReceive(BufferPacket bufferPacket)
        {
            lock (bufferPacket)
            {
                bufferPacket.PacketSize = GetSize(bufferPacket.Bytes.ToArray());
                // Nullable arithmetic keeps null when the size is unknown, and the > 0 test below
                // is then false, so BytesToRead stays null.
                bufferPacket.BytesToRead = bufferPacket.PacketSize + 4;

                if (bufferPacket.BytesToRead > 0)
                {
                    bufferPacket.BytesToRead -= bufferPacket.Bytes.Count;
                    // Holding more bytes than one frame means the frame is complete. The surplus
                    // belongs to the next frame, so the count is held at 0 rather than going
                    // negative.
                    if (bufferPacket.BytesToRead < 0)
                    {
                        bufferPacket.BytesToRead = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the current frame as hex when one is complete. It reads StreamPacket from its
        /// current position and seeks back to 0 afterwards, so deserialization still starts at the
        /// frame's first byte.
        /// </summary>
        private void LogPacket()
        {
            AsmoLogger.Debug(DebugModuleName, "Log packet - Start");
            if (_bufferPacket.BytesToRead == 0)
            {
                AsmoLogger.Debug(DebugModuleName, string.Format("Packet received - size : {0}\r\n", _bufferPacket.PacketSize.ToString()));
                if (_bufferPacket.StreamPacket != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // Length equals PacketSize, because the stream was created over exactly that
                    // slice of the buffer.
                    for (int i = 0; i < _bufferPacket.StreamPacket.Length; i++)
                    {
                        int t = _bufferPacket.StreamPacket.ReadByte();
                        sb.Append(t.ToString("X2") + " ");
                    }
                    // Without this seek, Deserialize would start at the end of the frame.
                    _bufferPacket.StreamPacket.Seek(0, SeekOrigin.Begin);
                    AsmoLogger.Debug(DebugModuleName, sb.ToString());
                }
            }
            else
            {
                AsmoLogger.Debug(DebugModuleName, "Packet not completed");
            }
            AsmoLogger.Debug(DebugModuleName, "Log packet - End");
        }

        private void LogAllBytes()
        {
            // Logs how many bytes are buffered, the missing count when it is known, and a hex dump
            // of the whole buffer, where the byte 10 shows as "0A ".
            Hashtable parameters = new Hashtable { { "size", _bufferPacket.Bytes.Count } };
            if (_bufferPacket.BytesToRead != null)
            {
                parameters.Add("remaining_bytes", _bufferPacket.BytesToRead.ToString());
            }
            AsmoLogger.Debug(DebugModuleName, "Bytes received", parameters);
            if (_bufferPacket.Bytes.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _bufferPacket.Bytes.Count; i++)
                {
                    sb.Append(_bufferPacket.Bytes[i].ToString("X2") + " ");
                }
                AsmoLogger.Debug(DebugModuleName, sb.ToString());
            }
            AsmoLogger.Debug(DebugModuleName, "Log all bytes - End");
        }

        /// <summary>
        /// Builds the log title from the request number and type name; for example, 400 and
        /// "PingRequest" give "Request 400-PingRequest".
        /// </summary>
        public static string GetLogMessageFromPayload(int requestNumber, string requestType)
        {
            string spacedRequestType = requestType;
            string logMessage = string.Format("Request {0}-{1}", requestNumber, spacedRequestType);
            return logMessage;
        }

        /// <summary>
        /// Returns the text after the last dot of request.ToString(). With object's default
        /// ToString that is the short type name, so "a.b.PingRequest" gives "PingRequest". Text
        /// without a dot comes back whole, and null gives "null".
        /// </summary>
        public static string GetRequestType(object request)
        {
            string requestType = (request != null ? request.ToString() : "null");
            int charPos = requestType.LastIndexOf(".");
            if (charPos != -1)
            {
                requestType = requestType.Substring(charPos + 1, requestType.Length - charPos - 1);
            }
            return requestType;
        }

        /// <summary>
        /// Logs a request's fields as a hashtable under DebugModuleName plus ".receiver" or
        /// ".sender". Fields named pass and password are left out every time, and data is also left
        /// out outside debug builds.
        /// </summary>
        public static void LogPayload(AsmoLogger.Severity severity, bool isReceived, int requestNumber, object request, HashSet<string> excludedFields = null)
        {
            // A set passed in is changed in place by the additions below, so afterwards the
            // caller's set holds them too.
            if (excludedFields == null)
            {
                excludedFields = new HashSet<string>();
            }

            excludedFields.Add("pass");
            excludedFields.Add("password");

            if (!AsmoLogger.IsDebugBuild)
            {
                excludedFields.Add("data");
            }

            // Reflection.HashtableFromObject builds the field map and skips the excluded names.
            var requestHashtable = Reflection.HashtableFromObject(request, excludedFields);

            string requestType = ServerConnection.GetRequestType(request);

            var logMessage = ServerConnection.GetLogMessageFromPayload(requestNumber, requestType);

            string direction = isReceived ? ".receiver" : ".sender";

            AsmoLogger.Log(severity, DebugModuleName + direction, logMessage, requestHashtable);
        }


        /// <summary>
        /// Runs on a pool thread at each ping interval. PingToServer checks for Authenticated
        /// itself.
        /// </summary>
        private void TimerPing_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.PingToServer();
        }

        /**
        * Converts the first 4 bytes (big endian) to an Int value
        * @param    data
        *
        * @return   the integer value, or null when there are less than 4 bytes or the value is 0
        */
        public static int? GetSize(byte[] data)
        {
            // Fewer than four bytes means the header is incomplete, and null tells
            // ComputeStateReceive to wait for more.
            if (data.Length < 4)
            {
                return null;
            }

            // Big-endian decode: bytes 00 00 01 02 give 0 + 0 + 256 + 2 = 258.
            int value = data[0] << 24;
            value += data[1] << 16;
            value += data[2] << 8;
            value += data[3] << 0;

            // A zero length is reported as null, the same as an incomplete header, so
            // ReceiveCallback treats it as no complete frame.
            if (value == 0)
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Inflates compressed bytes and deserializes the result as T with GameDataModel.
        /// PacketProcessor uses it for the lobby player and game lists.
        /// </summary>
        public T GetObjectFromDeflateDatas<T>(byte[] datas)
        {
            T deserializedObject = default(T);

            using (var stream = new MemoryStream(datas))
            {
                // Read the first 2 bytes and allow us to position the reader to the beginning of the datas to be inflated.
                stream.ReadByte();
                stream.ReadByte();

                // The DeflateStream reads from the stream positioned after the two skipped bytes,
                // and both streams are disposed once deserialization returns.
                using (var inflate = new Unity.IO.Compression.DeflateStream(stream, Unity.IO.Compression.CompressionMode.Decompress))
                {
                    deserializedObject = (T)GameDataModel.Deserialize(inflate, null, typeof(T));
                }
            }

            return deserializedObject;
        }

        /// <summary>
        /// Returns null for a null input, and otherwise the GameDataModel serialization of data as
        /// a new byte array. CommitAction, MultiCastDataRequest and GameOverRequest use it for
        /// their byte fields.
        /// </summary>
        private byte[] SeralizeData<T>(T data)
        {
            Byte[] serializedData = null;

            if (data != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    GameDataModel.Serialize(stream, data);
                    serializedData = stream.ToArray();
                }
            }

            return serializedData;
        }

        /// <summary>
        /// Tests the payload fields in a fixed order and acts on the first one that is set, so a
        /// packet produces at most one kind of event. A branch may log the payload and queues its
        /// event only when there are subscribers; logConnection collects branch names for one debug
        /// line at the end.
        /// </summary>
        private void PacketProcessor(Packet packetReceived)
        {
            string logConnection = string.Empty;

            // A sign-in acceptance ends the waiting phase of a reconnect: IsProcessingReconnection
            // is cleared and the answer timer is stopped before the event is queued.
            if (packetReceived.payload.async_connected_request != null)
            {
                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                {
                    logConnection += " -PacketProcessor async_connected_request";
                }

                this.IsProcessingReconnection = false;
                this.StopTimerReconnectWaitAnswer();

                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_connected_request);
                if (AsyncConnectedEvent != null)
                {
                    EventManager.Instance.QueueEvent(AsyncConnectedEvent, packetReceived.payload.async_connected_request);
                }
            }
            else
            {
                // A sign-in error ends the waiting phase just as success does, but the reconnect
                // timer keeps running. Its next tick finds the state at Connected, resets it and
                // connects again.
                if (packetReceived.payload.async_connection_error_request != null)
                {
                    this.IsProcessingReconnection = false;
                    this.StopTimerReconnectWaitAnswer();

                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                    {
                        logConnection += " -PacketProcessor async_connection_error_request";
                    }

                    LogPayload(AsmoLogger.Severity.Error, true, packetReceived.payload.request_number, packetReceived.payload.async_connection_error_request);
                    if (AsyncConnectionErrorEvent != null)
                    {
                        EventManager.Instance.QueueEvent(AsyncConnectionErrorEvent, packetReceived.payload.async_connection_error_request);
                    }
                }
                else
                {
                    // Game creation, invitation answers, presence updates and required actions
                    // follow, each logged at Info severity and queued to its matching event.
                    if (packetReceived.payload.game_created_request != null)
                    {
                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                        {
                            logConnection += " -PacketProcessor game_created_request";
                        }

                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_created_request);
                        if (GameCreatedEvent != null)
                        {
                            EventManager.Instance.QueueEvent(GameCreatedEvent, packetReceived.payload.game_created_request);
                        }
                    }
                    else
                    {
                        if (packetReceived.payload.invitation_answered_request != null)
                        {
                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                            {
                                logConnection += " -PacketProcessor invitation_answered_request";
                            }

                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.invitation_answered_request);
                            if (InvitationAnsweredEvent != null)
                            {
                                EventManager.Instance.QueueEvent(InvitationAnsweredEvent, packetReceived.payload.invitation_answered_request);
                            }
                        }
                        else
                        {
                            if (packetReceived.payload.player_presence_update_request != null)
                            {
                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                {
                                    logConnection += " -PacketProcessor player_presence_update_request";
                                }

                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.player_presence_update_request);
                                if (PlayerPresenceUpdatedEvent != null)
                                {
                                    EventManager.Instance.QueueEvent(PlayerPresenceUpdatedEvent, packetReceived.payload.player_presence_update_request);
                                }
                            }
                            else
                            {
                                if (packetReceived.payload.action_required_request != null)
                                {
                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                    {
                                        logConnection += " -PacketProcessor action_required_request";
                                    }

                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.action_required_request);
                                    if (ActionRequiredEvent != null)
                                    {
                                        EventManager.Instance.QueueEvent(ActionRequiredEvent, packetReceived.payload.action_required_request);
                                    }
                                }
                                else
                                {
                                    // Status reports are tested before lobby and player info. This
                                    // branch adds no debug text to logConnection.
                                    if (packetReceived.payload.game_status_report_request != null)
                                    {
                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_status_report_request);
                                        if (GameStatusReportEvent != null)
                                        {
                                            // Each report in the list gets its own
                                            // GameStatusReportEvent, queued in list order.
                                            foreach (StatusReport statusReport in packetReceived.payload.game_status_report_request.reports)
                                            {
                                                EventManager.Instance.QueueEvent(GameStatusReportEvent, statusReport);
                                            }                                       
                                        }
                                        // The whole list is queued once more for
                                        // GameStatusReportAllEvent, but only when it is non-null
                                        // and holds at least one report.
                                        if (GameStatusReportAllEvent != null && packetReceived.payload.game_status_report_request.reports != null && packetReceived.payload.game_status_report_request.reports.Count > 0)
                                        {
                                            EventManager.Instance.QueueEvent(GameStatusReportAllEvent, packetReceived.payload.game_status_report_request.reports);
                                        }
                                    }
                                    else
                                    {
                                        // Lobby player info adds no debug text to logConnection,
                                        // unlike the player info branch just below.
                                        if (packetReceived.payload.lobby_player_info_request != null)
                                        {
                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_player_info_request);
                                            if (LobbyPlayerInfoEvent != null)
                                            {
                                                EventManager.Instance.QueueEvent(LobbyPlayerInfoEvent, packetReceived.payload.lobby_player_info_request);
                                            }
                                        }
                                        else
                                        {
                                            if (packetReceived.payload.player_info_request != null)
                                            {
                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                {
                                                    logConnection += " -PacketProcessor player_info_request";
                                                }

                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.player_info_request);
                                                if (PlayerInfoEvent != null)
                                                {
                                                    EventManager.Instance.QueueEvent(PlayerInfoEvent, packetReceived.payload.player_info_request);
                                                }
                                            }
                                            else
                                            {
                                                // Pings received from the server are neither logged
                                                // nor added to logConnection, unlike most other
                                                // payloads.
                                                if (packetReceived.payload.ping_request != null)
                                                {
                                                    if (PingEvent != null)
                                                    {
                                                        EventManager.Instance.QueueEvent(PingEvent, packetReceived.payload.ping_request);
                                                    }
                                                }
                                                else
                                                {
                                                    if (packetReceived.payload.async_buddy_list_content_request != null)
                                                    {
                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                        {
                                                            logConnection += " -PacketProcessor async_buddy_list_content_request";
                                                        }

                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_buddy_list_content_request);
                                                        if (AsyncBuddyListContentEvent != null)
                                                        {
                                                            EventManager.Instance.QueueEvent(AsyncBuddyListContentEvent, packetReceived.payload.async_buddy_list_content_request);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Committed actions, player replacement and game
                                                        // abort follow, each logged at Info severity.
                                                        if (packetReceived.payload.action_commited_request != null)
                                                        {
                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                            {
                                                                logConnection += " -PacketProcessor action_commited_request";
                                                            }

                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.action_commited_request);
                                                            if (ActionCommitedEvent != null)
                                                            {
                                                                EventManager.Instance.QueueEvent(ActionCommitedEvent, packetReceived.payload.action_commited_request);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (packetReceived.payload.player_replaced_request != null)
                                                            {
                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                {
                                                                    logConnection += " -PacketProcessor player_replaced_request";
                                                                }

                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.player_replaced_request);
                                                                if (PlayerReplacedEvent != null)
                                                                {
                                                                    EventManager.Instance.QueueEvent(PlayerReplacedEvent, packetReceived.payload.player_replaced_request);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (packetReceived.payload.game_aborted_request != null)
                                                                {
                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                    {
                                                                        logConnection += " -PacketProcessor game_aborted_request";
                                                                    }

                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_aborted_request);
                                                                    if (GameAbortedEvent != null)
                                                                    {
                                                                        EventManager.Instance.QueueEvent(GameAbortedEvent, packetReceived.payload.game_aborted_request);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (packetReceived.payload.player_timeout_request != null)
                                                                    {
                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                        {
                                                                            logConnection += " -PacketProcessor player_timeout_request";
                                                                        }

                                                                        // Player timeouts are logged at Warning severity.
                                                                        LogPayload(AsmoLogger.Severity.Warning, true, packetReceived.payload.request_number, packetReceived.payload.player_timeout_request);
                                                                        if (PlayerTimeoutEvent != null)
                                                                        {
                                                                            EventManager.Instance.QueueEvent(PlayerTimeoutEvent, packetReceived.payload.player_timeout_request);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        if (packetReceived.payload.error_request != null)
                                                                        {
                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                            {
                                                                                logConnection += " -PacketProcessor error_request";
                                                                            }

                                                                            // Server errors are logged at Error severity before
                                                                            // ErrorEvent is queued.
                                                                            LogPayload(AsmoLogger.Severity.Error, true, packetReceived.payload.request_number, packetReceived.payload.error_request);
                                                                            if (ErrorEvent != null)
                                                                            {
                                                                                EventManager.Instance.QueueEvent(ErrorEvent, packetReceived.payload.error_request);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // Client data, game outcome and forfeit branches
                                                                            // follow the same pattern at Info severity.
                                                                            if (packetReceived.payload.client_data_request != null)
                                                                            {
                                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                {
                                                                                    logConnection += " -PacketProcessor client_data_request";
                                                                                }

                                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.client_data_request);
                                                                                if (ClientDataEvent != null)
                                                                                {
                                                                                    EventManager.Instance.QueueEvent(ClientDataEvent, packetReceived.payload.client_data_request);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (packetReceived.payload.game_outcome_request != null)
                                                                                {
                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                    {
                                                                                        logConnection += " -PacketProcessor game_outcome_request";
                                                                                    }

                                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_outcome_request);
                                                                                    if (GameOutcomeEvent != null)
                                                                                    {
                                                                                        EventManager.Instance.QueueEvent(GameOutcomeEvent, packetReceived.payload.game_outcome_request);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (packetReceived.payload.game_forfeited_request != null)
                                                                                    {
                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                        {
                                                                                            logConnection += " -PacketProcessor game_forfeited_request";
                                                                                        }

                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_forfeited_request);
                                                                                        if (GameForfeitedEvent != null)
                                                                                        {
                                                                                            EventManager.Instance.QueueEvent(GameForfeitedEvent, packetReceived.payload.game_forfeited_request);
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // The lobby group starts here: entered, player list,
                                                                                        // game list and exited.
                                                                                        if (packetReceived.payload.lobby_entered_request != null)
                                                                                        {
                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                            {
                                                                                                logConnection += " -PacketProcessor lobby_entered_request";
                                                                                            }

                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_entered_request);
                                                                                            if (LobbyEnteredEvent != null)
                                                                                            {
                                                                                                EventManager.Instance.QueueEvent(LobbyEnteredEvent, packetReceived.payload.lobby_entered_request);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (packetReceived.payload.lobby_player_list_request != null)
                                                                                            {
                                                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                {
                                                                                                    logConnection += " -PacketProcessor lobby_player_list_request";
                                                                                                }

                                                                                                // Lobby lists are logged at Debug severity. The
                                                                                                // compressed list is inflated only when a handler is
                                                                                                // subscribed.
                                                                                                LogPayload(AsmoLogger.Severity.Debug, true, packetReceived.payload.request_number, packetReceived.payload.lobby_player_list_request);
                                                                                                if (LobbyPlayerListEvent != null)
                                                                                                {                                                                                                                                                                    
                                                                                                    // The inflated array is turned into a List because
                                                                                                    // the event carries List<SmallPlayer>.
                                                                                                    SmallPlayer[] smallPlayers = this.GetObjectFromDeflateDatas<SmallPlayer[]>(packetReceived.payload.lobby_player_list_request.player_list);                                                                                                      
                                                                                                    EventManager.Instance.QueueEvent(LobbyPlayerListEvent, smallPlayers.ToList());
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (packetReceived.payload.lobby_game_list_request != null)
                                                                                                {
                                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                    {
                                                                                                        logConnection += " -PacketProcessor lobby_game_list_request";
                                                                                                    }

                                                                                                    LogPayload(AsmoLogger.Severity.Debug, true, packetReceived.payload.request_number, packetReceived.payload.lobby_game_list_request);
                                                                                                    if (LobbyGameListEvent != null)
                                                                                                    {                                                                                                           
                                                                                                        // The game list is inflated straight into a
                                                                                                        // GameList, the type the event carries.
                                                                                                        GameList inflatedGameList = this.GetObjectFromDeflateDatas<GameList>(packetReceived.payload.lobby_game_list_request.game_list);
                                                                                                        EventManager.Instance.QueueEvent(LobbyGameListEvent, inflatedGameList);
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (packetReceived.payload.lobby_exited_request != null)
                                                                                                    {
                                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                        {
                                                                                                            logConnection += " -PacketProcessor lobby_exited_request";
                                                                                                        }

                                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_exited_request);
                                                                                                        if (LobbyExitedEvent != null)
                                                                                                        {
                                                                                                            EventManager.Instance.QueueEvent(LobbyExitedEvent, packetReceived.payload.lobby_exited_request);
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Chat messages and chat history follow, then the
                                                                                                        // ignore list and lobby game creation, join denial,
                                                                                                        // new player and player leaving.
                                                                                                        if (packetReceived.payload.client_chat_request != null)
                                                                                                        {
                                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                            {
                                                                                                                logConnection += " -PacketProcessor client_chat_request";
                                                                                                            }

                                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.client_chat_request);
                                                                                                            if (ClientChatEvent != null)
                                                                                                            {
                                                                                                                EventManager.Instance.QueueEvent(ClientChatEvent, packetReceived.payload.client_chat_request);
                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (packetReceived.payload.client_chat_history_request != null)
                                                                                                            {
                                                                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                {
                                                                                                                    logConnection += " -PacketProcessor client_chat_history_request";
                                                                                                                }

                                                                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.client_chat_history_request);
                                                                                                                if (ClientChatHistoryEvent != null)
                                                                                                                {
                                                                                                                    EventManager.Instance.QueueEvent(ClientChatHistoryEvent, packetReceived.payload.client_chat_history_request);
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if (packetReceived.payload.async_ignore_list_content_request != null)
                                                                                                                {
                                                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                    {
                                                                                                                        logConnection += " -PacketProcessor async_ignore_list_content_request";
                                                                                                                    }

                                                                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_ignore_list_content_request);
                                                                                                                    if (AsyncIgnoreListContentEvent != null)
                                                                                                                    {
                                                                                                                        EventManager.Instance.QueueEvent(AsyncIgnoreListContentEvent, packetReceived.payload.async_ignore_list_content_request);
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if (packetReceived.payload.lobby_game_created_request != null)
                                                                                                                    {
                                                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                        {
                                                                                                                            logConnection += " -PacketProcessor lobby_game_created_request";
                                                                                                                        }

                                                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_game_created_request);
                                                                                                                        if (LobbyGameCreatedEvent != null)
                                                                                                                        {
                                                                                                                            EventManager.Instance.QueueEvent(LobbyGameCreatedEvent, packetReceived.payload.lobby_game_created_request);
                                                                                                                        }
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if (packetReceived.payload.lobby_join_denied_request != null)
                                                                                                                        {
                                                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                            {
                                                                                                                                logConnection += " -PacketProcessor lobby_join_denied_request";
                                                                                                                            }

                                                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_join_denied_request);
                                                                                                                            if (LobbyJoinDeniedEvent != null)
                                                                                                                            {
                                                                                                                                EventManager.Instance.QueueEvent(LobbyJoinDeniedEvent, packetReceived.payload.lobby_join_denied_request);
                                                                                                                            }
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if (packetReceived.payload.lobby_new_player_request != null)
                                                                                                                            {
                                                                                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                {
                                                                                                                                    logConnection += " -PacketProcessor lobby_new_player_request";
                                                                                                                                }

                                                                                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_new_player_request);
                                                                                                                                if (LobbyNewPlayerEvent != null)
                                                                                                                                {
                                                                                                                                    EventManager.Instance.QueueEvent(LobbyNewPlayerEvent, packetReceived.payload.lobby_new_player_request);
                                                                                                                                }
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                if (packetReceived.payload.lobby_player_left_game_request != null)
                                                                                                                                {
                                                                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                    {
                                                                                                                                        logConnection += " -PacketProcessor lobby_player_left_game_request";
                                                                                                                                    }

                                                                                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.lobby_player_left_game_request);
                                                                                                                                    if (LobbyPlayerLeftGameEvent != null)
                                                                                                                                    {
                                                                                                                                        EventManager.Instance.QueueEvent(LobbyPlayerLeftGameEvent, packetReceived.payload.lobby_player_left_game_request);
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    if (packetReceived.payload.client_chat_blocked_request != null)
                                                                                                                                    {
                                                                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                        {
                                                                                                                                            logConnection += " -PacketProcessor client_chat_blocked_request";
                                                                                                                                        }

                                                                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.client_chat_blocked_request);
                                                                                                                                        if (ClientChatBlockedEvent != null)
                                                                                                                                        {
                                                                                                                                            EventManager.Instance.QueueEvent(ClientChatBlockedEvent, packetReceived.payload.client_chat_blocked_request);
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {
                                                                                                                                        // Server statistics add no debug text to
                                                                                                                                        // logConnection.
                                                                                                                                        if (packetReceived.payload.server_statistics_request != null)
                                                                                                                                        {
                                                                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.server_statistics_request);
                                                                                                                                            if (ServerStatisticsEvent != null)
                                                                                                                                            {
                                                                                                                                                EventManager.Instance.QueueEvent(ServerStatisticsEvent, packetReceived.payload.server_statistics_request);
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {
                                                                                                                                            // Device unlinking and buddy presence, addition and
                                                                                                                                            // removal follow, each at Info severity.
                                                                                                                                            if (packetReceived.payload.async_device_unlinked_request != null)
                                                                                                                                            {
                                                                                                                                                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                    && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                {
                                                                                                                                                    logConnection += " -PacketProcessor async_device_unlinked_request";
                                                                                                                                                }

                                                                                                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_device_unlinked_request);
                                                                                                                                                if (AsyncDeviceUnlinkedEvent != null)
                                                                                                                                                {
                                                                                                                                                    EventManager.Instance.QueueEvent(AsyncDeviceUnlinkedEvent, packetReceived.payload.async_device_unlinked_request);
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {
                                                                                                                                                if (packetReceived.payload.async_buddy_presence_partial_update_request != null)
                                                                                                                                                {
                                                                                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                    {
                                                                                                                                                        logConnection += " -PacketProcessor async_buddy_presence_partial_update_request";
                                                                                                                                                    }

                                                                                                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_buddy_presence_partial_update_request);
                                                                                                                                                    if (AsyncBuddyPresencePartialUpdateEvent != null)
                                                                                                                                                    {
                                                                                                                                                        EventManager.Instance.QueueEvent(AsyncBuddyPresencePartialUpdateEvent, packetReceived.payload.async_buddy_presence_partial_update_request);
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                {
                                                                                                                                                    if (packetReceived.payload.async_buddy_added_request != null)
                                                                                                                                                    {
                                                                                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                        {
                                                                                                                                                            logConnection += " -PacketProcessor async_buddy_added_request";
                                                                                                                                                        }

                                                                                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_buddy_added_request);
                                                                                                                                                        if (AsyncBuddyAddedEvent != null)
                                                                                                                                                        {
                                                                                                                                                            EventManager.Instance.QueueEvent(AsyncBuddyAddedEvent, packetReceived.payload.async_buddy_added_request);
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                    {
                                                                                                                                                        if (packetReceived.payload.async_buddy_removed_request != null)
                                                                                                                                                        {
                                                                                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                            {
                                                                                                                                                                logConnection += " -PacketProcessor async_buddy_removed_request";
                                                                                                                                                            }

                                                                                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_buddy_removed_request);
                                                                                                                                                            if (AsyncBuddyRemovedEvent != null)
                                                                                                                                                            {
                                                                                                                                                                EventManager.Instance.QueueEvent(AsyncBuddyRemovedEvent, packetReceived.payload.async_buddy_removed_request);
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {
                                                                                                                                                            // Clock status adds no debug text to logConnection.
                                                                                                                                                            if (packetReceived.payload.clocks_status_request != null)
                                                                                                                                                            {
                                                                                                                                                                LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.clocks_status_request);
                                                                                                                                                                if (ClocksStatusEvent != null)
                                                                                                                                                                {
                                                                                                                                                                    EventManager.Instance.QueueEvent(ClocksStatusEvent, packetReceived.payload.clocks_status_request);
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                            {
                                                                                                                                                                // Ignore-list additions and removals and game
                                                                                                                                                                // observation are the last fields tested.
                                                                                                                                                                if (packetReceived.payload.async_ignore_added_request != null)
                                                                                                                                                                {
                                                                                                                                                                    if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                                        && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                                    {
                                                                                                                                                                        logConnection += " -PacketProcessor async_ignore_added_request";
                                                                                                                                                                    }

                                                                                                                                                                    LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_ignore_added_request);
                                                                                                                                                                    if (AsyncIgnoreAddedEvent != null)
                                                                                                                                                                    {
                                                                                                                                                                        EventManager.Instance.QueueEvent(AsyncIgnoreAddedEvent, packetReceived.payload.async_ignore_added_request);
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                                else
                                                                                                                                                                {
                                                                                                                                                                    if (packetReceived.payload.async_ignore_removed_request != null)
                                                                                                                                                                    {
                                                                                                                                                                        if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                                            && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                                        {
                                                                                                                                                                            logConnection += " -PacketProcessor async_ignore_removed_request";
                                                                                                                                                                        }

                                                                                                                                                                        LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.async_ignore_removed_request);
                                                                                                                                                                        if (AsyncIgnoreRemovedEvent != null)
                                                                                                                                                                        {
                                                                                                                                                                            EventManager.Instance.QueueEvent(AsyncIgnoreRemovedEvent, packetReceived.payload.async_ignore_removed_request);
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                    {
                                                                                                                                                                        if (packetReceived.payload.game_observed_request != null)
                                                                                                                                                                        {
                                                                                                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                                            {
                                                                                                                                                                                logConnection += " -PacketProcessor game_observed_request";
                                                                                                                                                                            }

                                                                                                                                                                            LogPayload(AsmoLogger.Severity.Info, true, packetReceived.payload.request_number, packetReceived.payload.game_observed_request);
                                                                                                                                                                            if (GameObservedEvent != null)
                                                                                                                                                                            {
                                                                                                                                                                                EventManager.Instance.QueueEvent(GameObservedEvent, packetReceived.payload.game_observed_request);
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                        else
                                                                                                                                                                        {
                                                                                                                                                                            // A packet with none of the tested fields set is
                                                                                                                                                                            // only logged, together with its request_number.
                                                                                                                                                                            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                                                                                                                                                                                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager)
                                                                                                                                                                            {
                                                                                                                                                                                logConnection += " -PacketProcessor Message unknown";
                                                                                                                                                                            }

                                                                                                                                                                            AsmoLogger.Debug(DebugModuleName, "Message unknown id : " + packetReceived.payload.request_number);
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The collected branch names are printed once per packet, and only when both debug
            // switches are on and at least one branch added text.
            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog
                && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogVelsavikManager
                && !String.IsNullOrEmpty(logConnection))
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::PacketProcessor: " + logConnection);
            }
        }

        /////////////////////
        // AUTHENTICATION ///
        /////////////////////

        public void AuthenticateUser(string login, string password, Session session, Devices.Type deviceType, byte[] deviceToken)
        {
            // Saves the sign-in inputs for later reconnects and then sends a password sign-in. The
            // password itself is not kept, only its digest.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AuthenticateUser login" + login);
            }

            this._lastUserName = login;

            // The digest is MD5 over the password's ASCII bytes, written as uppercase hex with no
            // separators: BitConverter.ToString gives pairs such as "5F-4D-…", and removing the
            // dashes leaves 32 characters. Characters outside ASCII become '?' before hashing.
            MD5 md5               = MD5.Create();
            var passwordBytes     = Encoding.ASCII.GetBytes(password);
            _lastPasswordMD5      = BitConverter.ToString(md5.ComputeHash(passwordBytes)).Replace("-", string.Empty);
            _lastSession          = session;
            _lastDeviceType       = deviceType;
            _lastDeviceToken      = deviceToken;

            AuthenticateUser();
        }

        /// <summary>
        /// Builds and sends the password sign-in from the saved fields, and the reconnect path uses
        /// it when no token was saved. Any exception, including SendToServer's not-connected error,
        /// is only logged.
        /// </summary>
        private void AuthenticateUser()
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AuthenticateUser with the saved parameters");
            }

            try
            {
                Packet packetToSend = new Packet();
                packetToSend.payload = new global::com.zenmerix.@async.Message();
                // The sign-in uses request number 400, and the token variants reuse it with
                // partner_token in place of pass.
                packetToSend.payload.request_number = 400;
                packetToSend.payload.async_auth_request = new AsyncAuthRequest();
                packetToSend.payload.async_auth_request.name = _lastUserName;
                packetToSend.payload.async_auth_request.pass = _lastPasswordMD5;
                packetToSend.payload.async_auth_request.game_type = this._networkParameters.GameType;
                packetToSend.payload.async_auth_request.session = _lastSession;

                // The device block is sent only when a device token was saved.
                if (this._lastDeviceToken != null)
                {
                    packetToSend.payload.async_auth_request.device = new DeviceType();
                    packetToSend.payload.async_auth_request.device.type  = _lastDeviceType;
                    packetToSend.payload.async_auth_request.device.token = _lastDeviceToken;
                }

                object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

                // Logged directly rather than through LogPayload so the message can carry the "(by
                // password)" suffix. pass and partner_token are kept out of the log.
                var excludedSecretFields = new HashSet<string>
                {
                    "pass",
                    "partner_token",
                };

                var requestHashtable = Reflection.HashtableFromObject(request, excludedSecretFields);

                string requestType = ServerConnection.GetRequestType(request);

                var logMessage = ServerConnection.GetLogMessageFromPayload(
                    packetToSend.payload.request_number,
                    requestType
                );

                AsmoLogger.Info("AsyncServer.sender", logMessage + " (by password)", requestHashtable);

                SendToServer(packetToSend);
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::AuthenticateUser::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        /// <summary>
        /// Token sign-in from the saved fields, used by the reconnect path when _lastOAuthToken is
        /// not empty. The packet is built outside the try, so only logging and sending are guarded.
        /// </summary>
        public void AuthenticateUserByToken()
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection::AuthenticateUserByToken no inputs");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 400;
            packetToSend.payload.async_auth_request = new AsyncAuthRequest();
            packetToSend.payload.async_auth_request.name = _lastUserName;
            packetToSend.payload.async_auth_request.game_type = this._networkParameters.GameType;

            // The token goes into partner_token.sessionToken. No pass and no session are sent.
            packetToSend.payload.async_auth_request.partner_token = new PartnerToken();
            packetToSend.payload.async_auth_request.partner_token.sessionToken = _lastOAuthToken;

            if (this._lastDeviceToken != null)
            {
                packetToSend.payload.async_auth_request.device = new DeviceType();
                packetToSend.payload.async_auth_request.device.type  = _lastDeviceType;
                packetToSend.payload.async_auth_request.device.token = _lastDeviceToken;
            }

            try
            {
                object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

                var excludedSecretFields = new HashSet<string>
                {
                    "pass",
                    "partner_token",
                };

                var requestHashtable = Reflection.HashtableFromObject(request, excludedSecretFields);

                string requestType = ServerConnection.GetRequestType(request);

                var logMessage = ServerConnection.GetLogMessageFromPayload(
                    packetToSend.payload.request_number,
                    requestType
                );

                AsmoLogger.Info("AsyncServer.sender", logMessage + " (by token)", requestHashtable);

                SendToServer(packetToSend);
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
            }
        }

        /// <summary>
        /// Saves login, device and token for reconnects, then sends the same token sign-in as the
        /// overload without parameters. The saved password digest and session are left as they
        /// were.
        /// </summary>
        public void AuthenticateUserByToken(string login, string oauthToken, Devices.Type deviceType, byte[] deviceToken)
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AuthenticateUserByToken");
            }

            this._lastUserName    = login;
            this._lastDeviceType  = deviceType;
            this._lastDeviceToken = deviceToken;
            this._lastOAuthToken  = oauthToken;

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 400;
            packetToSend.payload.async_auth_request = new AsyncAuthRequest();
            packetToSend.payload.async_auth_request.name = _lastUserName;
            packetToSend.payload.async_auth_request.game_type = this._networkParameters.GameType;

            packetToSend.payload.async_auth_request.partner_token = new PartnerToken();
            packetToSend.payload.async_auth_request.partner_token.sessionToken = _lastOAuthToken;

            if (this._lastDeviceToken != null)
            {
                packetToSend.payload.async_auth_request.device = new DeviceType();
                packetToSend.payload.async_auth_request.device.type  = _lastDeviceType;
                packetToSend.payload.async_auth_request.device.token = _lastDeviceToken;
            }

            try
            {
                object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

                var excludedSecretFields = new HashSet<string>
                {
                    "pass",
                    "partner_token",
                };

                var requestHashtable = Reflection.HashtableFromObject(request, excludedSecretFields);

                string requestType = ServerConnection.GetRequestType(request);

                var logMessage = ServerConnection.GetLogMessageFromPayload(
                    packetToSend.payload.request_number,
                    requestType
                );

                AsmoLogger.Info("AsyncServer.sender", logMessage + " (by token)", requestHashtable);

                SendToServer(packetToSend);
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::AuthenticateUserByToken::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        /// <summary>
        /// Sends request 401 and, once it has been written, closes the connection and queues
        /// DisconnectedFromServerEvent. Below Connected there is nothing to close, so it returns at
        /// once.
        /// </summary>
        public void Disconnect()
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::Disconnect : ConnectionState = " + this.ConnectionState);
            }

            if (ConnectionState < ConnectionState.Connected)
            {
                return;
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 401;

            AsyncDisconnectRequest disconnect = new AsyncDisconnectRequest();

            packetToSend.payload.async_disconnect_request = disconnect;

            // Lowering Authenticated to Connected before sending stops pings. It also keeps the
            // zero-byte-read and internet-error handlers, which act only on Authenticated, from
            // starting a reconnect while the link closes.
            ConnectionState = ConnectionState.Connected;
            // The callback runs from SendCallback after the write completes. CloseConnection sets
            // NotConnected, so the read loop stops at its next callback.
            SendToServer(packetToSend, () =>
                {
                    // ===> Call back
                    this.CloseConnection();

                    if (this.DisconnectedFromServerEvent != null)
                    {
                        EventManager.Instance.QueueEvent(this.DisconnectedFromServerEvent);
                    }
                });
        }


        //////////
        // GAME //
        //////////

        public void CreateInvitationGame(global::com.zenmerix.@async.GameConfiguration gameConf, List<int> VelsaVikIds)
        {
            // Sends request 405 with the friend ids and the game configuration. Any exception,
            // including a not-connected one, is caught and logged here.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::CreateInvitationGame");
            }

            try
            {
                Packet packetToSend = new Packet();
                packetToSend.payload = new global::com.zenmerix.@async.Message();
                packetToSend.payload.request_number = 405;

                EngageGameWithFriendsRequest engageGameWithFriendRequest = new EngageGameWithFriendsRequest();
                packetToSend.payload.engage_game_with_friends_request = engageGameWithFriendRequest;

                engageGameWithFriendRequest.friends.AddRange(VelsaVikIds);
                engageGameWithFriendRequest.configuration = gameConf;
                object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

                LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
                SendToServer(packetToSend);
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::CreateInvitationGame::Exception call</color> <color=red>NOTHING</color>");
            }
        }

        // create a game by quick/online matching
        public void CreateOnlineGame(global::com.zenmerix.@async.GameConfiguration gameConf, string password)
        {
            // Sends request 607 to create a lobby game with an optional password. The field is
            // named password, so LogPayload keeps it out of the log.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::CreateOnlineGame rated:" + gameConf.rated);
            }

            try
            {
                Packet packetToSend = new Packet();
                packetToSend.payload = new global::com.zenmerix.@async.Message();
                packetToSend.payload.request_number = 607;

                LobbyCreateGameRequest createGameRequest = new LobbyCreateGameRequest();
                packetToSend.payload.lobby_create_game_request = createGameRequest;

                createGameRequest.configuration = gameConf;
                createGameRequest.password = password;
                object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

                LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
                SendToServer(packetToSend);
            }
            catch (Exception e)
            {
                AsmoLogger.LogException(e, DebugModuleName, AsmoLogger.Severity.Error);
                UnityEngine.Debug.LogError("<color=cyan>ServerConnection::CreateInvitationGame::Exception call</color> <color=red>NOTHING</color>");
            }
        }



        public void AcceptInvitation(long gameId)
        {
            // Answers an invitation with request 540 and accept set to true. There is no try here,
            // so SendToServer's not-connected exception reaches the caller.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AcceptInvitation gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 540;

            AnswerInvitationRequest answerInvitationRequest = new AnswerInvitationRequest();
            packetToSend.payload.answer_invitation_request = answerInvitationRequest;

            answerInvitationRequest.game_id = gameId;
            answerInvitationRequest.accept  = true;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void DeclineInvitation(long gameId)
        {
            // Sends the same request 540 as AcceptInvitation, with accept set to false.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::DeclineInvitation gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 540;

            AnswerInvitationRequest answerInvitationRequest = new AnswerInvitationRequest();
            packetToSend.payload.answer_invitation_request = answerInvitationRequest;

            answerInvitationRequest.game_id = gameId;
            answerInvitationRequest.accept  = false;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void WhatsNewPussycat(long? gameId = null)
        {
            // Sends request 511. game_id is set only when a value is given; otherwise the field
            // stays at its default.
            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 511;

            WhatsNewPussycatRequest whatsNewPussycatRequest = new WhatsNewPussycatRequest();
            packetToSend.payload.whats_new_pussycat_request = whatsNewPussycatRequest;

            if (gameId.HasValue)
            {
                whatsNewPussycatRequest.game_id = gameId.Value;
            }
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void CommitAction<T>(long gameId, int playerId, List<int> nextPlayers, T gameData) where T : GameStateBase
        {
            // Sends request 501 with the acting player, the players who act next and the
            // serialized game state. A null gameData leaves next_state null.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::CommitAction gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 501;

            CommitActionRequest commitActionRequest = new CommitActionRequest();
            packetToSend.payload.commit_action_request = commitActionRequest;

            commitActionRequest.game_id = gameId;
            commitActionRequest.player_id = playerId;
            commitActionRequest.next_player_ids.AddRange(nextPlayers);
            commitActionRequest.next_state = this.SeralizeData<T>(gameData);
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

		public void AddBuddy(int VelsavikId)
		{
			// Request 518 with operation ADD; RemoveBuddy sends the same request with REMOVE. Both
			// carry only the player id.
			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
			packetToSend.payload.request_number = 518;
			packetToSend.payload.async_buddy_management_request = new AsyncBuddyManagementRequest();
            packetToSend.payload.async_buddy_management_request.operation = AsyncBuddyManagementRequest.Operation.ADD;
			AsyncBuddy buddy = new AsyncBuddy();
			packetToSend.payload.async_buddy_management_request.buddy = buddy;

			buddy.player_id = VelsavikId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
			SendToServer(packetToSend);
		}

		public void RemoveBuddy(int VelsavikId)
		{
			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
			packetToSend.payload.request_number = 518;
			packetToSend.payload.async_buddy_management_request = new AsyncBuddyManagementRequest();
			packetToSend.payload.async_buddy_management_request.operation = AsyncBuddyManagementRequest.Operation.REMOVE;
			AsyncBuddy buddy = new AsyncBuddy();
			packetToSend.payload.async_buddy_management_request.buddy = buddy;

			buddy.player_id = VelsavikId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
			SendToServer(packetToSend);
		}

		public void AddToIgnore(int VelsavikId)
		{
			// Request 562 with operation ADD; RemoveFromIgnore sends the same request with REMOVE.
			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
			packetToSend.payload.request_number = 562;
			packetToSend.payload.async_ignore_management_request = new AsyncIgnoreManagementRequest();
            packetToSend.payload.async_ignore_management_request.operation = AsyncIgnoreManagementRequest.Operation.ADD;
			AsyncIgnore ignore = new AsyncIgnore();
			packetToSend.payload.async_ignore_management_request.ignore = ignore;

			ignore.player_id = VelsavikId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
			SendToServer(packetToSend);
		}

		public void RemoveFromIgnore(int VelsavikId)
		{
			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
			packetToSend.payload.request_number = 562;
			packetToSend.payload.async_ignore_management_request = new AsyncIgnoreManagementRequest();
			packetToSend.payload.async_ignore_management_request.operation = AsyncIgnoreManagementRequest.Operation.REMOVE;
			AsyncIgnore ignore = new AsyncIgnore();
			packetToSend.payload.async_ignore_management_request.ignore = ignore;

			ignore.player_id = VelsavikId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
			SendToServer(packetToSend);
		}

		public void AskPlayerInfoRequest(int playerId)
		{
			// Request 605 asks for one player's information by id.
			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
			packetToSend.payload.request_number = 605;
			packetToSend.payload.ask_player_info_request = new AskPlayerInfoRequest();
			packetToSend.payload.ask_player_info_request.player_id = playerId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);
            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);

            this.SendToServer(packetToSend);
		}

        public void PingToServer()
        {
            // Sends request 777 only when Authenticated; otherwise the call does nothing, so timer
            // ticks before sign-in or after Disconnect are skipped. Pings are not logged.
            if (this.ConnectionState == ConnectionState.Authenticated)
            {
                Packet packetToSend = new Packet();
                packetToSend.payload = new Message();
                packetToSend.payload.request_number = 777;

                PingRequest pingRequest = new PingRequest();
                packetToSend.payload.ping_request = pingRequest;

                // Seconds since the Unix epoch, truncated by the cast, so 1500000000.7 becomes
                // 1500000000.
                pingRequest.timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

                SendToServer(packetToSend);
            }
        }

        public void AsyncBuddyListRequest()
        {
            // Request 515 asks for the buddy list, and request 560 below asks for the ignore list.
            // Neither takes arguments.
            Packet packetToSend = new Packet();
            packetToSend.payload = new Message();
            packetToSend.payload.request_number = 515;
            packetToSend.payload.async_buddy_list_request = new AsyncBuddyListRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            this.SendToServer(packetToSend);
        }

        public void AsyncIgnoreListRequest()
        {
            Packet packetToSend = new Packet();
            packetToSend.payload = new Message();
            packetToSend.payload.request_number = 560;
            packetToSend.payload.async_ignore_list_request = new AsyncIgnoreListRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            this.SendToServer(packetToSend);
        }

     
        public void MultiCastDataRequest<T>(long gameId, List<int> playersId, T data) where T : IMessage
        {
            // Sends request 502 carrying serialized data to players of a game. A null playersId
            // adds no recipients, and null data is sent as null.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::MultiCastDataRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 502;

            MulticastDataRequest multicastDataRequest = new MulticastDataRequest();
            packetToSend.payload.multicast_data_request = multicastDataRequest;

            multicastDataRequest.game_id = gameId;

            if(playersId != null)
            {
                multicastDataRequest.recipient_ids.AddRange(playersId);
            }

            multicastDataRequest.data = this.SeralizeData<T>(data);
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }
        

        public void GameOverRequest<T>(long gameId, List<RentaBex.Common.Plugin.Utils.Tuple<int, int>> playersWinnerOrderedAndScore, T gameData, bool isRanked) where T : GameStateBase
        {
            // Sends request 507 with the final scores. List order gives the rank, starting at 1,
            // and each entry whose score equals the first entry's score is marked as a winner.
            // Example: (7, 50), (3, 50), (9, 40) gives ranks 1, 2 and 3, with players 7 and 3 as
            // winners.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 507;

            GameOverRequest gameOverRequest = new GameOverRequest();
            gameOverRequest.game_id = gameId;
            gameOverRequest.data = this.SeralizeData<T>(gameData);
            gameOverRequest.is_ranked = isRanked;

            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest isRanked:" + isRanked);
            }

            // An empty list sends no scores. Index 0 is read only inside the loop, so it is never
            // read for an empty list.
            for (int i=0; i<playersWinnerOrderedAndScore.Count; i++)
            {
                FinalScore finalScore = new FinalScore();
                finalScore.game_rank  = (i+1);
                finalScore.player_id  = playersWinnerOrderedAndScore[i].Item1;
                finalScore.game_score = playersWinnerOrderedAndScore[i].Item2;

                // Players tied with the top score are all winners, but they still get distinct
                // ranks from their list positions.
                if (playersWinnerOrderedAndScore[i].Item2 == playersWinnerOrderedAndScore[0].Item2)
                {
                    finalScore.winner = true;
                }

                if (ApplicationManager.useDebugLog)
                {
                    UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest rank:"      + finalScore.game_rank);
                    UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest player_id:" + finalScore.player_id);
                    UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest game_score:" + finalScore.game_score);
                    UnityEngine.Debug.Log("ONLINE ServerConnection::GameOverRequest winner:"     + finalScore.winner);
                }

                gameOverRequest.finalScores.Add(finalScore);
            }

            packetToSend.payload.game_over_request = gameOverRequest;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }


        public void GameOutcomeConfirmationRequest(long gameId, int playerId)
        {
            // Request 522 confirms one player's game outcome.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::GameOutcomeConfirmationRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 522;

            packetToSend.payload.game_outcome_confirmation_request = new GameOutcomeConfirmationRequest();
            packetToSend.payload.game_outcome_confirmation_request.game_id   = gameId;
            packetToSend.payload.game_outcome_confirmation_request.player_id = playerId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void GameForfeitRequest(long gameId)
        {
            // Request 513 forfeits the game.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::GameForfeitRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 513;

            packetToSend.payload.game_forfeit_request = new GameForfeitRequest();
            packetToSend.payload.game_forfeit_request.game_id = gameId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void LeaveSyncGameRequest(long gameId)
        {
            // Request 538 leaves a synchronous game, and request 539 below resumes one; both carry
            // only the game id.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("<color=red>ONLINE ServerConnection::LeaveSyncGameRequest gameId:" + gameId + "</color>");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 538;
            packetToSend.payload.leave_sync_game_request = new LeaveSyncGameRequest();
            packetToSend.payload.leave_sync_game_request.game_id = gameId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

         public void ResumeSyncGameRequest(long gameId)
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::ResumeSyncGameRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 539;
            packetToSend.payload.resume_sync_game_request = new ResumeSyncGameRequest();
            packetToSend.payload.resume_sync_game_request.game_id = gameId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void SwitchedToGameRequest(long? gameId = null)
        {
            // Sends request 534, leaving game_id unset when no id is given. The debug line reads
            // the GameManager singleton, so that singleton must exist whenever debug logging is
            // on.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log(UnityEngine.Time.frameCount.ToString() + MonoSingleton<GameManager>.Instance.GetGameID() + " <color=red>ONLINE ServerConnection::SwitchedToGameRequest gameId:" + gameId + "</color>");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 534;
            packetToSend.payload.switched_to_game_request = new SwitchedToGameRequest();

            if (gameId != null)
            {
                packetToSend.payload.switched_to_game_request.game_id = gameId.Value;
            }
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void EnterLobbyRequest()
        {
            // Request 600 enters the lobby, and request 602 below exits it.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::EnterLobbyRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 600;
            packetToSend.payload.enter_lobby_request = new EnterLobbyRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void ExitLobbyRequest()
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::ExitLobbyRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 602;
            packetToSend.payload.exit_lobby_request = new ExitLobbyRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void MultiCastChatRequest(string chat, long? gameId = null)
        {
            // Sends request 524 with chat text. game_id is set only when gameId is given.
            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 524;
            packetToSend.payload.multicast_chat_request = new MulticastChatRequest();

            if (gameId != null)
            {
                packetToSend.payload.multicast_chat_request.game_id = gameId.Value;
            }

            packetToSend.payload.multicast_chat_request.text = chat;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void GetChatHistoryRequest(long? gameId = null)
        {
            // Request 535 asks for chat history, with game_id set only when gameId is given.
            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 535;
            packetToSend.payload.get_chat_history_request = new GetChatHistoryRequest();

            if (gameId != null)
            {
                packetToSend.payload.get_chat_history_request.game_id = gameId.Value;
            }
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void LobbyJoinGameRequest(long gameId, string password = "", byte[] userData = null)
        {
            // Sends request 610 to join a lobby game. password defaults to an empty string and
            // userData may be null; both are passed on as given, and LogPayload keeps password out
            // of the log.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::LobbyJoinGameRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 610;
            packetToSend.payload.lobby_join_game_request = new LobbyJoinGameRequest();
            packetToSend.payload.lobby_join_game_request.game_id = gameId;
            packetToSend.payload.lobby_join_game_request.password = password;
            packetToSend.payload.lobby_join_game_request.user_data = userData;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void LobbyLeaveGameRequest(long gameId)
        {
            // Request 613 leaves a lobby game.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::LobbyLeaveGameRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 613;
            packetToSend.payload.lobby_leave_game_request = new LobbyLeaveGameRequest();
            packetToSend.payload.lobby_leave_game_request.game_id = gameId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void GameAbortedConfirmationRequest(long gameId, int playerId)
        {
            // Request 531 confirms one player's view of an aborted game.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::GameAbortedConfirmationRequest gameId:" + gameId);
            }

			Packet packetToSend = new Packet();
			packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 531;
            packetToSend.payload.game_aborted_confirmation_request = new GameAbortedConfirmationRequest();
            packetToSend.payload.game_aborted_confirmation_request.game_id = gameId;
            packetToSend.payload.game_aborted_confirmation_request.player_id = playerId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void AsyncUnlinkDeviceRequest(Devices.Type deviceType, byte[] deviceToken)
        {
            // Request 412 unlinks a device. Unlike the sign-in, it always sends the device block,
            // even when the token is null.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AsyncUnlinkDeviceRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 412;
            packetToSend.payload.async_unlink_device_request = new AsyncUnlinkDeviceRequest();
            packetToSend.payload.async_unlink_device_request.device = new DeviceType();
            packetToSend.payload.async_unlink_device_request.device.type  = deviceType;
            packetToSend.payload.async_unlink_device_request.device.token = deviceToken;

            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }


        public void AskServerStatisticsRequest(bool subscribe)
        {
            // Request 408 asks for server statistics, with subscribe passed through unchanged.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::AskServerStatisticsRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 408;
            packetToSend.payload.ask_server_statistics_request = new AskServerStatisticsRequest();
            packetToSend.payload.ask_server_statistics_request.subscribe = subscribe;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void RegisterPresenceRequest(List<int> playerIds)
        {
            // Request 527 registers presence for the listed players, and request 528 below
            // unregisters them.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::RegisterPresenceRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 527;
            packetToSend.payload.register_presence_request = new RegisterPresenceRequest();
            packetToSend.payload.register_presence_request.player_ids.AddRange(playerIds);
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void UnregisterPresenceRequest(List<int> playerIds)
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::UnregisterPresenceRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 528;
            packetToSend.payload.unregister_presence_request = new UnregisterPresenceRequest();
            packetToSend.payload.unregister_presence_request.player_ids.AddRange(playerIds);
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void SubscribePresenceServiceRequest()
        {
            // Request 532 subscribes to the presence service, and request 533 below unsubscribes.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::SubscribePresenceServiceRequest");
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 532;
            packetToSend.payload.subscribe_presence_service_request = new SubscribePresenceServiceRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void UnsubscribePresenceServiceRequest()
        {
            // Unlike the other request methods, it returns quietly below Connected instead of
            // letting SendToServer throw. Its debug check also allows a missing ApplicationManager
            // instance.
            if (MonoSingleton<ApplicationManager>.Instance != null && MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::UnsubscribePresenceServiceRequest");
            }

            if (ConnectionState < ConnectionState.Connected)
            {
                return;
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 533;
            packetToSend.payload.unsubscribe_presence_service_request = new UnsubscribePresenceServiceRequest();
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void GetClocksRequest(long gameId)
        {
            // Request 546 asks for a game's clocks.
            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 546;
            packetToSend.payload.get_clocks_request = new GetClocksRequest();
            packetToSend.payload.get_clocks_request.game_id = gameId;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void StartObserveGameRequest(long gameId, int observer, long session)
        {
            // Request 650 starts observing a game, with the observer id and session; request 651
            // below stops observing it with the game id and session.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::StartObserveGameRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 650;
            packetToSend.payload.start_observe_game_request = new StartObserveGameRequest();
            packetToSend.payload.start_observe_game_request.game_id          = gameId;
            packetToSend.payload.start_observe_game_request.observer         = observer;
            packetToSend.payload.start_observe_game_request.observer_session = session;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void StopObserveGameRequest(long gameId, long session)
        {
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::StopObserveGameRequest gameId:" + gameId);
            }

            Packet packetToSend = new Packet();
            packetToSend.payload = new global::com.zenmerix.@async.Message();
            packetToSend.payload.request_number = 651;
            packetToSend.payload.stop_observe_game_request = new StopObserveGameRequest();
            packetToSend.payload.stop_observe_game_request.game_id = gameId;
            packetToSend.payload.stop_observe_game_request.session = session;
            object request = AsyncMessageHelper.GetRequestByMessage(packetToSend.payload);

            LogPayload(AsmoLogger.Severity.Info, false, packetToSend.payload.request_number, request);
            SendToServer(packetToSend);
        }

        public void Dispose()
        {
            // Ends background activity: it sets IsQuitting so later sends are dropped, unhooks and
            // disposes the ping timer, ends any reconnect cycle, and removes the handlers the
            // constructor added.
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("ONLINE ServerConnection::Dispose");
            }

            this.IsQuitting = true;

            if (_timerPing != null)
            {
                _timerPing.Elapsed -= TimerPing_Elapsed;
                _timerPing.Dispose();
            }

            this.StopTimerReconnect();
        
            this.ConnectedToServerEvent -= this.ServerConnection_ConnectedToServerEvent;
            this.AsyncConnectedEvent    -= this.ServerConnection_AsyncConnectedEvent;

            if(MonoSingleton<GenericEventManager>.Instance != null)
            {
                MonoSingleton<GenericEventManager>.Instance.RemoveListener<EInternetError>(EGlobalEvent.OnInternetError, ConnectionManager_OnInternetError);
            }
        }

        private void CloseConnection()
        {
            // DEBUG
            if (ApplicationManager.useDebugLog)
            {
                UnityEngine.Debug.Log("DEBUG_ROBIN_LOGIN ServerConnection::CloseConnection");
            }

            AsmoLogger.Warning(DebugModuleName, "Close connection");

            // NotConnected makes pending read and write callbacks return early and makes
            // PingToServer do nothing. Resetting _allreadySent lets the next connection start its
            // own read loop.
            this.ConnectionState = ConnectionState.NotConnected;
            _allreadySent = false;

            // The ping timer is unhooked but kept. The next Connect disposes it and makes a new
            // one.
            if (_timerPing != null)
            {
                _timerPing.Elapsed -= TimerPing_Elapsed;
            }

            // Ends any reconnect cycle, so closing the link does not lead to another attempt.
            this.StopTimerReconnect();
        

            // Release the socket.
            try
            {
                if (this._sslStream != null)
                {
                    this._sslStream.Close();
                    this._sslStream.Dispose();
                    this._sslStream = null;
                }
            }
            catch (Exception e)
            {
                this._sslStream = null;
                UnityEngine.Debug.LogWarning("ServerConnection :: CloseConnection Exception while disposing sslStream : " + e);
            }

            try
            {
                if (this._networkStream != null)
                {
                    this._networkStream.Close();
                    this._networkStream.Dispose();
                    this._networkStream = null;
                }
            }
            catch (Exception e)
            {
                this._networkStream = null;
                UnityEngine.Debug.LogWarning("ServerConnection :: CloseConnection Exception while disposing networkStream : " + e);
            }

            try
            {
                if (_socket != null)
                {
                    _socket.Shutdown(SocketShutdown.Both);
                    _socket.Close();
                    _socket = null;
                }
            }
            catch (Exception e)
            {
                _socket = null;
                UnityEngine.Debug.LogWarning("ServerConnection :: CloseConnection Exception while disposing socket : " + e);
            }
        }

        /// <summary>
        /// Per-operation state passed to BeginRead or BeginWrite as AsyncState. It holds the stream
        /// the call finishes on, a 256-byte read buffer and, for writes, the optional callback run
        /// after EndWrite.
        /// </summary>
        public class StateObject
        {
            public Stream WorkStream;
            /// <summary>
            /// Caps each read at 256 bytes, so a 1000-byte frame plus its 4-byte header needs at
            /// least four reads.
            /// </summary>
            public const int BufferSize = 256;
            public byte[] Buffer = new byte[BufferSize];
            public Action CallbackSent;
        }

        /// <summary>
        /// Receive accumulator. Bytes holds everything read but not yet used, PacketSize is the
        /// front frame's declared length, and BytesToRead is how many bytes are still missing (0
        /// when complete, null while the header is unknown). StreamPacket holds the last complete
        /// frame being decoded.
        /// </summary>
        public class BufferPacket
        {
            public int? BytesToRead;
            public MemoryStream StreamPacket;
            public int? PacketSize;
            public List<byte> Bytes = new List<byte>();
        }


    }
}
