using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using NodeEditorFramework;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using UnityEngine.Internal;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class AITests : BootedHost
    {
        public AITests() : base("ai") { }

        // A local game of AI players, set up as the game's AI functional test does it.
        private static CarcGameInfo StartGame(params ECreatePlayerType[] aPlayers)
        {
            CarcGameInfo info = GameManager.Instance.GameInfo;
            info.Reset("GameManager");
            info.IsOnline = false;
            for (int i = 0; i < aPlayers.Length; i++)
            {
                info.AddPlayer(aPlayers[i], "AI " + i, i, i, i);
            }
            info.CarcGameState.MakeEventVersion();
            info.CarcGameState.StartColorAssignment();
            GameManager.Instance.LoadGame();
            return info;
        }

        private void RunUntil(Func<bool> aDone, float aSeconds)
        {
            for (float t = 0; t < aSeconds && !aDone(); t += 1f)
            {
                m_Host.RunFor(1f);
            }
            Assert.True(aDone());
        }

        [Fact]
        public void EachLevelPlacesLegalTilesAndFollowersAndEndsItsTurn()
        {
            CarcGameInfo info = StartGame(ECreatePlayerType.AIEasy, ECreatePlayerType.AIMedium, ECreatePlayerType.AIHard);
            Func<int, bool> placedFollower = p => info.CarcGameState.Events.OfType<PlaceMeepleEvent>().Any(e => e.PlayerLocalID == p);
            RunUntil(() => Enumerable.Range(0, 3).All(placedFollower) && info.CarcGameState.TurnPlayed >= 6, 600f);

            Assert.Equal(new[] { EAILevel.Easy, EAILevel.Medium, EAILevel.Hard },
                Enumerable.Range(0, 3).Select(p => ((AIAgent)info.PlayersBySlotIndex[p].Agent).AILevel));
            List<TileData> tiles = GameManager.Instance.Game.Board.TileGrid.Values.ToList();
            Assert.True(tiles.Count > 6);
            foreach (TileData a in tiles)
            {
                List<TileData> neighbours = tiles.Where(b => Math.Abs(a.Position.x - b.Position.x) + Math.Abs(a.Position.y - b.Position.y) == 1).ToList();
                Assert.NotEmpty(neighbours);
                Assert.All(neighbours, b => Assert.True(a.CanConnect(b), a.m_Name + " beside " + b.m_Name));
            }
        }

        [Fact]
        public void HardLevelDrawsItsOwnNowLaterRatio()
        {
            AICanvas canvas = (AICanvas)AssetLoader.Load("AI/AICanvas", typeof(AICanvas));
            canvas.RatioNowLaterEasyMin = canvas.RatioNowLaterEasyMax = 0.9f;
            canvas.RatioNowLaterHardMin = canvas.RatioNowLaterHardMax = 0.3f;
            CarcGameInfo info = StartGame(ECreatePlayerType.AIHard, ECreatePlayerType.AIHard);
            RunUntil(() => info.PlayersBySlotIndex.Values.Any(p => ((AIAgent)p.Agent).AIAction != null), 120f);

            Assert.Same(canvas, GameManager.Instance.Game.AICanvas);
            Assert.Equal(0.3f, canvas.m_RatioNowLater);
        }
    }
}
