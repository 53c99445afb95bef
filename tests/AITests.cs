/*
 * Boots the program on its own data folder and checks that an AI game draws its now/later ratio
 * from the hard range of the loaded AI canvas asset.
 */
using System;
using System.Linq;
using NodeEditorFramework;
using UnityEngine.Internal;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class AITests : BootedHost
    {
        public AITests() : base("ai") { }

        [Fact]
        public void HardLevelDrawsItsOwnNowLaterRatio()
        {
            AICanvas canvas = (AICanvas)AssetLoader.Load("AI/AICanvas", typeof(AICanvas));
            // Each range is pinned to a single value, 0.9 for easy and 0.3 for hard, so the drawn
            // ratio is exact and shows which range it came from.
            canvas.RatioNowLaterEasyMin = canvas.RatioNowLaterEasyMax = 0.9f;
            canvas.RatioNowLaterHardMin = canvas.RatioNowLaterHardMax = 0.3f;
            Cheats_AI.TriggerAIFunctionalTest("H", "H", "N", "N", "N", "N");
            CarcGameInfo info = GameManager.Instance.GameInfo;
            Assert.True(RunUntil(() => info.PlayersBySlotIndex.Values.Any(p => ((AIAgent)p.Agent).AIAction != null), 120f));

            // The game must use this very asset instance, or the edited ranges above would not
            // reach it.
            Assert.Same(canvas, GameManager.Instance.Game.AICanvas);
            Assert.Equal(0.3f, canvas.m_RatioNowLater);
        }
    }
}
