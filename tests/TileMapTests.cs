/*
 * Tests tile loading and tile matching. Each test first instantiates the TileManager prefab in the
 * booted host. One test checks the shuffled draw piles and per-type tile counts for combinations
 * of game versions. The others build an unstarted game's board with MakeBoard, put tiles on it
 * with Place, and ask the board which rotations fit at given positions. MakeBoard has to run
 * before Place, because Place reads tile instances that MakeBoard's loading coroutines create.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class TileMapTests : BootedHost
    {
        public TileMapTests() : base("tiles")
        {
        }

        /// <summary>
        /// Builds the version mask that the TileManager takes, setting one flag per game version
        /// from its enum value; a repeated version sets the same flag again, and no arguments give
        /// an empty mask.
        /// </summary>
        private static MaskFlag Versions(params EGameVersion[] aVersions)
        {
            MaskFlag flags = new MaskFlag();
            foreach (EGameVersion v in aVersions) flags.AddFlag((int)v);
            return flags;
        }

        // The scene's TileManager with the tiles of the given sets loaded, and a board (of a game instance not started).
        private Board MakeBoard(params EGameVersion[] aVersions)
        {
            UnityEngine.Object.Instantiate(UnityEngine.Internal.AssetLoader.Load("Prefabs/Game/TileManager", typeof(GameObject)));
            // Loading runs as one coroutine per set, so the one-second RunFor that follows gives
            // them frames to finish before any tile instance is looked up.
            foreach (EGameVersion v in aVersions) TileManager.Instance.StartCoroutine(TileManager.Instance.LoadTileMapTilesInstances(v));
            m_Host.RunFor(1f);
            GameObject game = new GameObject("Game");
            // The game object stays inactive, so its components' Unity callbacks don't run, and
            // the board is reset by hand on the next lines instead.
            game.SetActive(false);
            GameInstance instance = game.AddComponent<GameInstance>();
            instance.Board = game.AddComponent<Board>();
            instance.Board.Reset();
            GameManager.Instance.PoolCreatorGame = game.AddComponent<PoolCreator>();
            // An empty pool array gives the pool creator nothing to spawn for this game.
            GameManager.Instance.PoolCreatorGame.pooledObject = new PooledObject[0];
            GameManager.Instance.SetGameInstance(instance);
            return instance.Board;
        }

        private static TileData Place(Board aBoard, int aTileId, int aX, int aY)
        {
            TileData data = TileManager.Instance.GetTileInstance(aTileId).m_TileData;
            // The position is set first and the free positions are updated from the placed tile
            // after it; the connection queries in these tests read the board that results.
            aBoard.HypotheticalSetCurrentTilePos(data, new BoardPosition(aX, aY));
            aBoard.UpdateFreePos(data);
            return data;
        }

        [Fact]
        public void DrawPileHasEachSetsTiles()
        {
            UnityEngine.Object.Instantiate(UnityEngine.Internal.AssetLoader.Load("Prefabs/Game/TileManager", typeof(GameObject)));
            var basePile = TileManager.Instance.GetRandomTileOrder(Versions(EGameVersion.Classic));
            // Distinct counts different ids only, so 72 here means the base set's order holds 72
            // different ids.
            Assert.Equal(72, basePile.Distinct().Count());
            var riverPile = TileManager.Instance.GetRandomTileOrder(Versions(EGameVersion.Classic, EGameVersion.River));
            // 84 is the 72 base tiles plus the 12 river ids 1200 to 1211, which the next line
            // requires as the first 12 entries of the pile, before any base tile.
            Assert.Equal(84, riverPile.Count);
            Assert.All(riverPile.Take(12), id => Assert.InRange(id, 1200, 1211));
            // 90 different ids with the inns set leaves 18 ids that the set adds to the base 72.
            Assert.Equal(90, TileManager.Instance.GetRandomTileOrder(Versions(EGameVersion.Classic, EGameVersion.InnsAndCathedrals)).Distinct().Count());

            GameManager.Instance.GameInfo.GameVersions = Versions(EGameVersion.Classic);
            // The game info's versions are set before the tiles-left table is built; for the base
            // set it then holds 24 tile types whose counts add up to 72.
            TileManager.Instance.SetTypeTileLeft(true);
            Assert.Equal(24, TileManager.Instance.GetRemaingTileLeftInGame().Count);
            Assert.Equal(72, TileManager.Instance.GetRemaingTileLeftInGame().Values.Sum());
            Assert.Equal(9, TileManager.Instance.GetAmountOfTiles(ETileType.Classic_RoadCurve));
            Assert.Equal(8, TileManager.Instance.GetAmountOfTiles(ETileType.Classic_RoadStraight));
            Assert.Equal(4, TileManager.Instance.GetAmountOfTiles(ETileType.Classic_CastleEdgeRoadStraight));
        }

        [Fact]
        public void BoardRefusesATileWhoseEdgesDontMatch()
        {
            Board board = MakeBoard(EGameVersion.Classic);
            Place(board, 1007, 0, 0);  // the start tile: castle on top, road from left to right
            TileData abbey = TileManager.Instance.GetTileInstance(1002).m_TileData;
            TileData road = TileManager.Instance.GetTileInstance(1050).m_TileData;
            // Around the start tile: at (1,0) the abbey fits in no rotation and at (0,-1) in all
            // four; at (1,0) the road fits in two of its four rotations and at (0,1) in none.
            Assert.Empty(board.GetAvailableConnections(abbey, new BoardPosition(1, 0)).m_Rotation);
            Assert.Equal(4, board.GetAvailableConnections(abbey, new BoardPosition(0, -1)).m_Rotation.Count);
            Assert.Equal(2, board.GetAvailableConnections(road, new BoardPosition(1, 0)).m_Rotation.Count);
            Assert.Empty(board.GetAvailableConnections(road, new BoardPosition(0, 1)).m_Rotation);

            // A line of castle and one of garden match whichever stands first.
            TileLine castle = new TileLine(), garden = new TileLine();
            for (int i = 0; i < TileData.GRIDLENGTH; i++)
            {
                // A section's type is a bit mask with one bit per ETileSectionType value, so
                // shifting 1 by the enum value sets exactly that type's bit.
                castle.m_TileLine[i] = new TileSection { m_TileSectionType = 1 << (int)ETileSectionType.Castle };
                garden.m_TileLine[i] = new TileSection { m_TileSectionType = 1 << (int)ETileSectionType.Garden };
            }
            Assert.True(garden == castle);
            Assert.True(castle == garden);
        }

        [Fact]
        public void NoPlacementForTheDrawnTileGivesNoConnections()
        {
            // Only the river set is loaded, which holds ids 1200 to 1211, and those are the only
            // ids used below.
            Board board = MakeBoard(EGameVersion.River);
            Place(board, 1200, 0, 0);  // spring
            Place(board, 1211, 0, -1); // lake: every free edge of the river is a field
            // With the container holding one tile and the current index at it, the query looks
            // only at tile 1201; the lake has closed the river, so the expected answer is no
            // connection at all.
            board.m_TileContainer = new[] { TileManager.Instance.GetTileInstance(1201) };
            board.m_CurTileIndex = 0;
            GameManager.Instance.Game.IsMainThread = false;
            Assert.Empty(board.GetNextTileAvailableConnections());
        }
    }
}
