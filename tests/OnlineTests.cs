using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.zenmerix.@async;
using Host;
using RentaBex.Common.Plugin.Network;
using RentaBex.WelviNor.Plugin.Network;
using Xunit;

namespace Tests
{
    // Player A is the game (GameHost, its managers and screens); player B is a second client of the game's own
    // ServerConnection, sharing the engine's main-thread queue. Both speak to the game server stand-in over TCP;
    // A logs in on the web API stand-in first.
    [Collection("Application")]
    public class OnlineTests : BootedHost, IClassFixture<WebApiServer>
    {
        private readonly string m_Tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly List<ServerConnection> m_Peers = new List<ServerConnection>();

        public OnlineTests(WebApiServer server) : base("online", 0.2f, beforeStart: server.PointSettingsAtIt)
        {
            Until(() => MonoSingleton<ConnectionManager>.Instance.Connected);
        }

        public override void Dispose()
        {
            m_Peers.ForEach(p => { p.Disconnect(); p.Dispose(); });
            base.Dispose();
        }

        private static VELSAVIKManager A { get { return MonoSingleton<NordadexManager>.Instance.VelsavikManager; } }

        // What a program's connection raises after its shut-down (a late packet, a failed reconnection) reaches none of that program's handlers.
        [Fact]
        public void AShutDownProgramsConnectionKeepsNoHandlerOfIt()
        {
            ServerConnection old = A.ServerConnection;
            Boot();
            var kept = typeof(ServerConnection).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))
                .SelectMany(f => ((Delegate)f.GetValue(old))?.GetInvocationList() ?? new Delegate[0]).Where(d => d.Target != old);
            Assert.Empty(kept.Select(d => d.Method.Name));
        }

        // Player A's web account, made through the game's own web API client; then the web login in the login popup,
        // after which the game signs in to the game server with the user's web token.
        private string LogInA(string name = "alice")
        {
            name += m_Tag;
            Until(() => MonoSingleton<NordadexManager>.Instance.AppIsConnected);
            bool made = false, loggedIn = false;
            A.OnRestAPIAccountCreationSucess += (login, password) => made = true;
            A.CreateAccount(name, name + "@example.org", "secret1", false);
            Until(() => made);
            LoginPopup.ShowLoginPopup(ok => loggedIn = ok);
            UntilShown("LoginPopup(Clone)/Ok");
            Do("type LoginPopup(Clone)/UserName " + name);
            Do("type LoginPopup(Clone)/Password secret1");
            Assert.Equal("", Do("click LoginPopup(Clone)/Ok"));
            Until(() => loggedIn && A.IsLoggedIn);
            Assert.Contains("private", A.TokensRestAPI.scope);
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
            c.GameForfeitedEvent += peer.Got.Add;
            c.LobbyGameCreatedEvent += peer.Got.Add;
            c.GameOutcomeEvent += peer.Got.Add;
            c.ClientDataEvent += peer.Got.Add;
            c.Connect();
            Until(() => peer.Me != null);
            return peer;
        }

        private static GameConfiguration Config(int players, int karma = 0, int rank = 0)
        {
            return new GameConfiguration { name = "g", min_players = players, max_players = players, min_karma = karma, min_rankscore = rank, rated = rank > 0, timeout = 3600,
                game_mode = GameConfiguration.GameMode.Normal, data = ByteConverter.ObjectToByteArray(new CarcGameConfigurationData()) };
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
            // The game server knows Alice by the web user id that her web token carries.
            Assert.Equal(A.TokensRestAPI.access_token.Split('.')[0], A.GetMyPlayer().w_w_w_id.ToString());
            Until(() => A.IsInMainLobby && A.GameList != null && A.GameList.games.Any(g => g.game_id == game));
            Until(() => Info.MainLobbyPlayers.Any(p => p.WWWPlayerID == bob.Me.w_w_w_id));
            // The menu's online line counts the players online.
            Until(() => GameHost.Screens().Contains("\"" + MonoSingleton<NordadexManager>.Instance.AmountOnlinePlayers + " players online\"  (MainMenu(Clone)/PlayersOnline)"));
            // A dropped connection: the client reconnects and signs in again with its token, back in the lobby.
            bool dropped = false, reconnected = false;
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnDisconnectedFromServerEvent, () => dropped = true);
            A.ServerConnection.ReconnectedToServerEvent += () => reconnected = true;
            GameServer.Server.Accounts["alice" + m_Tag].Conn.Close();
            Until(() => dropped && A.IsLoggedIn && A.IsInMainLobby && reconnected);

            // A connection that the server refuses is told as a disconnection, and not taken as made.
            var refused = UnityEngine.Object.Instantiate(A.NetworkParameters);
            refused.HostPort = WebApiServer.FreePort();
            var c = new ServerConnection(refused);
            m_Peers.Add(c);
            bool told = false;
            c.DisconnectedFromServerEvent += () => told = true;
            c.Connect();
            Until(() => told);
            Assert.True(c.ConnectionState < ConnectionState.Connected);
        }

        [Fact]
        public void LobbyChatReachesTheOtherPlayerAndABlockedChatIsRefused()
        {
            var bob = LogInB();
            bob.Conn.EnterLobbyRequest();
            LogInA();
            Until(() => A.IsInMainLobby);
            // The menu's online button opens the game list, whose chat button opens the lobby screen on its chat.
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            UntilShown("GameListScreen(Clone)/Chat");
            // A fault in a click's handler (one more listener on the button) is logged and the program goes on.
            GameHost.FindByPath("GameListScreen(Clone)/Chat").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => throw new InvalidOperationException("fault " + m_Tag));
            Assert.Contains("fault " + m_Tag, Do("click GameListScreen(Clone)/Chat"));
            UntilShown("MatchmakingLobby(Clone)/Chat/Send");
            Do("type MatchmakingLobby(Clone)/Chat/Input hello " + m_Tag);
            Assert.Equal("", Do("click MatchmakingLobby(Clone)/Chat/Send"));
            Until(() => bob.Got.OfType<ClientChatRequest>().Any(c => c.text == "hello " + m_Tag && c.sender.name == "alice" + m_Tag));
            bob.Conn.MultiCastChatRequest("hi " + m_Tag);
            UntilShown("\"hi " + m_Tag + "\"  (MatchmakingLobby(Clone)/Chat/Messages/Content/ChatMessage");
            GameServer.Server.BlockedWords.Add("darn" + m_Tag);
            Do("type MatchmakingLobby(Clone)/Chat/Input darn" + m_Tag);
            Assert.Equal("", Do("click MatchmakingLobby(Clone)/Chat/Send"));
            UntilShown("GenericPopup");
            m_Host.RunFor(0.5f);
            Assert.DoesNotContain(bob.Got.OfType<ClientChatRequest>(), c => c.text.Contains("darn"));
            // Leaving the lobby with lines in its chat and opening it again: its new lines come from the pool, and it is left again.
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("", Do("click MatchmakingLobby(Clone)/Back"));
                UntilShown("GameListScreen(Clone)/Chat");
                Assert.Equal("", Do("click GameListScreen(Clone)/Chat"));
                UntilShown("MatchmakingLobby(Clone)/Chat/Send");
                bob.Conn.MultiCastChatRequest("again" + i + " " + m_Tag);
                UntilShown("\"again" + i + " " + m_Tag + "\"  (MatchmakingLobby(Clone)/Chat/Messages/Content/ChatMessage");
            }
            Assert.Equal("", Do("click MatchmakingLobby(Clone)/Back"));
            UntilShown("GameListScreen(Clone)/Chat");
        }

        [Fact]
        public void ThePushTokenIsSentWithTheLogIn()
        {
            System.IO.TextWriter console = System.Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetOut(System.IO.TextWriter.Synchronized(log));
            string alice;
            try { alice = LogInA(); }
            finally { System.Console.SetOut(console); }
            Assert.NotNull(OneSignalManager.m_pushToken);
            Assert.Contains("Push token of " + alice + ": " + System.Convert.ToBase64String(OneSignalManager.m_pushToken), log.ToString());
        }

        // Alice, in the lobby's chat screen, clicks Bob in a player list and, in his detail panel, ignores him, lets
        // him back, makes him a friend and drops him; the ignored and favourites tabs show him meanwhile, the
        // favourite with his presence.
        [Fact]
        public void FriendsAndIgnoredPlayersWithPresence()
        {
            var bob = LogInB();
            bob.Conn.EnterLobbyRequest();
            LogInA();
            int id = bob.Me.w_w_w_id;
            // The lobby's list names a player once his details have come (the screen shows the names it has when it opens).
            Until(() => A.IsInMainLobby && Info.MainLobbyPlayers.Any(p => p.WWWPlayerID == id && p.Name == "bob" + m_Tag));
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            UntilShown("GameListScreen(Clone)/Chat");
            Assert.Equal("", Do("click GameListScreen(Clone)/Chat"));
            UntilShown("MatchmakingLobby(Clone)/Tabs/Players");
            // Bob's entry in the open tab, clicked; then a button of his detail panel.
            Action<string, string> onBob = (tab, button) =>
            {
                Assert.Equal("", Do("click MatchmakingLobby(Clone)/Tabs/" + tab));
                string entry = "\"bob" + m_Tag + "\"  \\((MatchmakingLobby\\(Clone\\)/PlayerList/Players/LobbyPlayer\\(Clone\\)(#\\d+)?)/Name\\)";
                Until(() => System.Text.RegularExpressions.Regex.IsMatch(GameHost.Screens(), entry));
                Assert.Equal("", Do("click " + System.Text.RegularExpressions.Regex.Match(GameHost.Screens(), entry).Groups[1].Value));
                UntilShown("MatchmakingLobby(Clone)/PlayerList/PlayerDetail(Clone)/Bottom/" + button);
                Assert.Equal("", Do("click MatchmakingLobby(Clone)/PlayerList/PlayerDetail(Clone)/Bottom/" + button));
            };
            onBob("Players", "Ignore");
            Until(() => Info.GetIgnore(id) != null);
            onBob("Ignored", "UnIgnore");
            Until(() => Info.GetIgnore(id) == null);
            onBob("Players", "Friend");
            Until(() => Info.GetFriend(id) != null);
            A.UpdateFriends_Ignores(); // as the main menu does when it opens: the friends' presence is watched
            Until(() => Info.GetFriend(id) != null && Info.GetFriend(id).Presence == EPlayerPresence.Present);
            bob.Conn.Disconnect();
            Until(() => Info.GetFriend(id).Presence == EPlayerPresence.Absent);
            onBob("Favorites", "UnFriend");
            Until(() => Info.GetFriend(id) == null);
            Assert.Equal("", Do("click MatchmakingLobby(Clone)/Tabs/Favorites"));
            Assert.DoesNotContain("\"bob" + m_Tag + "\"", GameHost.Screens());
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
            // Bob's games that Alice may not join, each for the code's own reason; the server refuses them too.
            bob.Conn.CreateOnlineGame(Config(3, karma: 1000), "");
            var carol = LogInB("carol");
            carol.Conn.CreateOnlineGame(Config(3, rank: 500), "");
            var dave = LogInB("dave");
            dave.Conn.CreateOnlineGame(Config(3, rank: 10), "");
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
            Until(() => bob.Got.OfType<GameCreatedRequest>().Any(g => g.details.game_id == details.game_id));
            bool denied = false;
            MonoSingleton<GenericEventManager>.Instance.AddListener<LobbyJoinDeniedRequest.JoinError>(EGlobalEvent.OnPlayerJoinLobbyDenied, e => denied = true);
            A.JoinLobby(details.game_id);
            Until(() => denied);

            // A public game with a third and a fourth seat and the bot hot swap.
            long mine = CreatePublicGame("Players/CreateGamePlayer(Clone)#2", "Players/CreateGamePlayer(Clone)#3", "OptionsTab", "Options/HotBotSwap");
            Assert.Equal(4, A.Persistence.CurrentGameDetails.configuration.max_players);
            Assert.Equal(GameConfiguration.GameMode.RESUMABLE, A.Persistence.CurrentGameDetails.configuration.game_mode);
            UntilShown("\"alice" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            Until(() => Listed(bob, g => g.game_id == mine) != null);
            // Bob and Frank join, Bob leaves: each one who stays keeps one seat. Frank's web id is the number of Bob's
            // seat (and not Alice's), which the lobby once took for the leaver's web id.
            int aliceId = A.Persistence.ConnectedPlayer.w_w_w_id;
            GameServer.Server.NewAccount("frank" + m_Tag, aliceId == 2 ? 1 : 2);
            var frank = LogInB("frank");
            foreach (var p in aliceId == 2 ? new[] { bob, frank } : new[] { frank, bob })
            {
                int seated = A.Persistence.CurrentGameDetails.players.Count;
                p.Conn.LobbyJoinGameRequest(mine);
                Until(() => A.Persistence.CurrentGameDetails.players.Count == seated + 1);
            }
            UntilShown("\"frank" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            bob.Conn.LobbyLeaveGameRequest(mine);
            Until(() => A.Persistence.CurrentGameDetails.players.Count == 2);
            m_Host.RunFor(0.5f);
            Func<string, int> seats = who => System.Text.RegularExpressions.Regex.Matches(GameHost.Screens(), "\"" + who + m_Tag + "\"  \\(MatchmakingLobby\\(Clone\\)/Lobby/Seat").Count;
            Assert.True(seats("alice") == 1 && seats("frank") == 1 && seats("bob") == 0, GameHost.Screens());

            // Bob and Gina join too: the full lobby counts down and Alice's game goes to the board; every player is told
            // to load it. On the board, the pause screen's forfeit, confirmed, gives the game up.
            var gina = LogInB("gina");
            // With the bot hot swap the game is resumable: its start, Alice's leave and her rejoin (as the resume list's Play
            // does) each reach the server with the mode's requests, as the log shows.
            var server = GameServer.Server.Accounts["alice" + m_Tag].Conn;
            var sent = new List<string>();
            UnityEngine.Application.LogCallback log = (text, stack, type) => sent.Add(System.Text.RegularExpressions.Regex.Match(text, "^\\[AsyncServer.sender\\] Request \\d+-(\\w+)").Groups[1].Value);
            UnityEngine.Application.logMessageReceived += log;
            RentaBex.Common.Plugin.Utils.AsmoLogger.LogLevel = RentaBex.Common.Plugin.Utils.AsmoLogger.Severity.Info;
            bob.Conn.LobbyJoinGameRequest(mine);
            gina.Conn.LobbyJoinGameRequest(mine);
            Func<Peer, bool> toldToLoad = p => p.Got.OfType<ClientDataRequest>().Any(d => d.game_id == mine && ((RentaBex.WelviNor.Allalor.Domain.Message.Message)p.Conn.GameDataModel.Deserialize(new MemoryStream(d.data), null, typeof(RentaBex.WelviNor.Allalor.Domain.Message.Message))).MessageType == RentaBex.WelviNor.Allalor.Domain.Message.MessageType.LoadGameNow);
            Until(() => new[] { bob, frank, gina }.All(toldToLoad));
            UntilShown("CountdownPopup(Clone)");
            // The HUD closes the other screens three frames after the starting tile is laid and the next one shown.
            Until(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted && GameManager.Instance.Game.Board.CurrentTile != null
                && GameManager.Instance.Game.Board.TileGrid.Count == 1 && !GameManager.Instance.Game.Board.TileGrid.Values.Contains(GameManager.Instance.Game.Board.CurrentTile.m_TileData));
            Until(() => server.CurrentGame == mine);
            A.QuitLobbyOrGame();
            Until(() => server.CurrentGame == 0);
            MonoSingleton<GameManager>.Instance.ResumeOnlineGame(mine);
            Until(() => server.CurrentGame == mine);
            UnityEngine.Application.logMessageReceived -= log;
            List<string> modeRequests = sent.Where(r => r.Contains("Sync") || r.StartsWith("Switched")).ToList();
            Assert.Equal("SwitchedToGameRequest", modeRequests[0]);
            Assert.Equal(new[] { "LeaveSyncGameRequest", "SwitchedToGameRequest", "ResumeSyncGameRequest" }, modeRequests.SkipWhile(r => r == "SwitchedToGameRequest"));
            Until(() => !GameManager.Instance.IsLoadingGame);
            Until(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted && GameManager.Instance.Game.Board.CurrentTile != null
                && GameManager.Instance.Game.Board.TileGrid.Count == 1 && !GameManager.Instance.Game.Board.TileGrid.Values.Contains(GameManager.Instance.Game.Board.CurrentTile.m_TileData));
            m_Host.RunFor(0.1f);
            Assert.Equal("", Do("click HUD(Clone)/Pause"));
            UntilShown("PauseScreen(Clone)/Forfeit");
            Assert.Equal("", Do("click PauseScreen(Clone)/Forfeit"));
            UntilShown("GenericPopup(Clone)/Button1");
            Assert.Equal("", Do("click GenericPopup(Clone)/Button1"));
            Until(() => bob.Got.OfType<GameForfeitedRequest>().Any(f => f.game_id == mine));
        }

        [Fact]
        public void AFriendsInvitationIsAcceptedOrDeclinedInThePopup()
        {
            var bob = LogInB();
            LogInA();
            var config = Config(2);
            int echoes = 0;
            MonoSingleton<GenericEventManager>.Instance.AddListener<InvitationAnsweredRequest>(EGlobalEvent.OnDeclineInvite, a => echoes++);
            foreach (bool accept in new[] { false, true })
            {
                int made = bob.Got.OfType<GameCreatedRequest>().Count();
                bob.Conn.CreateInvitationGame(config, new List<int> { A.Persistence.ConnectedPlayer.w_w_w_id });
                Until(() => bob.Got.OfType<GameCreatedRequest>().Count() > made);
                long game = bob.Got.OfType<GameCreatedRequest>().Last().details.game_id;
                Until(() => Invitations().Any(p => p.GameId == game));
                InvitationPopup popup = Invitations().First(p => p.GameId == game);
                string path = Invitations().Count > 1 ? "InvitationPopup(Clone)#" + Invitations().IndexOf(popup) : "InvitationPopup(Clone)";
                Assert.Equal("", m_Host.Command("click " + path + "/" + (accept ? "Ok" : "Cancel")));
                Until(() => bob.Got.OfType<InvitationAnsweredRequest>().Any(a => a.game_id == game && a.accept == accept));
                Until(() => popup == null);
                if (accept) { UntilShown("MatchmakingLobby(Clone)"); m_Host.RunFor(0.2f); } // an acceptance takes Alice to the lobby, whose first frames close the other screens
                else Until(() => echoes >= 1); // the decline's echo reaches Alice too before the next invitation
            }
            // Alice invites her friend Bob from the screens: a private game, Bob picked in the seat picker; he declines
            // once, then accepts.
            A.QuitLobbyOrGame();
            A.AddFriend(bob.Me.w_w_w_id);
            Until(() => Info.GetFriend(bob.Me.w_w_w_id) != null);
            foreach (bool accept in new[] { false, true })
            {
                MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.MainMenuScreen);
                UntilShown("MainMenu(Clone)/Online");
                m_Host.RunFor(0.2f); // a screen's first frames close the other screens
                Assert.Equal("", Do("click MainMenu(Clone)/Online"));
                UntilShown("GameListScreen(Clone)/CreateGame");
                m_Host.RunFor(0.2f);
                Assert.Equal("", Do("click GameListScreen(Clone)/CreateGame"));
                UntilShown("CreateGamePopup(Clone)/Private");
                Assert.Equal("", Do("click CreateGamePopup(Clone)/Private"));
                UntilShown("CreateGameOnline(Clone)/Go");
                if (!accept)
                {
                    // The invitation screen lists her friends; one picked takes a free seat there, and leaves it when kicked.
                    Assert.Equal("", Do("click CreateGameOnline(Clone)/Invite"));
                    UntilShown("\"bob" + m_Tag + "\"  (InviteFriendScreen(Clone)/Friends/InviteFriendElement(Clone)/Name)");
                    Assert.Equal("", Do("click InviteFriendScreen(Clone)/Friends/InviteFriendElement(Clone)"));
                    var seat = System.Text.RegularExpressions.Regex.Match(GameHost.Screens(), "\"bob" + m_Tag + "\"  \\((InviteFriendScreen\\(Clone\\)/Slots/InviteFriendSlot\\(Clone\\)#\\d)/Name\\)");
                    Assert.True(seat.Success, GameHost.Screens());
                    Assert.Equal("", Do("click " + seat.Groups[1].Value + "/Kick"));
                    Until(() => Info.GetPlayerWithWWWId(bob.Me.w_w_w_id) == null);
                    Assert.Equal("", Do("click InviteFriendScreen(Clone)/Back"));
                    Until(() => !GameHost.Screens().Contains("InviteFriendScreen"));
                }
                Assert.Equal("", Do("click CreateGameOnline(Clone)/Players/CreateGamePlayer(Clone)#1"));
                UntilShown("\"bob" + m_Tag + "\"  (CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)/Name");
                Assert.Equal("", Do("click CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)"));
                UntilShown("\"bob" + m_Tag + "\"  (CreateGameOnline(Clone)/Players/CreateGamePlayer(Clone)#1/Name");
                int made = bob.Got.OfType<GameCreatedRequest>().Count();
                Assert.Equal("", Do("click CreateGameOnline(Clone)/Go"));
                Until(() => bob.Got.OfType<GameCreatedRequest>().Count() > made);
                var invited = bob.Got.OfType<GameCreatedRequest>().Last();
                Assert.NotEqual(0, invited.invited_by);
                Until(() => A.Persistence.CurrentGameDetails != null && A.Persistence.CurrentGameDetails.game_id == invited.details.game_id);
                UntilShown("MatchmakingLobby(Clone)");
                m_Host.RunFor(0.2f); // the lobby's first frames close the other screens (a popup too)
                if (accept) bob.Conn.AcceptInvitation(invited.details.game_id); else bob.Conn.DeclineInvitation(invited.details.game_id);
                Until(() => bob.Got.OfType<InvitationAnsweredRequest>().Any(a => a.game_id == invited.details.game_id && a.accept == accept));
                // A decline: the lobby tells Alice so; an acceptance: her friend's seat shows him there.
                UntilShown(accept ? "\"bob" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat2/Name)" : "\"The invitation was declined.\"  (GenericPopup");
            }
        }

        // Bob invites Alice to a game of the base set and Inns & Cathedrals with fields: her popup shows its sets and
        // options; she accepts, waits in its lobby beside Bob, and when Bob's lobby starts the game she reaches the board.
        [Fact]
        public void AnAcceptedInvitationLeadsToTheLobbyAndTheBoard()
        {
            var bob = LogInB();
            string alice = LogInA();
            var errors = new List<string>();
            UnityEngine.Application.LogCallback log = (text, stack, type) => { if (type == UnityEngine.LogType.Exception || text.Contains("Invalid Screen")) errors.Add(text); };
            UnityEngine.Application.logMessageReceived += log;
            int sets = 1 << (int)EGameVersion.Classic | 1 << (int)EGameVersion.InnsAndCathedrals;
            var config = Config(2);
            config.data = ByteConverter.ObjectToByteArray(new CarcGameConfigurationData { GameVersions = sets, GameOptions = 1 << (int)EOptionCarcassone.RealFarmer });
            bob.Conn.CreateInvitationGame(config, new List<int> { A.Persistence.ConnectedPlayer.w_w_w_id });
            Until(() => Invitations().Count == 1);
            var popup = Invitations()[0];
            var shown = popup.m_ExpansionParent.GetComponentsInChildren<ExpansionIcon>().Where(i => i.gameObject.activeInHierarchy).Select(i => i.m_ExpansionImage.sprite).ToList();
            Assert.Equal(new[] { EGameVersion.Classic, EGameVersion.InnsAndCathedrals }.Select(v => GameManager.Instance.GetExpansionData(v).m_ShieldSprite), shown);
            Func<string, UnityEngine.Color> option = name => popup.transform.Find(name).GetComponent<UnityEngine.UI.Image>().color;
            Assert.True(option("Fields") == GameManager.Instance.m_RobotSwapActiveColor && option("DeadTile") == GameManager.Instance.m_RobotSwapInactiveColor);
            Assert.Equal("", m_Host.Command("click InvitationPopup(Clone)/Ok"));
            UntilShown("\"bob" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            UntilShown("\"" + alice + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            long game = A.Persistence.CurrentGameDetails.game_id;
            var start = ShortStart(bob, alice, sets);
            bob.Conn.CommitAction(game, 1, start.NextPlayers, start);
            UntilShown("CountdownPopup(Clone)");
            Until(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted && GameHost.Screens().Contains("\"bob" + m_Tag + "\"  (HUD(Clone)/Players/HUDPlayer"));
            UnityEngine.Application.logMessageReceived -= log;
            Assert.Empty(errors);
        }

        // The open invitation popups. A game list that Alice asked for before she answered may come after the answer
        // and show that invitation again (the code opens one popup per game), so the test picks a popup by its game.
        private static List<InvitationPopup> Invitations()
        {
            return UnityEngine.Object.FindObjectsOfType<InvitationPopup>().OrderBy(p => p.transform.parent.Cast<UnityEngine.Transform>().ToList().IndexOf(p.transform)).ToList();
        }

        [Fact]
        public void QuickMatchJoinsAnOpenGameFromTheGameList()
        {
            var bob = LogInB();
            var config = Config(3);
            bob.Conn.CreateOnlineGame(config, "");
            LogInA();
            Until(() => A.GameList != null && A.GameList.games.Count > 0);
            MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.GameListScreen);
            Until(() => GameHost.Screens().Contains("GameListScreen(Clone)/Games/GameListGame(Clone)") && !GameHost.Screens().Contains("QuickMatch (not interactable)"));
            // Bob's game joined by its own Join in the list: Alice waits on a seat of its lobby; she leaves it.
            Until(() => bob.Got.OfType<LobbyGameCreatedRequest>().Any());
            long bobs = bob.Got.OfType<LobbyGameCreatedRequest>().Single().game.game_id;
            var rows = UnityEngine.Object.FindObjectsOfType<GameListGame>().Where(r => r.gameObject.activeInHierarchy).OrderBy(r => r.transform.parent.Cast<UnityEngine.Transform>().ToList().IndexOf(r.transform)).ToList();
            int row = rows.FindIndex(r => r.GameDetail.game_id == bobs);
            Assert.Equal("", m_Host.Command("click GameListScreen(Clone)/Games/GameListGame(Clone)" + (rows.Count > 1 ? "#" + row : "") + "/Join"));
            UntilShown("\"alice" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            Assert.DoesNotContain("GameListScreen(Clone)", GameHost.Screens());
            Assert.Equal("", Do("click MatchmakingLobby(Clone)/Back"));
            Until(() => A.Persistence.CurrentGameDetails == null && !GameHost.Screens().Contains("MatchmakingLobby(Clone)"));
            // The game list's Back goes to the main menu, whose online button opens the list again.
            if (!GameHost.Screens().Contains("GameListScreen(Clone)/Back"))
            {
                UntilShown("MainMenu(Clone)/Online");
                Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            }
            UntilShown("GameListScreen(Clone)/Back");
            Assert.Equal("", Do("click GameListScreen(Clone)/Back"));
            Until(() => GameHost.Screens().Contains("MainMenu(Clone)/Online") && !GameHost.Screens().Contains("GameListScreen(Clone)"));
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            Until(() => GameHost.Screens().Contains("GameListScreen(Clone)/Games/GameListGame(Clone)") && !GameHost.Screens().Contains("QuickMatch (not interactable)"));
            // The code picks, among the games Alice may join, one with the fewest free seats.
            var open = A.GameList.games.Where(g => A.CanJoin(g) == ECannotJoinReason.None).ToList();
            int fewest = open.Min(g => A.GetGameAvailabeSlot(g));
            Assert.Equal("", m_Host.Command("click GameListScreen(Clone)/QuickMatch"));
            Until(() => A.Persistence.CurrentGameDetails != null && A.Persistence.CurrentGameDetails.players.Any(p => p.w_w_w_id == A.Persistence.ConnectedPlayer.w_w_w_id));
            long joined = A.Persistence.CurrentGameDetails.game_id;
            Assert.Equal(fewest, A.GetGameAvailabeSlot(open.Single(g => g.game_id == joined)));
        }

        // The online game on the board. Bob (protocol side) starts a rated two-player game with Alice as its first player
        // does; her turn waits in the resume list, whose Play loads her board and her clock runs. She lays her tile by
        // taps, the committed state reaches Bob; Bob's turn shows his tile on her board; Bob forfeits and his seat
        // becomes the AI; Alice lays the last tile, her game ends on the result screen and the outcome updates the ranks.
        [Fact]
        public void AnOnlineGameOnTheBoard()
        {
            var bob = LogInB();
            var states = new List<byte[]>();
            bob.Conn.ActionRequiredEvent += r => states.Add(r.state);
            var config = Config(2);
            config.rated = true;
            bob.Conn.CreateOnlineGame(config, "");
            Until(() => bob.Got.OfType<LobbyGameCreatedRequest>().Any());
            long game = bob.Got.OfType<LobbyGameCreatedRequest>().Single().game.game_id;
            string alice = LogInA();
            GameServer.Server.Accounts[alice].RankScore = 100;
            A.JoinLobby(game);
            Until(() => bob.Got.OfType<GameCreatedRequest>().Any(g => g.details.game_id == game));
            // A short game of the base set: the starting tile and three more, so that Alice's second tile is the last.
            var start = ShortStart(bob, alice, 1 << (int)EGameVersion.Classic);
            bob.Conn.CommitAction(game, 1, start.NextPlayers, start);
            // Alice's turn waits in the resume list. Back from the game list on a new main menu (her avatar already loaded), the
            // menu asks for her games and opens the list by itself (maybe before the list came: its Online tab; or the menu's Resume button).
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            UntilShown("GameListScreen(Clone)/Back");
            Until(() => AvatarSpriteManager.Instance.GetAvatarSpriteByWWWId(A.Persistence.ConnectedPlayer.w_w_w_id) != null);
            Assert.Equal("", Do("click GameListScreen(Clone)/Back"));
            Until(() =>
            {
                if (GameHost.Screens().Contains("ResumeListGameOnline(Clone)/Play")) return true;
                if (A.CurrentInProgressUserGameList.Any(r => r.game_id == game))
                    m_Host.Command(GameHost.FindByPath("ResumeGame(Clone)/Online") != null ? "click ResumeGame(Clone)/Online" : "click MainMenu(Clone)/Resume");
                return false;
            }, 20f);
            Assert.Equal("", m_Host.Command("click ResumeListGameOnline(Clone)/Play"));
            Until(() => GameServer.Server.Accounts[alice].Conn.CurrentGame == game);
            Until(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted, 30f);
            Until(() => System.Text.RegularExpressions.Regex.IsMatch(GameHost.Screens(), "\"59m\\d+s\"  \\(HUD\\(Clone\\)/Players/HUDPlayer\\(Clone\\)#0/Clock/Text\\)"));
            AliceLaysATile(false);
            Until(() => states.Count > 1); // the first answered Bob's own commit of the start
            var got = (RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase)bob.Conn.GameDataModel.Deserialize(new MemoryStream(states.Last()), null, typeof(RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase));
            Assert.Contains(got.Events, e => e is RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent p && p.PlayerLocalID == 2);
            Assert.Equal(1, got.NextPlayers[0]);
            // Bob's tile (the board's next one) where the board's own rule lets it fit, then his turn's end as the game sends it.
            var board = GameManager.Instance.Game.Board;
            Until(() => board.TileGrid.Count == 2 && board.CurrentTile != null && !board.TileGrid.Values.Contains(board.CurrentTile.m_TileData));
            int bobsTile = board.CurrentTile.m_TileData.m_Key;
            var fit = board.GetNextTileAvailableConnections().First(c => c.m_Rotation.Count > 0);
            got.Events.Add(new RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent(1, 1, fit.m_Pos.x, fit.m_Pos.y, (int)fit.m_Rotation[0]));
            got.Events.Add(new RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent(2, 1));
            got.NextPlayers = new List<int> { 2, 1 };
            bob.Conn.MultiCastDataRequest(game, new List<int> { 1, 2 }, new RentaBex.WelviNor.Allalor.Domain.Message.Message(got, RentaBex.WelviNor.Allalor.Domain.Message.MessageType.END_OF_TURN));
            bob.Conn.CommitAction(game, 1, got.NextPlayers, got);
            Until(() => board.TileGrid.TryGetValue(fit.m_Pos, out var t) && t.m_Key == bobsTile && GameManager.Instance.GameInfo.CurrentPlayer.IsMe(), 20f);
            bob.Conn.GameForfeitRequest(game);
            Until(() => GameManager.Instance.GameInfo.GetPlayerByLocalId(1).Agent.PlayerType == EPlayerType.AI);
            AliceLaysATile(true);
            Until(() => GameHost.Screens().Contains("ResultScreen(Clone)"), 20f);
            // The game counts once in her profile.
            int score = GameManager.Instance.Game.ScoreSystem.GetMyTotalScore();
            Assert.Equal(1, IglooSaveGameManager.Instance.DataProfile.m_GamePlayed);
            Assert.Equal(score, IglooSaveGameManager.Instance.DataProfile.m_LifeTimePts);
            // Her cloud copy, read through the game's client, holds the same counts.
            Func<string, string> cloud = key =>
            {
                Dictionary<string, object> got = null;
                Action<Dictionary<string, object>> read = d => got = (Dictionary<string, object>)((Dictionary<string, object>)d["data"])["Carcassonne"];
                MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGetGameDataSuccess, read);
                A.GetGameData();
                Until(() => got != null);
                MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnGetGameDataSuccess, read);
                return got.TryGetValue(key, out object v) ? v.ToString() : null;
            };
            Until(() => cloud("PROFILE_GAME_PLAYED") == "1" && cloud("PROFILE_LIFE_TIME_PTS") == score.ToString());
            Until(() => bob.Got.OfType<GameOutcomeRequest>().Any(o => o.game_id == game));
            var mine = bob.Got.OfType<GameOutcomeRequest>().Single(o => o.game_id == game).ranking_update.Single(r => r.player_id == 2);
            Assert.NotEqual(mine.old_rank_score, mine.new_rank_score);
            Assert.Equal(mine.new_rank_score, GameServer.Server.Accounts[alice].RankScore);
            // From the scoreboard to the menu, the game list and its leaderboard: her score, sent once.
            UntilShown("ScoreboardScreen(Clone)/MainMenu");
            Assert.Equal("", Do("click ScoreboardScreen(Clone)/MainMenu"));
            UntilShown("MainMenu(Clone)/Online");
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            UntilShown("GameListScreen(Clone)/Leaderboard");
            Assert.Equal("", Do("click GameListScreen(Clone)/Leaderboard"));
            UntilShown("\"" + alice + "\"  (Leaderboard(Clone)/MyInfo/Name)");
            Assert.Contains("\"" + score + "\"  (Leaderboard(Clone)/MyInfo/Score)", GameHost.Screens());
            Assert.Contains("\"1\"  (Leaderboard(Clone)/MyInfo/Games)", GameHost.Screens());
        }

        // The start state of a short two-player game (the first player's lobby sends it when full): Bob's and Alice's
        // colours, the starting tile of the base set and three more of the sets, Alice first. Each of the three has a city, a
        // road and a field side, so that it fits beside a board of up to three tiles (a tile that fits nowhere is put aside).
        private RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase ShortStart(Peer bob, string alice, int sets)
        {
            var versions = new MaskFlag { FlagValue = sets };
            var order = MonoSingleton<TileManager>.Instance.GetRandomTileOrder(versions);
            var starting = MonoSingleton<TileManager>.Instance.GetTileMaps(EGameVersion.Classic)[0]._Tiles
                .Where(t => t.GetComponent<Tile>().m_TileData.IsStartingTile).Select(t => TileManager.GetUniqueTileId(t.name)).ToList();
            var sides = Enumerable.Range(0, 6).Where(versions.HasFlag).SelectMany(v => MonoSingleton<TileManager>.Instance.GetTileMaps((EGameVersion)v)).SelectMany(m => m._Tiles)
                .GroupBy(t => TileManager.GetUniqueTileId(t.name)).ToDictionary(g => g.Key, g => g.First().GetComponent<Tile>().m_TileData.m_EdgeConnections.Distinct().Count());
            var tiles = order.Where(starting.Contains).Concat(order.Where(t => !starting.Contains(t) && sides[t] == 3).Take(3)).ToList();
            return new RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase { NextPlayers = new List<int> { 2, 1 }, Events = new List<RentaBex.WelviNor.Plugin.Domain.GameState.IEvent>
            {
                new RentaBex.WelviNor.Allalor.Domain.GameState.Events.VersionEvent(MonoSingleton<ApplicationManager>.Instance.Configuration.EventVersion),
                new RentaBex.WelviNor.Allalor.Domain.GameState.Events.PickedColorEvent(1, 0), new RentaBex.WelviNor.Allalor.Domain.GameState.Events.PickedColorEvent(2, 1),
                new RentaBex.WelviNor.Allalor.Domain.GameState.Events.StartGameEvent(2, versions.FlagValue, 0, tiles, new List<int> { 1, 2 },
                    new List<int> { bob.Me.w_w_w_id, A.Persistence.ConnectedPlayer.w_w_w_id }, new List<int> { (int)ECreatePlayerType.Human, (int)ECreatePlayerType.Human },
                    new List<string> { "bob" + m_Tag, alice }, new List<int> { 2, 1 }),
                new RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent(2, -1) } };
        }

        // A two-seat public game made through the screens, cut short by the development build's Max Tile cheat: Bob (protocol
        // side) joins and the full lobby loads Alice's board. Without leaving it they take turns, each one's tiles reaching
        // the other; then Bob forfeits on his own turn, and Alice's program plays her turns and his robot's to the game's end.
        [Fact]
        public void TheFullLobbysBoardIsPlayedToTheEnd()
        {
            var bob = LogInB();
            var required = new List<ActionRequiredRequest>();
            bob.Conn.ActionRequiredEvent += required.Add;
            LogInA();
            Do("key F12");
            while (!GameHost.Screens().Contains("\"QA\"  (SectionBg/SectionNameLabel)")) Do("click NextSectionButton");
            Func<string, string> line = title => System.Text.RegularExpressions.Regex.Match(GameHost.Screens(), "\"" + title + "\"  \\((\\S*/)?Title\\)").Groups[1].Value;
            Do("type " + line("    aMaxTile") + "Value 10");
            Assert.Equal("", Do("click " + line("Max Tile \\(0 default\\)") + "OkButton"));
            Do("key F12");
            long mine = CreatePublicGame();
            UntilShown("\"alice" + m_Tag + "\"  (MatchmakingLobby(Clone)/Lobby/Seat");
            m_Host.RunFor(0.2f); // the lobby screen listens for the full lobby from its first frame
            bob.Conn.LobbyJoinGameRequest(mine);
            Until(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted && GameManager.Instance.Game.Board.CurrentTile != null, 60f);
            var board = GameManager.Instance.Game.Board;
            int bobId = A.Persistence.CurrentGameDetails.players.Single(p => p.w_w_w_id == bob.Me.w_w_w_id).id, turns = 0;
            var bobsTiles = new Dictionary<(int, int), int>();
            // Bob acts on each action-required for him: two turns (his tile where Alice's board lets it fit), then the forfeit.
            Until(() =>
            {
                if (m_Host.Command("targets").Contains("TilePlacement")) AliceLaysATile(false);
                else if (turns < 3 && required.Count > 0 && required.Last().next_player_ids[0] == bobId)
                {
                    var got = (RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase)bob.Conn.GameDataModel.Deserialize(new MemoryStream(required.Last().state), null, typeof(RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase));
                    required.Clear();
                    Assert.Equal(turns + 1, got.Events.OfType<RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent>().Count(e => e.PlayerLocalID != bobId));
                    if (++turns == 3)
                    {
                        bob.Conn.GameForfeitRequest(mine);
                        return false;
                    }
                    Until(() => board.CurrentTile != null && !board.TileGrid.Values.Contains(board.CurrentTile.m_TileData));
                    var fit = board.GetNextTileAvailableConnections().First(c => c.m_Rotation.Count > 0);
                    bobsTiles[(fit.m_Pos.x, fit.m_Pos.y)] = board.CurrentTile.m_TileData.m_Key;
                    got.Events.Add(new RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent(bobId, bobId, fit.m_Pos.x, fit.m_Pos.y, (int)fit.m_Rotation[0]));
                    got.NextPlayers.Reverse();
                    got.Events.Add(new RentaBex.WelviNor.Allalor.Domain.GameState.Events.NextPlayerEvent(got.NextPlayers[0], bobId));
                    bob.Conn.MultiCastDataRequest(mine, got.NextPlayers, new RentaBex.WelviNor.Allalor.Domain.Message.Message(got, RentaBex.WelviNor.Allalor.Domain.Message.MessageType.END_OF_TURN));
                    bob.Conn.CommitAction(mine, bobId, got.NextPlayers, got);
                }
                return GameHost.Screens().Contains("ResultScreen(Clone)");
            }, 120f);
            Assert.All(bobsTiles, t => Assert.Equal(t.Value, board.TileGrid[new BoardPosition(t.Key.Item1, t.Key.Item2)].m_Key));
            Assert.True(GameManager.Instance.GameInfo.CarcGameState.Events.OfType<RentaBex.WelviNor.Allalor.Domain.GameState.Events.PlaceTileEvent>().Count(e => e.PlayerLocalID == bobId) > 2);
            UntilShown("ScoreboardScreen(Clone)/MainMenu");
            Do("click ScoreboardScreen(Clone)/MainMenu");
            UntilShown("MainMenu(Clone)/Online");
            OnlyTheMenusObjectsAreLeft();
        }

        // The game list's create button, the public choice, the creation screen's clicks (under CreateGameOnline(Clone)/), then
        // its go: the game's id.
        private long CreatePublicGame(params string[] aSetup)
        {
            Assert.Equal("", Do("click MainMenu(Clone)/Online"));
            UntilShown("GameListScreen(Clone)/CreateGame");
            Assert.Equal("", Do("click GameListScreen(Clone)/CreateGame"));
            UntilShown("CreateGamePopup(Clone)/Public");
            Assert.Equal("", Do("click CreateGamePopup(Clone)/Public"));
            UntilShown("CreateGameOnline(Clone)/Go");
            foreach (string click in aSetup) Assert.Equal("", Do("click CreateGameOnline(Clone)/" + click));
            Assert.Equal("", Do("click CreateGameOnline(Clone)/Go"));
            Until(() => A.Persistence.CurrentGameDetails != null);
            return A.Persistence.CurrentGameDetails.game_id;
        }

        // Alice's turn by host commands: once the camera shows a place marked for the tile, a tap on the first one on the screen,
        // confirmed; a follower on a road or castle slot (else the first one) when asked for, confirmed.
        private void AliceLaysATile(bool follower)
        {
            Func<string, Match> target = kind => Regex.Matches(m_Host.Command("targets"), "^" + kind + " .* at (?<at>(?<x>\\d+) (?<y>\\d+))$", RegexOptions.Multiline)
                .FirstOrDefault(m => int.Parse(m.Groups["x"].Value) < UnityEngine.Screen.width && int.Parse(m.Groups["y"].Value) < UnityEngine.Screen.height);
            Match place = null;
            Until(() => (place = target("TilePlacement")) != null);
            Assert.Equal("", m_Host.Command("tap " + place.Groups["at"].Value));
            m_Host.RunFor(0.5f);
            Assert.Equal("", m_Host.Command("click HUD(Clone)/Confirm"));
            m_Host.RunFor(1f);
            if (GameManager.Instance.Game.GameFlow.GetGameState() != GAMEFLOW_STATE.PLACEMEEPLE) return;
            var slot = target("PlaceMeeple .*_(Road|Castle)/") ?? target("PlaceMeeple");
            if (follower && slot != null) Assert.Equal("", m_Host.Command("tap " + slot.Groups["at"].Value));
            m_Host.RunFor(0.5f);
            Assert.Equal("", m_Host.Command("click HUD(Clone)/Confirm"));
        }
    }
}
