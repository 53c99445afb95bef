using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.zenmerix.@async;
using Host;
using RentaBex.Common.Plugin.Network;
using RentaBex.WelviNor.Plugin.Network;
using Xunit;

namespace Tests
{
    // Player A is the game (GameHost, its managers and screens); player B is a second client of the game's own
    // ServerConnection, sharing the engine's main-thread queue. Both speak to the game server stand-in over TCP.
    [Collection("Application")]
    public class OnlineTests : IDisposable
    {
        private static readonly int s_Port = GameServer.Server.Start(0);
        private readonly string m_Data = Path.Combine(Path.GetTempPath(), "online-" + Guid.NewGuid().ToString("N"));
        private readonly string m_Tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly GameHost m_Host;
        private readonly List<ServerConnection> m_Peers = new List<ServerConnection>();

        public OnlineTests()
        {
            m_Host = new GameHost(m_Data);
            m_Host.Start();
            m_Host.RunFor(3f);
            A.NetworkParameters.HostPort = s_Port;
        }

        public void Dispose()
        {
            m_Peers.ForEach(p => p.Dispose());
            m_Host.Shutdown();
            Directory.Delete(m_Data, true);
        }

        private static VELSAVIKManager A { get { return MonoSingleton<NordadexManager>.Instance.VelsavikManager; } }

        private void Until(Func<bool> condition, float seconds = 10f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds && !condition())
            {
                m_Host.RunFor(0.05f);
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        // Logs player A in the way NordadexManager does after the web login.
        private string LogInA(string name = "alice")
        {
            name += m_Tag;
            A.SetUserInfos(name, "secret");
            // What the web login (issue 10) leaves: the user's web API tokens, which the game server login hands on.
            typeof(VELSAVIKManager).GetField("m_TokensRestAPI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(A, new AuthenticationTokens { access_token = "token-" + name, scope = "private" });
            A.ConnectUserToGameServer();
            Until(() => A.IsLoggedIn);
            return name;
        }

        private ServerConnection Peer(string name = "bob")
        {
            var peer = new ServerConnection(A.NetworkParameters);
            m_Peers.Add(peer);
            peer.ConnectedToServerEvent += () => peer.AuthenticateUser(name + m_Tag, "secret", null, com.zenmerix.game.push.Devices.Type.GCM, null);
            peer.Connect();
            Until(() => peer.ConnectionState == ConnectionState.Authenticated);
            return peer;
        }

        [Fact]
        public void LogInShowsTheLobby()
        {
            string alice = LogInA();
            var bob = Peer();
            Until(() => A.IsInMainLobby);
        }
    }
}
