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

        // Player B: the game's ServerConnection, logged in with a password; what it receives is kept in Got.
        private sealed class Peer
        {
            public ServerConnection Conn;
            public com.zenmerix.Player Me;
            public readonly List<object> Got = new List<object>();
        }

        private Peer LogInB(string name = "bob")
        {
            var peer = new Peer { Conn = new ServerConnection(A.NetworkParameters) };
            var c = peer.Conn;
            m_Peers.Add(c);
            c.ConnectedToServerEvent += () => c.AuthenticateUser(name + m_Tag, "secret", null, com.zenmerix.game.push.Devices.Type.GCM, null);
            c.AsyncConnectedEvent += r => peer.Me = r.player;
            c.ClientChatEvent += peer.Got.Add;
            c.LobbyGameListEvent += peer.Got.Add;
            c.LobbyNewPlayerEvent += peer.Got.Add;
            c.LobbyPlayerLeftGameEvent += peer.Got.Add;
            c.GameCreatedEvent += peer.Got.Add;
            c.InvitationAnsweredEvent += peer.Got.Add;
            c.Connect();
            Until(() => peer.Me != null);
            return peer;
        }

        private static GameConfiguration Config(int players, int karma = 0, int rank = 0)
        {
            return new GameConfiguration { name = "g", min_players = players, max_players = players, min_karma = karma, min_rankscore = rank, rated = rank > 0, timeout = 3600, game_mode = GameConfiguration.GameMode.Normal };
        }

        private static GameInfo Info { get { return MonoSingleton<NordadexManager>.Instance.GameInfo; } }

        [Fact]
        public void LogInShowsTheLobbysPlayersAndGames()
        {
            var bob = LogInB();
            bob.Conn.EnterLobbyRequest();
            bob.Conn.CreateOnlineGame(Config(3), "");
            Until(() => bob.Got.OfType<GameList>().Any(l => l.games.Count > 0));
            long game = bob.Got.OfType<GameList>().Last().games.Last().game_id;
            LogInA();
            Until(() => A.IsInMainLobby && A.GameList != null && A.GameList.games.Any(g => g.game_id == game));
            Until(() => Info.MainLobbyPlayers.Any(p => p.WWWPlayerID == bob.Me.w_w_w_id));
        }

        [Fact]
        public void LobbyChatReachesTheOtherPlayerAndABlockedChatIsRefused()
        {
            var bob = LogInB();
            bob.Conn.EnterLobbyRequest();
            LogInA();
            Until(() => A.IsInMainLobby);
            A.SendChatMessage("hello " + m_Tag, false);
            Until(() => bob.Got.OfType<ClientChatRequest>().Any(c => c.text == "hello " + m_Tag && c.sender.name == "alice" + m_Tag));
            bob.Conn.MultiCastChatRequest("hi " + m_Tag);
            Until(() => A.MainLobbyChatMessages.Any(e => e.text == "hi " + m_Tag && e.from == "bob" + m_Tag));
            GameServer.Server.BlockedWords.Add("darn" + m_Tag);
            A.SendChatMessage("darn" + m_Tag, false);
            Until(() => GameHost.Screens().Contains("GenericPopup"));
            m_Host.RunFor(0.5f);
            Assert.DoesNotContain(bob.Got.OfType<ClientChatRequest>(), c => c.text.Contains("darn"));
        }

        [Fact]
        public void ThePushTokenIsSentWithTheLogIn()
        {
            string alice = LogInA();
            Assert.NotNull(OneSignalManager.m_pushToken);
            Assert.Equal(OneSignalManager.m_pushToken, GameServer.Server.Accounts[alice].DeviceToken);
        }

        [Fact]
        public void FriendsAndIgnoredPlayersWithPresence()
        {
            var bob = LogInB();
            LogInA();
            int id = bob.Me.w_w_w_id;
            A.AddFriend(id);
            Until(() => Info.GetFriend(id) != null);
            A.UpdateFriends_Ignores();
            Until(() => Info.GetFriend(id) != null && Info.GetFriend(id).Presence == EPlayerPresence.Present);
            bob.Conn.Disconnect();
            Until(() => Info.GetFriend(id).Presence == EPlayerPresence.Absent);
            A.RemoveFriend(id);
            Until(() => Info.GetFriend(id) == null);
            A.AddIgnore(id);
            Until(() => Info.GetIgnore(id) != null);
            A.RemoveIgnore(id);
            Until(() => Info.GetIgnore(id) == null);
        }

        private static GameDetails Listed(Peer peer, Func<GameDetails, bool> which)
        {
            return peer.Got.OfType<GameList>().LastOrDefault()?.games.LastOrDefault(which);
        }

        [Fact]
        public void PublicGameSeenJoinedRefusedAndLeft()
        {
            var bob = LogInB();
            bob.Conn.EnterLobbyRequest();
            GameServer.Server.NewAccount("alice" + m_Tag).RankScore = 50;
            LogInA();
            A.CreateGame(3, GameConfiguration.GameMode.Normal, 0, 0, 3600);
            Until(() => A.Persistence.CurrentGameDetails != null);
            long mine = A.Persistence.CurrentGameDetails.game_id;
            Until(() => Listed(bob, g => g.game_id == mine) != null);
            bob.Conn.LobbyJoinGameRequest(mine);
            Until(() => A.Persistence.CurrentGameDetails.players.Count == 2);
            bob.Conn.LobbyLeaveGameRequest(mine);
            Until(() => A.Persistence.CurrentGameDetails.players.Count == 1);

            // Bob's games that Alice may not join, each for the code's own reason; the server refuses them too.
            bob.Conn.CreateOnlineGame(Config(3, karma: 1000), "");
            var carol = LogInB("carol");
            carol.Conn.CreateOnlineGame(Config(3, rank: 500), "");
            var dave = LogInB("dave");
            dave.Conn.CreateOnlineGame(Config(3, rank: 10), "");
            A.QuitLobbyOrGame();
            Func<GameDetails, bool> others = g => g.players.Any(p => p.name.EndsWith(m_Tag) && !p.name.StartsWith("alice"));
            Until(() => A.GameList.games.Count(others) == 3);
            var reasons = A.GameList.games.Where(others)
                .Select(g => A.CanJoin(g)).OrderBy(r => r).ToList();
            Assert.Equal(new[] { ECannotJoinReason.NotEnoughKarma, ECannotJoinReason.NotEnoughRank, ECannotJoinReason.NotEnoughGamePlayed }, reasons);
            var full = Config(2);
            var erin = LogInB("erin");
            erin.Conn.CreateOnlineGame(full, "");
            Until(() => Listed(bob, g => g.players.Any(p => p.name == "erin" + m_Tag)) != null);
            var details = Listed(bob, g => g.players.Any(p => p.name == "erin" + m_Tag));
            details.players.Add(new com.zenmerix.Player());
            Assert.Equal(ECannotJoinReason.GameFull, A.CanJoin(details));
            bob.Conn.LobbyJoinGameRequest(details.game_id);
            Until(() => bob.Got.OfType<GameCreatedRequest>().Any());
            bool denied = false;
            MonoSingleton<GenericEventManager>.Instance.AddListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, e => denied = true);
            A.JoinLobby(details.game_id);
            Until(() => denied);
        }
    }
}
