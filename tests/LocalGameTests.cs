using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class LocalGameTests : IDisposable
    {
        private const string Slots = "CreateLocalGame(Clone)/Players/CreateGamePlayer(Clone)#";
        private const string AIs = "CreateGameTypeOfPlayer(Clone)/AIPanel/AIs/TypeOfPlayerSlot(Clone)#";
        private readonly string m_Data = Path.Combine(Path.GetTempPath(), "local-" + Guid.NewGuid().ToString("N"));
        private readonly GameHost m_Host;

        public LocalGameTests()
        {
            m_Host = new GameHost(m_Data, 1f / 30f);
            BootedHost.ResetSingletons();
            BootedHost.StartPastFirstRun(m_Host);
            m_Host.RunFor(5f);
        }

        public void Dispose()
        {
            m_Host.Shutdown();
            Directory.Delete(m_Data, true);
        }

        private void Do(string command)
        {
            Assert.Equal("", m_Host.Command(command));
            m_Host.RunFor(1f);
        }

        private bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds; t += m_Host.Step)
            {
                if (done()) return true;
                m_Host.Frame();
            }
            return done();
        }

        private static GameInstance Game { get { return GameManager.Instance.Game; } }

        // The menu's local game with the default human and easy AI, plus the AIs picked (0 easy, 1 medium, 2 hard) in the next slots.
        private void NewGame(params int[] aiLevels)
        {
            Do("click MainMenu(Clone)/Local");
            for (int i = 0; i < aiLevels.Length; i++)
            {
                Do("click " + Slots + (i + 2));
                Do("click " + AIs + aiLevels[i]);
            }
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted && Game.GameFlow != null, 30f));
        }

        private static bool OnScreen(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            return p.z > 0f && p.x > 20f && p.y > 20f && p.x < UnityEngine.Screen.width - 20f && p.y < UnityEngine.Screen.height - 20f;
        }

        private void Tap(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            Assert.Equal("", m_Host.Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y)));
            m_Host.RunFor(0.5f);
        }

        [Fact]
        public void CreateLocalGameWithEachAILevelAndTheBaseSet()
        {
            // Settings' Back keeps the quality it shows (High), which puts clouds over the board.
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/Settings");
            Do("click Settings(Clone)/Back");
            Do("click Options(Clone)/Back");
            Assert.Equal((int)EGraphicsQuality.High, IglooSaveGameManager.Instance.DataSettings.m_Quality);
            Do("click MainMenu(Clone)/Local");
            Do("click CreateLocalGame(Clone)/Expansions/List/CreateGameExpansion(Clone)#1/Activation");
            Assert.False(IglooSaveGameManager.Instance.DataIAPStore.IsBuy(EGameVersion.River));
            Assert.False(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.River));
            Do("click " + Slots + "2");
            Do("click " + AIs + "1");
            Do("click " + Slots + "3");
            Do("click " + AIs + "2");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            Assert.Equal(new[] { ECreatePlayerType.Human, ECreatePlayerType.AIEasy, ECreatePlayerType.AIMedium, ECreatePlayerType.AIHard },
                GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Select(p => p.CreatedPlayerType).OrderBy(t => t));
            Assert.Equal(72, Game.Board.TotalGameTiles);
            Assert.Contains("HUD(Clone)/Pause", GameHost.Screens());
        }

        [Fact]
        public void HumanTurnPlacesARotatedTileAndAFollower()
        {
            NewGame();
            CarcPlayer me = GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().First(p => p.CreatedPlayerType == ECreatePlayerType.Human);
            Assert.True(RunUntil(() => GameManager.Instance.GameInfo.CurrentPlayer == me && Game.GameFlow.GetGameState() == GAMEFLOW_STATE.PLACETILE && Game.Board.CurrentTile != null && Game.Board.CurrentTile.gameObject.activeInHierarchy, 60f));
            Tap(new Vector3(20f, 0f, 20f));
            Assert.Equal(GAMEFLOW_STATE.PLACETILE, Game.GameFlow.GetGameState());
            SelectionSquare square = UnityEngine.Object.FindObjectsOfType<SelectionSquare>().First(s => s.gameObject.activeInHierarchy);
            Tap(square.transform.position);
            Assert.Equal(GAMEFLOW_STATE.ROTATETILE, Game.GameFlow.GetGameState());
            Tile tile = Game.Board.CurrentTile;
            ETileEdge before = tile.m_TileData.Rotation;
            Tap(tile.transform.position);
            Assert.True(GameHost.Targets().Contains("TileRotation") ? tile.m_TileData.Rotation != before : tile.m_TileData.Rotation == before);
            Do("click HUD(Clone)/Confirm");
            Assert.NotNull(TileManager.Instance._TileDropAnimParam._TileDropFX);
            if (Game.GameFlow.GetGameState() == GAMEFLOW_STATE.PLACEMEEPLE)
            {
                MeepleSlotObj slot = UnityEngine.Object.FindObjectsOfType<MeepleSlotObj>().First(s => s.gameObject.activeInHierarchy);
                Tap(slot.transform.position);
                Assert.Equal(6, me.MeeplesLeft[EMeepleType.Follower]);
                Do("click HUD(Clone)/Confirm");
            }
            Assert.True(RunUntil(() => GameManager.Instance.GameInfo.CurrentPlayer != me, 30f));
            Assert.Equal(tile.m_TileData.m_Key, Game.Board.TileGrid.Values.Last().m_Key);
        }

        // The menu's local game with a second human in place of the default AI.
        private void NewGameOfTwoHumans()
        {
            Do("click MainMenu(Clone)/Local");
            Do("click " + Slots + "1");
            Do("click CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
        }

        private bool WaitForTileTurn(float seconds)
        {
            return RunUntil(() => Game.EndGameSequenceStarted || Game.GameFlow.GetGameState() == GAMEFLOW_STATE.PLACETILE && UnityEngine.Object.FindObjectsOfType<SelectionSquare>().Any(s => s.gameObject.activeInHierarchy), seconds);
        }

        private string[] Followers()
        {
            return GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().Select(p => p.Name + ":" + p.MeeplesLeft[EMeepleType.Follower]).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void PauseLeaveAndResumeTheSavedGame()
        {
            NewGameOfTwoHumans();
            for (int i = 0; i < 3; i++)
            {
                Assert.True(WaitForTileTurn(30f));
                PlayTurnByTaps(true);
            }
            Assert.True(WaitForTileTurn(30f));
            string[] board = Game.Board.TileGrid.Select(p => p.Key + ":" + p.Value.m_Key + ":" + p.Value.Rotation).OrderBy(x => x).ToArray();
            string[] followers = Followers();
            Do("click HUD(Clone)/Pause");
            Do("click PauseScreen(Clone)/Leave");
            Do("click GenericPopup(Clone)/Button1");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("MainMenu(Clone)/Resume") && !GameHost.Screens().Contains("Resume (not interactable)"), 30f));
            Do("click MainMenu(Clone)/Resume");
            Do("click ResumeGame(Clone)/List/ResumeListGameOffline(Clone)/Play");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted && !GameManager.Instance.GameInfo.GameState.IsLoading, 60f));
            Assert.True(WaitForTileTurn(30f));
            Assert.Equal(board, Game.Board.TileGrid.Select(p => p.Key + ":" + p.Value.m_Key + ":" + p.Value.Rotation).OrderBy(x => x).ToArray());
            Assert.Equal(followers, Followers());
        }

        // One human turn by taps: the first place marked for the tile, a follower on the first free slot when asked, confirmed.
        private void PlayTurnByTaps(bool follower)
        {
            SelectionSquare square = null;
            for (int i = 0; i < 6 && square == null; i++)
            {
                square = UnityEngine.Object.FindObjectsOfType<SelectionSquare>().FirstOrDefault(s => s.gameObject.activeInHierarchy && OnScreen(s.transform.position));
                if (square == null) Do("pinch 960 540 800 200");
            }
            Assert.NotNull(square);
            Tap(square.transform.position);
            Do("click HUD(Clone)/Confirm");
            if (Game.GameFlow.GetGameState() != GAMEFLOW_STATE.PLACEMEEPLE) return;
            MeepleSlotObj slot = UnityEngine.Object.FindObjectsOfType<MeepleSlotObj>().FirstOrDefault(s => s.gameObject.activeInHierarchy && s.m_Mesh[0].enabled);
            if (follower && slot != null) Tap(slot.transform.position);
            Do("click HUD(Clone)/Confirm");
        }

        [Fact]
        public void GameOfTwoHumansScoresAndEndsOnTheResultScreens()
        {
            NewGameOfTwoHumans();
            CarcPlayer[] players = GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToArray();
            int turns = 0;
            bool returned = false;
            int[] left = players.Select(p => p.MeeplesLeft[EMeepleType.Follower]).ToArray();
            while (!Game.EndGameSequenceStarted && turns < 200)
            {
                returned |= players.Where((p, i) => p.MeeplesLeft[EMeepleType.Follower] > left[i]).Any();
                left = players.Select(p => p.MeeplesLeft[EMeepleType.Follower]).ToArray();
                if (!WaitForTileTurn(30f)) break;
                if (Game.EndGameSequenceStarted) break;
                PlayTurnByTaps(true);
                turns++;
            }
            Assert.True(Game.EndGameSequenceStarted, "turns " + turns + " left " + Game.Board.TileLeftCount + " " + Game.GameFlow.GetGameState());
            Assert.True(players.Sum(p => Game.ScoreSystem.GetPlayerTotalScore(p)) > 0);
            Assert.True(returned);
            // The profile counts the regions that scored for the player the code takes for this device's own.
            ProfileData profile = IglooSaveGameManager.Instance.DataProfile;
            int mine = players.Where(p => p.IsMeReally()).Sum(p => Game.ScoreSystem.GetPlayerTotalScoreBeforeEndOfGame(p));
            Assert.Equal(mine > 0, profile.m_TotalRoads + profile.m_TotalCastles + profile.m_TotalAbbeys > 0);
            Assert.True(RunUntil(() => GameHost.Screens().Contains("\"Roads\"  (ResultScreen(Clone)/Header/Text)"), 600f), GameHost.Screens());
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<WinnerScreen>().Any(), 600f), GameHost.Screens());
            var winners = Game.ScoreSystem.GetWinners();
            if (winners.Count == 1) Assert.Contains("\"" + winners[0].Name + "\"", GameHost.Screens());
            else Assert.Contains("TieScreen(Clone)", GameHost.Screens());
            Assert.True(RunUntil(() => GameHost.Screens().Contains("ScoreboardScreen(Clone)/MainMenu"), 120f));
            Assert.Contains("\"Cities\"", GameHost.Screens());
            Assert.DoesNotContain("CARC_HUD", GameHost.Screens());
            Do("click ScoreboardScreen(Clone)/MainMenu");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("MainMenu(Clone)/Local"), 30f));
        }

        [Fact]
        public void TilesWithNoPlaceOnTheBoardAreSetAside()
        {
            NewGameOfTwoHumans();
            Assert.True(WaitForTileTurn(30f));
            Assert.Contains(Game.Board.m_TileContainer.Skip(Game.Board.m_CurTileIndex), t => t.m_ShieldCastle != null);
            Game.Board.m_FreePos.Clear();
            Assert.Null(Game.Board.GetNextTileAvailableConnections());
            Assert.Equal(0, Game.Board.TileLeftCount);
        }

        [Fact]
        public void RiverAndInnsAndCathedralsPlayByTheirRules()
        {
            IglooSaveGameManager.Instance.DataIAPStore.BuyItem(EGameVersion.River);
            IglooSaveGameManager.Instance.DataIAPStore.BuyItem(EGameVersion.InnsAndCathedrals);
            Do("click MainMenu(Clone)/Local");
            Do("click CreateLocalGame(Clone)/Expansions/List/CreateGameExpansion(Clone)#1/Activation");
            Do("click CreateLocalGame(Clone)/Expansions/List/CreateGameExpansion(Clone)#2/Activation");
            Do("click " + Slots + "1");
            Do("click CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            Assert.True(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.River) && GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.InnsAndCathedrals));
            Tile[] order = Game.Board.m_TileContainer;
            int rivers = order.Count(t => t.m_TileData.GameVersion == EGameVersion.River);
            Assert.True(rivers > 0 && order.Take(rivers).All(t => t.m_TileData.GameVersion == EGameVersion.River));
            int turns = 0;
            while (!Game.EndGameSequenceStarted && turns < 200 && WaitForTileTurn(30f) && !Game.EndGameSequenceStarted)
            {
                PlayTurnByTaps(turns % 3 == 0);
                turns++;
            }
            Assert.True(Game.EndGameSequenceStarted, "turns " + turns + " left " + Game.Board.TileLeftCount + " " + Game.GameFlow.GetGameState());
            RoadRegion[] inns = Game.Board.BoardState.GetAllRootRegions().OfType<RoadRegion>().Where(r => r.NumberOnInns > 0).ToArray();
            Assert.NotEmpty(inns);
            Assert.All(inns, r => Assert.True(r.IsRegionClosed() ? r.GetRegionScore(true) > 0 && r.GetRegionScore(true) % 2 == 0 : r.GetRegionScore(true) == 0));
            Assert.True(RunUntil(() => GameHost.Screens().Contains("ScoreboardScreen(Clone)/MainMenu"), 600f));
        }

        [Fact]
        public void AIOnlyGameOfEachLevelRunsToTheEnd()
        {
            Do("click MainMenu(Clone)/Local");
            GameHost.FindByPath(Slots + "0").GetComponent<CreateGamePlayer2>().SetPlayerType(ECreatePlayerType.AIHard);
            Do("click " + Slots + "2");
            Do("click " + AIs + "1");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            Assert.Equal(new[] { EAILevel.Easy, EAILevel.Medium, EAILevel.Hard },
                GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Select(p => ((AIAgent)p.Agent).AILevel).OrderBy(l => l));
            Assert.True(RunUntil(() => Game.m_ScoreboardScreen != null, 3000f), Game.Board.TileLeftCount + " " + Game.GameFlow.GetGameState());
            Assert.Equal(0, Game.Board.TileLeftCount);
            Assert.Equal(72, Game.Board.TileGrid.Count);
            Assert.True(GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().All(p => Game.ScoreSystem.GetPlayerTotalScore(p) > 0));
        }

        [Fact]
        public void CameraPansZoomsAndTurnsToBirdView()
        {
            NewGameOfTwoHumans();
            Assert.True(WaitForTileTurn(30f));
            CameraTarget cam = GameManager.Instance.CamTarget;
            Func<float> distance = () => Vector3.Distance(cam.CameraGamePlay.transform.position, cam.transform.position);
            Vector3 at = cam.transform.position;
            Do("drag 960 540 1300 700");
            Assert.True(Vector3.Distance(at, cam.transform.position) > 0.5f);
            float far = distance();
            Do("pinch 960 540 200 800");
            Assert.True(distance() < far - 0.1f);
            float near = distance();
            Do("key Minus");
            Assert.True(distance() > near);
            Do("click HUD(Clone)/BirdView");
            Assert.True(cam.IsBirdView && cam.CameraGamePlay.orthographic);
        }
    }
}
