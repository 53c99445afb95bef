/*
 * Tests the game's online flows against a local web API process and a local game server: the app
 * token, the version check, registration and login, the lost password page, logout, awards, cloud
 * save merging, leaderboard scores and the cross-promotion screen. WebApiServer starts that
 * process once per test run under a lock and kills it when the run exits. PointSettingsAtIt is the
 * hook passed to the base constructor to run before the program starts, so the network settings
 * and the forgot-password URL name the local ports. Each test drives the menus with Do, Until and
 * UntilShown, and creates accounts through the game's own client, with a per-instance tag in their
 * names. Boot restarts the program on an empty data folder wherever a test needs a fresh device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Boardgame.Achievement;
using Host;
using RentaBex.Common.Plugin.Domain.Data;
using UnityEngine.Internal;
using Xunit;

namespace Tests
{
    // The web API stand-in, started once for the run from its build output on free ports (HTTPS for the API, HTTP for
    // plain files) and shared by the classes that use it: the run's one game server takes the user ids that it gives as
    // player ids, so a second stand-in, counting its users from 1 again, would give two players one id.
    public sealed class WebApiServer
    {
        /// <summary>
        /// The static initializers pick the two ports and start the game server once per process,
        /// when WebApiServer is first used; GameServer.Server.Start returns the port that the game
        /// connects to.
        /// </summary>
        private static readonly int s_ApiPort = FreePort(), s_FilesPort = FreePort(), s_GamePort = GameServer.Server.Start(0);
        /// <summary>
        /// Shared by every fixture instance: null until the first constructor starts the process.
        /// </summary>
        private static Process s_Process;

        public int ApiPort { get { return s_ApiPort; } }
        public int FilesPort { get { return s_FilesPort; } }
        public int GamePort { get { return s_GamePort; } }

        public WebApiServer()
        {
            // Locking on the type makes the null check and the start one step, so fixtures built
            // at the same time start a single process.
            lock (typeof(WebApiServer))
            {
                if (s_Process == null)
                {
                    Start();
                }
            }
        }

        private static void Start()
        {
            // The configuration is the name of the directory above the output folder: for an
            // output directory ending in bin/Debug/net10.0 it is Debug, and the API is taken from
            // the same configuration's output.
            string baseDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string config = Directory.GetParent(baseDir).Name;
            // Four levels up from the output directory, then into the API project's own output
            // folder under stubs.
            string dll = Path.GetFullPath(Path.Combine(baseDir, "..", "..", "..", "..", "stubs", "WebApi", "bin", config, "net10.0", "WebApi.dll"));
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = Path.GetDirectoryName(dll), RedirectStandardOutput = true, RedirectStandardError = true };
            // --urls takes both addresses separated by a semicolon: HTTPS for the API and HTTP for
            // plain files, each on its own port.
            foreach (string a in new[] { dll, "--urls", "https://127.0.0.1:" + s_ApiPort + ";http://127.0.0.1:" + s_FilesPort })
            {
                start.ArgumentList.Add(a);
            }
            s_Process = Process.Start(start);
            // Both streams are redirected and read asynchronously so the child never blocks on a
            // full pipe; the empty handler throws the lines away.
            s_Process.OutputDataReceived += (s, e) => { };
            s_Process.BeginOutputReadLine();
            s_Process.BeginErrorReadLine();
            // The process is killed and waited for when the test process exits, so the API ends
            // with the run.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                s_Process.Kill();
                s_Process.WaitForExit();
            };
            Stopwatch clock = Stopwatch.StartNew();
            // Polls every 100 ms until both ports accept a TCP connection; the assert fails the
            // run after 30 s, or at once if the process has already exited.
            while (!Answers(s_ApiPort) || !Answers(s_FilesPort))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 30 && !s_Process.HasExited, "the web API stand-in did not start");
                System.Threading.Thread.Sleep(100);
            }
        }

        // Points the game's web settings at the stand-ins (before the program reads them).
        public void PointSettingsAtIt()
        {
            // The network settings are edited on the asset that AssetLoader returns: the game
            // server port, the API host with its port, and the files URL.
            NetworkParameters p = (NetworkParameters)AssetLoader.Load("Configuration/NetworkParameters", typeof(NetworkParameters));
            p.HostPort = GamePort;
            p.RestAPIHostName = "127.0.0.1:" + ApiPort;
            p.WebFilesUrl = "http://127.0.0.1:" + FilesPort + "/";
            p.LogServerUrl = p.WebFilesUrl + "logging";
            URLConfiguration urls = ((ApplicationConfiguration)AssetLoader.Load("Configuration/ApplicationConfiguration", typeof(ApplicationConfiguration))).URLConfig;
            // Only the ":5080/" part is swapped for the files port; a URL that doesn't contain it
            // is left as it was.
            urls.m_URLForgotPassword_EN = urls.m_URLForgotPassword_EN.Replace(":5080/", ":" + FilesPort + "/");
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped at once
            // and only its number is returned.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// A successful TCP connect counts as answering; a SocketException, such as a refused
        /// connection, counts as not yet.
        /// </summary>
        private static bool Answers(int port)
        {
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    [Collection("Application")]
    public class WebApiTests : BootedHost, IClassFixture<WebApiServer>
    {
        /// <summary>
        /// Six hex characters of a new GUID, added to account names so that each test instance
        /// makes names the server has not seen, since the server lives for the whole run.
        /// </summary>
        private readonly string m_Tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly WebApiServer m_Server;

        // The program pointed at the stand-ins; frames keep the clock's pace.
        public WebApiTests(WebApiServer server) : base("webapi", 0.2f, realTime: true, beforeStart: server.PointSettingsAtIt)
        {
            // The fixture comes from xUnit through IClassFixture, so all the tests of this class
            // share one instance.
            m_Server = server;
        }

        // Starts the program anew with an empty data folder.
        private void Boot()
        {
            // Shuts the program down and deletes its data folder before calling base.Boot, so the
            // restarted program has no saved login, profile or progress.
            m_Host.Shutdown();
            Directory.Delete(m_Data, true);
            base.Boot();
        }

        /// <summary>
        /// The client that talks to the API, reached through the NordadexManager singleton on every
        /// use.
        /// </summary>
        private static VELSAVIKManager Velsavik { get { return MonoSingleton<NordadexManager>.Instance.VelsavikManager; } }

        [Fact]
        public void TheAppGetsItsTokenAtStart()
        {
            // The app's own token is awaited before its scope is read.
            Until(() => MonoSingleton<NordadexManager>.IsInstantiated && MonoSingleton<NordadexManager>.Instance.AppIsConnected);
            // Before any login the token's scope is public; the registration test checks that it
            // includes private afterwards.
            Assert.Equal("public", Velsavik.TokensRestAPI.scope);
        }

        [Fact]
        public void TheVersionCheckTellsAnOldVersionFromACurrentOne()
        {
            Until(() => MonoSingleton<GameManager>.IsInstantiated && ApplicationManager.Instance.IsReady);
            // Both callbacks store ok && latest, so a failed request counts as false, just like an
            // old version.
            bool? current = null, old = null;
            GameManager.Instance.OnlineVersionChecker.HasLatestVersion((ok, latest) => current = ok && latest);
            // The first answer is awaited before the version is changed, so the second request is
            // the only one that sees 0.
            Until(() => current.HasValue);
            // With the configured version set to 0, the check must report the app as out of date.
            ApplicationManager.Instance.Configuration.OnlineApplicationVersion = 0;
            GameManager.Instance.OnlineVersionChecker.HasLatestVersion((ok, latest) => old = ok && latest);
            Until(() => old.HasValue);
            Assert.True(current);
            Assert.False(old);
        }

        private void OpenLoginFromTheMenu()
        {
            // Waits for the app's token and the connection before the Profile click; with no user
            // logged in, the click opens the login popup, which is awaited by its Ok button.
            Until(() => MonoSingleton<NordadexManager>.IsInstantiated && MonoSingleton<NordadexManager>.Instance.AppIsConnected && ConnectionManager.Instance.Connected);
            UntilShown("MainMenu(Clone)/Profile");
            Assert.Equal("", Do("click MainMenu(Clone)/Profile"));
            UntilShown("LoginPopup(Clone)/Ok");
        }

        [Fact]
        public void RegisterFromRegisterPopupThenLoggedIn()
        {
            OpenLoginFromTheMenu();
            Do("click LoginPopup(Clone)/Register");
            UntilShown("RegisterPopup(Clone)/Ok");
            string name = "reg" + m_Tag;
            // The mail is derived from the tagged name so that it is unique to this test instance.
            Do("type RegisterPopup(Clone)/Name " + name);
            Do("type RegisterPopup(Clone)/Mail " + name + "@example.org");
            Do("type RegisterPopup(Clone)/Password secret1");
            Do("type RegisterPopup(Clone)/ConfirmPassword secret1");
            Assert.Equal("", Do("click RegisterPopup(Clone)/Ok"));
            // Registration logs the user in; the generic popup that follows is dismissed before
            // the profile shows.
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected);
            UntilShown("GenericPopup(Clone)/Button1");
            Do("click GenericPopup(Clone)/Button1");
            UntilShown("Profile(Clone)");
            Assert.Equal(name, Velsavik.GetLogin);
            // Once logged in, the token's scope includes private.
            Assert.Contains("private", Velsavik.TokensRestAPI.scope);
        }

        // An account made through the game's own web API client, with the app's token.
        private string Account(string prefix)
        {
            // Every account made here uses the password secret1, and the name is the prefix plus
            // this instance's tag.
            string name = prefix + m_Tag;
            bool made = false;
            Action<string, string> done = (login, password) => made = true;
            // The handler is attached just before the request and removed after the answer, so it
            // only counts this one creation.
            Velsavik.OnRestAPIAccountCreationSucess += done;
            Velsavik.CreateAccount(name, name + "@example.org", "secret1", false);
            Until(() => made);
            Velsavik.OnRestAPIAccountCreationSucess -= done;
            return name;
        }

        private void LogIn(string name, string password)
        {
            // Fills in both fields and clicks Ok; the click must go through, but whether the login
            // succeeds is left to the caller.
            Do("type LoginPopup(Clone)/UserName " + name);
            Do("type LoginPopup(Clone)/Password " + password);
            Assert.Equal("", Do("click LoginPopup(Clone)/Ok"));
        }

        // The code answers a refused login by emptying the password in the login popup (no other popup); an empty field keeps Ok off.
        [Fact]
        public void AWrongPasswordAndAnEmptyFieldAreRefusedInTheLoginPopup()
        {
            OpenLoginFromTheMenu();
            string name = Account("bad");
            LogIn(name, "wrong12");
            Until(() => GameHost.FindByPath("LoginPopup(Clone)/Password").GetComponent<TMPro.TMP_InputField>().text == "");
            Assert.False(MonoSingleton<NordadexManager>.Instance.UserConnected);
            // With the password emptied after the refusal, Ok is not interactable.
            Assert.Contains("LoginPopup(Clone)/Ok (not interactable)", GameHost.Screens());
            Do("type LoginPopup(Clone)/Password secret1");
            // The trailing space in the command types an empty user name, which turns Ok off
            // again.
            Do("type LoginPopup(Clone)/UserName ");
            Assert.Contains("LoginPopup(Clone)/Ok (not interactable)", GameHost.Screens());
            Do("type LoginPopup(Clone)/UserName " + name);
            Assert.Equal("", Do("click LoginPopup(Clone)/Ok"));
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected);

            // Logged out, another account on this device: its warning cancelled, the password is emptied and an empty field keeps Ok off again.
            UntilShown("Profile(Clone)/LoginLogout");
            // Logging out asks for confirmation first, and Button1 answers it.
            Do("click Profile(Clone)/LoginLogout");
            UntilShown("GenericPopup(Clone)/Button1");
            Do("click GenericPopup(Clone)/Button1");
            Until(() => !MonoSingleton<NordadexManager>.Instance.UserConnected);
            OpenLoginFromTheMenu();
            LogIn(Account("other"), "secret1");
            // Logging in with a second account on this device raises a warning, and Button2
            // cancels it.
            UntilShown("GenericPopup(Clone)/Button2");
            Do("click GenericPopup(Clone)/Button2");
            Assert.Contains("LoginPopup(Clone)/Ok (not interactable)", GameHost.Screens());
        }

        // A refused registration (the name is taken) is an answer: the account creation's 15 s wait ends with it, so a login after it stays.
        [Fact]
        public void ARefusedRegistrationLeavesALaterLoginLoggedIn()
        {
            OpenLoginFromTheMenu();
            // The account is made first so that the registration below clashes on the name; the
            // different mail leaves the name as the only clash.
            string name = Account("taken");
            Do("click LoginPopup(Clone)/Register");
            UntilShown("RegisterPopup(Clone)/Ok");
            Do("type RegisterPopup(Clone)/Name " + name);
            Do("type RegisterPopup(Clone)/Mail other" + name + "@example.org");
            Do("type RegisterPopup(Clone)/Password secret1");
            Do("type RegisterPopup(Clone)/ConfirmPassword secret1");
            Do("click RegisterPopup(Clone)/Ok");
            // The refused registration is seen through the name field being emptied.
            Until(() => GameHost.FindByPath("RegisterPopup(Clone)/Name").GetComponent<TMPro.TMP_InputField>().text == "");
            Do("click RegisterPopup(Clone)/Cancel");
            UntilShown("LoginPopup(Clone)/Ok");
            LogIn(name, "secret1");
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected);
            // With frames following the clock, 20 s passes the account creation's 15 s wait, and
            // the user must still be logged in at its end.
            m_Host.RunFor(20f);
            Assert.True(MonoSingleton<NordadexManager>.Instance.UserConnected);
        }

        [Fact]
        public void LostPasswordOpensTheResetPage()
        {
            OpenLoginFromTheMenu();
            string opened = null;
            UnityEngine.Application.LogCallback seen = (message, stack, type) =>
            {
                // Substring(21) removes the 21-character prefix "Application.OpenURL: ", leaving
                // only the URL.
                if (message.StartsWith("Application.OpenURL: ")) opened = message.Substring(21);
            };
            UnityEngine.Application.logMessageReceived += seen;
            Do("click LoginPopup(Clone)/ForgotPassword");
            Until(() => opened != null);
            UnityEngine.Application.logMessageReceived -= seen;
            // The reset page comes from the files port, which PointSettingsAtIt wrote into the
            // URL.
            Assert.StartsWith("http://127.0.0.1:" + m_Server.FilesPort + "/", opened);
        }

        [Fact]
        public void LogInFromTheLoginPopupAndOutFromTheProfile()
        {
            OpenLoginFromTheMenu();
            LogIn(Account("out"), "secret1");
            UntilShown("Profile(Clone)/LoginLogout");
            // Both the login and the achievement data must be ready before the profile's buttons
            // are used.
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected && AchievementManager.Instance.mIsAchievementReady);
            Assert.DoesNotContain("LoginPopup(Clone)", GameHost.Screens());
            // The profile's Back, after the achievements and back, leads to the menu (EScreen.MenuNav).
            Do("click Profile(Clone)/Achievements");
            // Opens the achievements from the profile and goes back out again.
            UntilShown("Achievement(Clone)/Back");
            Do("click Achievement(Clone)/Back");
            UntilShown("Profile(Clone)/Back");
            Do("click Profile(Clone)/Back");
            UntilShown("MainMenu(Clone)/Profile");
            Do("click MainMenu(Clone)/Profile");
            UntilShown("Profile(Clone)/LoginLogout");
            Do("click Profile(Clone)/LoginLogout");
            UntilShown("GenericPopup(Clone)/Button1");
            Do("click GenericPopup(Clone)/Button1");
            Until(() => !MonoSingleton<NordadexManager>.Instance.UserConnected);
            // After logging out, the client no longer counts as logged in.
            Assert.False(Velsavik.IsLoggedIn);
            // Logged out, the menu is back and its back key asks whether to quit.
            UntilShown("MainMenu(Clone)/Profile");
            // The profile screen is gone from the dump once the menu is back.
            Assert.DoesNotContain("Profile(Clone)", GameHost.Screens());
            // Escape at the menu brings up a generic popup.
            Do("key Escape");
            UntilShown("GenericPopup(Clone)/Button1");
        }

        [Fact]
        public void AnUnlockedAwardIsPostedAndMarkedDoneAtTheNextLogin()
        {
            OpenLoginFromTheMenu();
            string name = Account("award");
            LogIn(name, "secret1");
            UntilShown("Profile(Clone)");
            bool posted = false;
            Action onPosted = () => posted = true;
            // The listener is attached before the road is completed, so the unlock's success event
            // can't be missed.
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnAchievementUnlockSuccess, onPosted);
            // A road of length 7 completed by a human player who carries the logged-in name
            // unlocks THE_LONG_AND_WINDING_ROAD.
            AchievementManager.Instance.CompleteRoad(new System.Collections.Generic.List<CarcPlayer> { new CarcPlayer(ECreatePlayerType.Human, 0, 0, name) }, 7, false);
            Until(() => posted);

            // After a restart on fresh data the local goal is 0, so the award can only come back
            // from the server at the next login.
            Boot();
            Assert.Equal(0, IglooSaveGameManager.Instance.DataAchievements.GetAchievementGoal(AchievementList.THE_LONG_AND_WINDING_ROAD));
            OpenLoginFromTheMenu();
            LogIn(name, "secret1");
            // The restored achievement is marked done and carries its award, while an achievement
            // that was never unlocked stays not done.
            Until(() => AchievementManager.Instance.GetData(AchievementList.THE_LONG_AND_WINDING_ROAD).IsDone);
            Assert.NotNull(AchievementManager.Instance.GetData(AchievementList.THE_LONG_AND_WINDING_ROAD).Award);
            Assert.False(AchievementManager.Instance.GetData(AchievementList.BED_AND_BREAKFAST).IsDone);
        }

        // The game's cloud data as the server holds it, read through the game's own client.
        private System.Collections.Generic.Dictionary<string, object> Cloud()
        {
            System.Collections.Generic.Dictionary<string, object> got = null;
            // The game data arrive as nested dictionaries, and the game's own part sits under data
            // and then the game's key.
            Action<System.Collections.Generic.Dictionary<string, object>> read = d => got = (System.Collections.Generic.Dictionary<string, object>)((System.Collections.Generic.Dictionary<string, object>)d["data"])["Carcassonne"];
            // The listener is attached before the request and removed after the answer, so each
            // call to Cloud makes a fresh read.
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGetGameDataSuccess, read);
            Velsavik.GetGameData();
            Until(() => got != null);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnGetGameDataSuccess, read);
            return got;
        }

        private static string Value(System.Collections.Generic.Dictionary<string, object> data, string key)
        {
            object v;
            // A missing key gives null, which compares unequal to any expected text, so the waits
            // keep going.
            return data.TryGetValue(key, out v) ? v.ToString() : null;
        }

        [Fact]
        public void CloudSavePostsCountersAndKeepsTheLargerOnReading()
        {
            OpenLoginFromTheMenu();
            string name = Account("cloud");
            LogIn(name, "secret1");
            UntilShown("Profile(Clone)");
            // The login reads the cloud and a new account's reading posts the whole set; the player scores after that, once its posts have landed.
            Until(() => Value(Cloud(), "PROFILE_LIFE_TIME_PTS") == "0");
            // The extra second lets the login's posts reach the server before the scoring below.
            m_Host.RunFor(1f);
            IglooSaveGameManager.Instance.AddProfileLifeTimePts(120);
            AchievementManager.Instance.CompleteRoad(new System.Collections.Generic.List<CarcPlayer> { new CarcPlayer(ECreatePlayerType.Human, 0, 0, name) }, 3, false);
            // Cloud is called twice in each check, and each call is a separate read from the
            // server.
            Until(() => Value(Cloud(), "PROFILE_LIFE_TIME_PTS") == "120" && Value(Cloud(), "A_MAKING_CONNECTIONS") == "1");

            Boot();
            Until(() => MonoSingleton<IglooSaveGameManager>.IsInstantiated && ApplicationManager.Instance.IsReady);
            // After a restart on fresh data, two roads are counted locally before logging in.
            IglooSaveGameManager.Instance.AddProfileTotalRoads();
            IglooSaveGameManager.Instance.AddProfileTotalRoads();
            OpenLoginFromTheMenu();
            LogIn(name, "secret1");
            // At login the larger value of each counter wins: lifetime points are 120 from the
            // cloud over 0 locally, roads are 2 locally over the cloud's value, and the
            // achievement goal is 1 from the cloud.
            Until(() => IglooSaveGameManager.Instance.DataProfile.m_LifeTimePts == 120);
            Assert.Equal(2, IglooSaveGameManager.Instance.DataProfile.m_TotalRoads);
            Assert.Equal(1, IglooSaveGameManager.Instance.DataAchievements.GetAchievementGoal(AchievementList.MAKING_CONNECTIONS));
            // The merged road count is then posted back, so the cloud ends up holding 2.
            Until(() => Value(Cloud(), "PROFILE_TOTAL_ROADS") == "2");

            // A post that the server refuses, and one that gets no answer, are told.
            string failed = null;
            bool unanswered = false;
            // The listeners record a refused post's message and a request that got no answer.
            MonoSingleton<GenericEventManager>.Instance.AddListener<string>(EGlobalEvent.OnPostGameDataFail, m => failed = m);
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnRestAPINoResponse, () => unanswered = true);
            // An empty JSON array as game data is refused by the server, which raises the fail
            // event with its message.
            Velsavik.PostGameData("[]");
            Until(() => failed != null);
            string host = Velsavik.NetworkParameters.RestAPIHostName;
            // A freshly freed port has nothing listening on it, so the post gets no answer; the
            // finally restores the host for every later call.
            Velsavik.NetworkParameters.RestAPIHostName = "127.0.0.1:" + WebApiServer.FreePort();
            try
            {
                Velsavik.PostGameData("{}");
                Until(() => unanswered);
            }
            finally
            {
                Velsavik.NetworkParameters.RestAPIHostName = host;
            }
        }

        // What a finished game sends: the players' scores, of which the server keeps the logged-in player's.
        private void SendScoreAfterAGame(int score)
        {
            // The logged-in player's server id is read from the client.
            int me = Velsavik.GetMyPlayer().w_w_w_id;
            // Sends two pairs of id and score: one for an id 1000 above the player's with 99, and
            // the player's own; the server keeps only the logged-in player's.
            Velsavik.SendScoreToLeaderboard(new System.Collections.Generic.List<RentaBex.Common.Plugin.Utils.Tuple<int, int>>
            {
                new RentaBex.Common.Plugin.Utils.Tuple<int, int>(me + 1000, 99), new RentaBex.Common.Plugin.Utils.Tuple<int, int>(me, score)
            });
            // One second lets the post reach the server.
            m_Host.RunFor(1f);
        }

        [Fact]
        public void AScoreSentAfterAGameShowsInTheLeaderboardWithTheRank()
        {
            OpenLoginFromTheMenu();
            string best = Account("best");
            LogIn(best, "secret1");
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected);
            // The first account scores 80, above the second account's 57 below, so the second
            // account ranks 2.
            SendScoreAfterAGame(80);

            // The second account opens the leaderboard from the game list (the menu's Online, then the login popup).
            Boot();
            Until(() => MonoSingleton<NordadexManager>.IsInstantiated && MonoSingleton<NordadexManager>.Instance.AppIsConnected && ConnectionManager.Instance.Connected);
            UntilShown("MainMenu(Clone)/Online");
            // Online with no user logged in opens the login popup, and logging in there leads to
            // the game list.
            Do("click MainMenu(Clone)/Online");
            UntilShown("LoginPopup(Clone)/Ok");
            string name = Account("rank");
            LogIn(name, "secret1");
            UntilShown("GameListScreen(Clone)/Leaderboard");
            Until(() => MonoSingleton<NordadexManager>.Instance.UserConnected);
            SendScoreAfterAGame(57);
            // The player's own line of the leaderboard.
            RentaBex.Common.Plugin.Network.OnlineLeaderboardData mine = null;
            Action<RentaBex.Common.Plugin.Network.OnlineLeaderboardData> got = d => mine = d;
            MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, got);
            // The player's own line is read through the client; the listener is attached before
            // the request and removed after the answer.
            Velsavik.GetUserScoreToLeaderboard();
            Until(() => mine != null);
            MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnGetScoreOnLeaderboardSuccess, got);
            // The score stored for this player is the 57 just sent, not the 99 sent for the other
            // id.
            Assert.Equal(57, mine.GetPlayer(Velsavik.GetMyPlayer().w_w_w_id).m_Score);
            Assert.Equal("", Do("click GameListScreen(Clone)/Leaderboard"));
            // Waits until the first account's name appears, so the list has loaded.
            UntilShown("\"" + best + "\"");
            string screens = GameHost.Screens();
            Assert.Contains("\"" + name + "\"  (Leaderboard(Clone)/MyInfo/Name)", screens);
            Assert.Contains("\"2\"  (Leaderboard(Clone)/MyInfo/Rank)", screens);
            Assert.Contains("\"57\"  (Leaderboard(Clone)/MyInfo/Score)", screens);
            // Games shows 1, the one score sent by this account.
            Assert.Contains("\"1\"  (Leaderboard(Clone)/MyInfo/Games)", screens);
            Assert.Contains("\"1\"  (Leaderboard(Clone)/Content/LeaderboardElement", screens);
            Assert.Contains("GenericPopup(Clone)/Button1", screens);
            // Its Info tells how many more games give a rank.
            Do("click GenericPopup(Clone)/Button1");
            Assert.Equal("", Do("click Leaderboard(Clone)/Info"));
            // With one game played, the message asks for 19 more, so 20 games give a rank.
            UntilShown("\"Play 19 more games to be ranked.\"  (Tooltip(Clone)/Box/Message)");
            Do("click Tooltip(Clone)/Close");
            Until(() => !GameHost.Screens().Contains("Tooltip(Clone)"));
        }

        [Fact]
        public void CrossPromotionShowsTheShowcaseProducts()
        {
            Until(() => MonoSingleton<NordadexManager>.IsInstantiated && MonoSingleton<NordadexManager>.Instance.AppIsConnected && ConnectionManager.Instance.Connected);
            UntilShown("MainMenu(Clone)/MoreGames");
            Assert.Equal("", Do("click MainMenu(Clone)/MoreGames"));
            // Looks up the content again on every call, because the tiles are rebuilt when the
            // screen is shown again.
            Func<RentaBex.CrossPromo.Plugin.UI.TileContainer[]> tiles = () => GameHost.FindByPath("CrossPromo(Clone)/MoreGames/Content")
                .GetComponentsInChildren<RentaBex.CrossPromo.Plugin.UI.TileContainer>();
            // The first opening shows the featured products (the steam ones tagged so: two of the four).
            Until(() => GameHost.FindByPath("CrossPromo(Clone)/MoreGames/Content") != null && tiles().Length == 2 && Array.TrueForAll(tiles(), t => t.Image.sprite != null));

            // A tile opens its product's details with its pictures; a picture zooms, Back returns to the tiles.
            Assert.Equal("", Do("click CrossPromo(Clone)/MoreGames/Content/Tile(Clone)#0"));
            // Opening a tile shows its product's name in the details view.
            UntilShown("\"Harbor Lanterns\"  (CrossPromo(Clone)/GameDetails/Name)");
            Until(() => GameHost.FindByPath("CrossPromo(Clone)/GameDetails/Images/Image(Clone)#1/Picture") != null);
            // While the details are open, the list of tiles is gone.
            Assert.Null(GameHost.FindByPath("CrossPromo(Clone)/MoreGames"));
            Assert.Equal("", Do("click CrossPromo(Clone)/GameDetails/Images/Image(Clone)#0"));
            // Clicking a picture shows Zoom, and clicking Zoom removes it.
            Assert.NotNull(GameHost.FindByPath("CrossPromo(Clone)/GameDetails/Zoom"));
            Assert.Equal("", Do("click CrossPromo(Clone)/GameDetails/Zoom"));
            Assert.Null(GameHost.FindByPath("CrossPromo(Clone)/GameDetails/Zoom"));
            Assert.Equal("", Do("click CrossPromo(Clone)/GameDetails/Back"));
            Assert.Null(GameHost.FindByPath("CrossPromo(Clone)/GameDetails"));
            // Back removes the details, and the two tiles are listed again.
            Until(() => GameHost.FindByPath("CrossPromo(Clone)/MoreGames/Content") != null && tiles().Length == 2);
        }
    }
}
