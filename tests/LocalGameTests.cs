/*
 * Plays local games through the UI on the booted host with clicks, taps, drags, pinches and keys.
 * The tests cover game creation with AI levels and expansions, tile and follower placement, pause
 * and resume from a save, scoring and result screens, legal AI moves and camera control. Taps
 * target world positions: Tap converts them to screen points with the main camera, and OnScreen
 * keeps only points inside a 20-pixel margin. Most game tests loop WaitForTileTurn and then
 * PlayTurnByTaps. WaitForTileTurn waits for the tile phase with a marked place, or for the end
 * sequence. PlayTurnByTaps taps a place, confirms, optionally places a follower, and confirms
 * again.
 */
using System;
using System.Linq;
using Host;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class LocalGameTests : BootedHost
    {
        /// <summary>
        /// The prefix of a player slot's path on the creation screen. The slot index is appended,
        /// as in Slots + "2".
        /// </summary>
        private const string Slots = "CreateLocalGame(Clone)/Players/CreateGamePlayer(Clone)#";
        /// <summary>
        /// The prefix of an AI choice on the player-type panel. The choice index is appended.
        /// </summary>
        private const string AIs = "CreateGameTypeOfPlayer(Clone)/AIPanel/AIs/TypeOfPlayerSlot(Clone)#";

        public LocalGameTests() : base("local", 1f, 1f / 30f) { }

        /// <summary>
        /// Read on every access. The value is null before a game exists, which is why the start
        /// checks test Game != null before GameStarted.
        /// </summary>
        private static GameInstance Game { get { return GameManager.Instance.Game; } }

        private static bool OnScreen(Vector3 world)
        {
            // Since the position is projected through Camera.main, its z is the depth in front of
            // the camera. A point behind the camera has z <= 0 and is rejected.
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            // The 20-pixel margin keeps taps off the very edges of the screen.
            return p.z > 0f && p.x > 20f && p.y > 20f && p.x < UnityEngine.Screen.width - 20f && p.y < UnityEngine.Screen.height - 20f;
        }

        private void Tap(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            // The invariant culture formats the coordinates with a '.' decimal point under any
            // locale. An empty reply means the tap was carried out.
            Assert.Equal("", m_Host.Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y)));
            // Half a second of game time lets the tap's effect happen before the caller checks the
            // state.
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
            // Entry #1 is River. It is not owned, so clicking its Activation must not add River to
            // the game's versions.
            Do("click CreateLocalGame(Clone)/Expansions/List/CreateGameExpansion(Clone)#1/Activation");
            Assert.False(IglooSaveGameManager.Instance.DataIAPStore.IsBuy(EGameVersion.River));
            Assert.False(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.River));
            // Slots 2 and 3 get AI choices #1 and #2. Sorted by type, the four players must then
            // be one human and one AI of each level.
            Do("click " + Slots + "2");
            Do("click " + AIs + "1");
            Do("click " + Slots + "3");
            Do("click " + AIs + "2");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            Assert.Equal(new[] { ECreatePlayerType.Human, ECreatePlayerType.AIEasy, ECreatePlayerType.AIMedium, ECreatePlayerType.AIHard },
                GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Select(p => p.CreatedPlayerType).OrderBy(t => t));
            // With only the base set selected, the game holds 72 tiles.
            Assert.Equal(72, Game.Board.TotalGameTiles);
            Assert.Contains("HUD(Clone)/Pause", GameHost.Screens());
        }

        [Fact]
        public void HumanTurnPlacesARotatedTileAndAFollower()
        {
            NewGameOfTwoHumans();
            // The first turn whose tile fits a marked place in more than one way (the turns before it are played without followers).
            SelectionSquare square = null;
            for (int turn = 0; turn < 20 && square == null; turn++)
            {
                Assert.True(WaitForTileTurn(30f));
                // Positions where the current tile can be laid in more than one rotation. Only
                // there can a tap on the tile change its rotation.
                var turning = Game.Board.GetNextTileAvailableConnections().Where(c => c.m_Rotation.Count > 1).Select(c => c.m_Pos).ToList();
                square = UnityEngine.Object.FindObjectsOfType<SelectionSquare>().FirstOrDefault(s => s.gameObject.activeInHierarchy && OnScreen(s.transform.position) && turning.Contains(s.Position));
                if (square == null) PlayTurnByTaps(false);
            }
            Assert.NotNull(square);
            CarcPlayer me = (CarcPlayer)GameManager.Instance.GameInfo.CurrentPlayer;
            // A tap on a point of the board with no marked place must leave the game in PLACETILE.
            Tap(new Vector3(20f, 0f, 20f));
            Assert.Equal(GAMEFLOW_STATE.PLACETILE, Game.GameFlow.GetGameState());
            Tap(square.transform.position);
            Assert.Equal(GAMEFLOW_STATE.ROTATETILE, Game.GameFlow.GetGameState());
            Tile tile = Game.Board.CurrentTile;
            ETileEdge before = tile.m_TileData.Rotation;
            // TileRotation must be a target that can be tapped before the tile is tapped to turn.
            Assert.Contains("TileRotation", GameHost.Targets());
            Tap(tile.transform.position);
            Assert.NotEqual(before, tile.m_TileData.Rotation);
            Do("click HUD(Clone)/Confirm");
            // Confirming the tile starts its drop animation, with its effect set, and moves the
            // game on to the follower step.
            Assert.NotNull(TileManager.Instance._TileDropAnimParam._TileDropFX);
            Assert.Equal(GAMEFLOW_STATE.PLACEMEEPLE, Game.GameFlow.GetGameState());
            MeepleSlotObj slot = UnityEngine.Object.FindObjectsOfType<MeepleSlotObj>().First(s => s.gameObject.activeInHierarchy && s.m_Mesh[0].enabled);
            Tap(slot.transform.position);
            // The player's follower count must already read 6 after the tap, before Confirm.
            Assert.Equal(6, me.MeeplesLeft[EMeepleType.Follower]);
            Do("click HUD(Clone)/Confirm");
            Assert.True(RunUntil(() => GameManager.Instance.GameInfo.CurrentPlayer != me, 30f));
            // The last entry of TileGrid must be the tile just laid, so this check relies on new
            // tiles being added at the end.
            Assert.Equal(tile.m_TileData.m_Key, Game.Board.TileGrid.Values.Last().m_Key);
        }

        // The menu's local game with a second human in place of the default AI.
        private void NewGameOfTwoHumans(string aSecondName = null)
        {
            Do("click MainMenu(Clone)/Local");
            Do("click " + Slots + "1");
            Do("click CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)");
            // The name is written into the slot's name field after the slot becomes human and
            // before Go, so the game starts with that name.
            if (aSecondName != null) GameHost.FindByPath(Slots + "1").GetComponent<CreateGamePlayer2>().m_PlayerName.text = aSecondName;
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
        }

        private bool WaitForTileTurn(float seconds)
        {
            // The end sequence also counts as success, so turn loops can stop when the game ends.
            // The && binds tighter than ||, so the PLACETILE and active-square test forms one
            // alternative.
            return RunUntil(() => Game.EndGameSequenceStarted || Game.GameFlow.GetGameState() == GAMEFLOW_STATE.PLACETILE && UnityEngine.Object.FindObjectsOfType<SelectionSquare>().Any(s => s.gameObject.activeInHierarchy), seconds);
        }

        private string[] Followers()
        {
            // Each entry is "name:count", sorted, so two calls can be compared whatever the slot
            // order.
            return GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().Select(p => p.Name + ":" + p.MeeplesLeft[EMeepleType.Follower]).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void PauseLeaveAndResumeTheSavedGame()
        {
            NewGameOfTwoHumans("Ann, (B|C)"); // a name that holds the save format's separators
            for (int i = 0; i < 3; i++)
            {
                Assert.True(WaitForTileTurn(30f));
                PlayTurnByTaps(true);
            }
            Assert.True(WaitForTileTurn(30f));
            // The snapshot is taken at the start of a tile turn, the same point that
            // WaitForTileTurn reaches after the resume.
            string[] board = Game.Board.TileGrid.Select(p => p.Key + ":" + p.Value.m_Key + ":" + p.Value.Rotation).OrderBy(x => x).ToArray();
            string[] followers = Followers();
            Do("click HUD(Clone)/Pause");
            string pause = GameHost.Screens();
            Assert.All(new[] { "Pause\"  (PauseScreen(Clone)/Title", "Resume\"  (PauseScreen(Clone)/Resume/Label", "Return to menu\"  (PauseScreen(Clone)/Leave/Label",
                "Forfeit\"  (PauseScreen(Clone)/Forfeit/Label", "Rules\"  (PauseScreen(Clone)/Rules/Label" }, l => Assert.Contains("\"" + l, pause));
            Do("click PauseScreen(Clone)/Leave");
            // Button1 confirms leaving. The game is saved, and the Resume button on the menu
            // becomes interactable once the save is listed.
            Do("click GenericPopup(Clone)/Button1");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("MainMenu(Clone)/Resume") && !GameHost.Screens().Contains("Resume (not interactable)"), 30f));
            OnlyTheMenusObjectsAreLeft();
            Do("click MainMenu(Clone)/Resume");
            // With only one save, the list entry's path carries no #index.
            Do("click ResumeGame(Clone)/List/ResumeListGameOffline(Clone)/Play");
            // GameStarted alone is not enough: the checks must wait until loading the saved state
            // has finished.
            Assert.True(RunUntil(() => Game != null && Game.GameStarted && !GameManager.Instance.GameInfo.GameState.IsLoading, 60f));
            Assert.True(WaitForTileTurn(30f));
            Assert.Equal(board, Game.Board.TileGrid.Select(p => p.Key + ":" + p.Value.m_Key + ":" + p.Value.Rotation).OrderBy(x => x).ToArray());
            Assert.Equal(followers, Followers());
        }

        // One human turn by taps: the first place marked for the tile, a follower on the first free slot when asked, confirmed.
        private void PlayTurnByTaps(bool follower)
        {
            SelectionSquare square = null;
            // Each search that finds no on-screen marked place is followed by a pinch, for at most
            // six searches before the assertion fails.
            for (int i = 0; i < 6 && square == null; i++)
            {
                square = UnityEngine.Object.FindObjectsOfType<SelectionSquare>().FirstOrDefault(s => s.gameObject.activeInHierarchy && OnScreen(s.transform.position));
                if (square == null) Do("pinch 960 540 800 200");
            }
            Assert.NotNull(square);
            Tap(square.transform.position);
            Do("click HUD(Clone)/Confirm");
            // When the game does not offer a follower step after the tile is confirmed, the turn
            // is already over.
            if (Game.GameFlow.GetGameState() != GAMEFLOW_STATE.PLACEMEEPLE) return;
            // A road's slot first, a field's last: a follower on a field never comes back during the game.
            MeepleSlotObj slot = UnityEngine.Object.FindObjectsOfType<MeepleSlotObj>().Where(s => s.gameObject.activeInHierarchy && s.m_Mesh[0].enabled)
                .OrderBy(s => s.transform.parent.GetComponent<MeepleSlot>().MeepleSlotType switch { EMeepleSlotType.Road => 0, EMeepleSlotType.Field => 2, _ => 1 }).FirstOrDefault();
            // When no follower is wanted or no slot is free, the following Confirm ends the turn
            // without placing one.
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
            // A follower came back when those in hand and those placed so far outnumber the followers the players started with.
            int start = players.Sum(p => p.MeeplesLeft[EMeepleType.Follower]);
            CarcGameState state = GameManager.Instance.GameInfo.CarcGameState;
            while (!Game.EndGameSequenceStarted && turns < 200)
            {
                // Example: if the players started with 14 followers in all, 11 in hand plus 3
                // placements gives 14, so nothing has come back; 12 in hand plus 3 placements
                // gives 15, which sets the flag. Once set, the flag stays set.
                returned |= players.Sum(p => p.MeeplesLeft[EMeepleType.Follower]) + state.Events.OfType<PlaceMeepleEvent>().Count() > start;
                // A wait that times out stops the loop, and the assertion below then reports the
                // turn count, the tiles left and the state.
                if (!WaitForTileTurn(30f)) break;
                if (Game.EndGameSequenceStarted) break;
                PlayTurnByTaps(true);
                turns++;
            }
            Assert.True(Game.EndGameSequenceStarted, "turns " + turns + " left " + Game.Board.TileLeftCount + " " + Game.GameFlow.GetGameState());
            Assert.True(players.Sum(p => Game.ScoreSystem.GetPlayerTotalScore(p)) > 0);
            Assert.True(returned, "turns " + turns + " placed " + state.Events.OfType<PlaceMeepleEvent>().Count() + " in hand " + string.Join(",", Followers()));
            // The profile counts the regions that scored for the player the code takes for this device's own.
            ProfileData profile = IglooSaveGameManager.Instance.DataProfile;
            // Only players for which IsMeReally is true are summed, and their scores are taken
            // before the end-of-game scoring.
            int mine = players.Where(p => p.IsMeReally()).Sum(p => Game.ScoreSystem.GetPlayerTotalScoreBeforeEndOfGame(p));
            // The profile's region totals must be positive exactly when that score is positive.
            Assert.Equal(mine > 0, profile.m_TotalRoads + profile.m_TotalCastles + profile.m_TotalAbbeys > 0);
            Assert.True(RunUntil(() => GameHost.Screens().Contains("\"Roads\"  (ResultScreen(Clone)/Header/Text)"), 600f), GameHost.Screens());
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<WinnerScreen>().Any(), 600f), GameHost.Screens());
            var winners = Game.ScoreSystem.GetWinners();
            // With one winner, the winner's name is shown. With more than one, the tie screen is
            // shown instead.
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
            // Adding the expansion to the saved preferences makes it selected when the creation
            // screen opens, as the next assertion checks.
            IglooSaveGameManager.Instance.DataGamePrefs.m_ExpansionsSelected.Add((int)EGameVersion.InnsAndCathedrals); // chosen in an earlier game: selected on opening
            Do("click MainMenu(Clone)/Local");
            Assert.True(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.InnsAndCathedrals));
            // River is owned now, so clicking entry #1 turns it on alongside Inns and Cathedrals.
            Do("click CreateLocalGame(Clone)/Expansions/List/CreateGameExpansion(Clone)#1/Activation");
            Do("click " + Slots + "1");
            Do("click CreateGameTypeOfPlayer(Clone)/PlayerPanel/Players/TypeOfPlayerSlot(Clone)");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            Assert.True(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.River) && GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersion.InnsAndCathedrals));
            Tile[] order = Game.Board.m_TileContainer;
            int rivers = order.Count(t => t.m_TileData.GameVersion == EGameVersion.River);
            // All the River tiles must come first in the draw order.
            Assert.True(rivers > 0 && order.Take(rivers).All(t => t.m_TileData.GameVersion == EGameVersion.River));
            // Played until a road with an inn is closed (else to the game's end).
            Func<RoadRegion[]> inns = () => Game.Board.BoardState.GetAllRootRegions().OfType<RoadRegion>().Where(r => r.NumberOnInns > 0).ToArray();
            int turns = 0;
            while (!inns().Any(r => r.IsRegionClosed()) && turns < 200 && WaitForTileTurn(30f) && !Game.EndGameSequenceStarted)
            {
                // A follower is placed on every third turn (turns 0, 3, 6 and so on).
                PlayTurnByTaps(turns % 3 == 0);
                turns++;
            }
            Assert.NotEmpty(inns());
            // A closed road with an inn must score a positive, even number of points. An open one
            // must score 0.
            Assert.All(inns(), r => Assert.True(r.IsRegionClosed() ? r.GetRegionScore(true) > 0 && r.GetRegionScore(true) % 2 == 0 : r.GetRegionScore(true) == 0));
        }

        [Fact]
        public void AIsOfEachLevelPlaceLegalTilesAndFollowers()
        {
            Do("click MainMenu(Clone)/Local");
            // Slot 0 is made a hard AI directly through its component, without going through the
            // panel.
            GameHost.FindByPath(Slots + "0").GetComponent<CreateGamePlayer2>().SetPlayerType(ECreatePlayerType.AIHard);
            Do("click " + Slots + "2");
            Do("click " + AIs + "1");
            Do("click CreateLocalGame(Clone)/Go");
            Assert.True(RunUntil(() => Game != null && Game.GameStarted, 30f));
            CarcPlayer[] players = GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToArray();
            Assert.Equal(new[] { EAILevel.Easy, EAILevel.Medium, EAILevel.Hard }, players.Select(p => ((AIAgent)p.Agent).AILevel).OrderBy(l => l));
            CarcGameState state = GameManager.Instance.GameInfo.CarcGameState;
            // There must be a follower placement for each player's local id, and at least six
            // turns. The failure message gives the tiles left and the state.
            Assert.True(RunUntil(() => players.All(p => state.Events.OfType<PlaceMeepleEvent>().Any(e => e.PlayerLocalID == p.LocalPlayerID)) && state.TurnPlayed >= 6, 600f),
                Game.Board.TileLeftCount + " " + Game.GameFlow.GetGameState());
            // The laid tiles: a tile that fits nowhere is set aside at 9999,9999 (Board.GetNextTileAvailableConnections), and the
            // turn's tile may stand on the grid before it is laid.
            TileData[] tiles = Game.Board.TileGrid.Values.Where(t => t.Position.x != 9999 && (Game.Board.CurrentTile == null || t != Game.Board.CurrentTile.m_TileData)).ToArray();
            Assert.True(tiles.Length > 6);
            foreach (TileData a in tiles)
            {
                // Neighbours are tiles at a grid distance of exactly 1, so diagonal tiles are not
                // counted. For example, (3,4) and (4,4) are neighbours, while (3,4) and (4,5) are
                // not.
                TileData[] neighbours = tiles.Where(b => Math.Abs(a.Position.x - b.Position.x) + Math.Abs(a.Position.y - b.Position.y) == 1).ToArray();
                Assert.NotEmpty(neighbours);
                Assert.All(neighbours, b => Assert.True(a.CanConnect(b), a.m_Name + " beside " + b.m_Name));
            }
        }

        [Fact]
        public void CameraPansZoomsAndTurnsToBirdView()
        {
            NewGameOfTwoHumans();
            Assert.True(WaitForTileTurn(30f));
            CameraTarget cam = GameManager.Instance.CamTarget;
            // The distance from the gameplay camera to its target is used as the measure of zoom.
            Func<float> distance = () => Vector3.Distance(cam.CameraGamePlay.transform.position, cam.transform.position);
            Vector3 at = cam.transform.position;
            Do("drag 960 540 1300 700");
            // Let go, the pan slows down and stops near where the fingers left it, far from the board's edges (40 away).
            m_Host.RunFor(2f);
            // The target must have moved at least 0.5 and at most 20 after the drag.
            Assert.InRange(Vector3.Distance(at, cam.transform.position), 0.5f, 20f);
            float far = distance();
            Do("pinch 960 540 200 800");
            // The pinch must bring the camera at least 0.1 closer to its target.
            Assert.True(distance() < far - 0.1f);
            float near = distance();
            Do("key Minus");
            // The Minus key must move the camera farther away than it was after the pinch.
            Assert.True(distance() > near);
            Do("click HUD(Clone)/BirdView");
            Assert.True(cam.IsBirdView && cam.CameraGamePlay.orthographic);
        }
    }
}
