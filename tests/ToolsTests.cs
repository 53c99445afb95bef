/*
 * Drives the booted game through its development tools the way a player would, sending text
 * commands to the host (key, click, type, tap, scene) and reading back the screen dump from
 * GameHost.Screens. The tests cover the F12 cheat console and its sections, the console scene, the
 * debug log, the meeple slot viewer, the region debug view, the unit-test loop of AI games, both
 * tutorials and the tile selector. Section and Line turn the dump into the element paths that
 * commands need. RunUntil advances game time in slices until a condition holds. RunCheat and
 * StartAIGame open the console on a category before acting in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Allalor.Igloo.CheatManager;
using Host;
using LorvaTor.TutorialModule;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class ToolsTests : BootedHost
    {
        public ToolsTests() : base("tools", 0.5f) { }

        // Runs frames until the condition holds (game time; the game spreads some work over frames by real time).
        private bool RunUntil(Func<bool> condition, float seconds = 120f)
        {
            // Runs quarter-second slices and checks the condition between them, so a change is
            // seen within 0.25 s of game time; with seconds 1 it runs at most four slices (t = 0,
            // 0.25, 0.5, 0.75). The final check hands the caller the state at the end even when
            // time ran out.
            for (float t = 0f; t < seconds && !condition(); t += 0.25f) m_Host.RunFor(0.25f);
            return condition();
        }

        private static string Section()
        {
            // The dump writes each text element as its quoted text, two spaces, then its path in
            // brackets; group 1 is the section label's text, or an empty string when the label
            // isn't in the dump.
            return Regex.Match(GameHost.Screens(), "\"([^\"]*)\"  \\(SectionBg/SectionNameLabel\\)").Groups[1].Value;
        }

        // The cheat console's line that shows a title (or an argument's name).
        private static string Line(string title)
        {
            // Matches the element whose quoted text is exactly the title and captures the path
            // before /Title. For a title at Row/Title it returns "Row/", so callers can append
            // OkButton or Value; when the title has no parent part, or is not found, it returns ""
            // and the bare child name is used.
            Match m = Regex.Match(GameHost.Screens(), "\"" + Regex.Escape(title) + "\"  \\((?:([^/)]*)/)?Title\\)");
            // The trailing slash is added here so callers never have to deal with an empty prefix
            // themselves.
            return m.Groups[1].Success ? m.Groups[1].Value + "/" : "";
        }

        [Fact]
        public void CheatConsoleRunsACheatWithItsArguments()
        {
            // F12 toggles the console: this press opens it, and the press at the end of the test
            // closes it again.
            Do("key F12");
            List<string> sections = new List<string> { Section() };
            // Clicks Next until the first section's name comes back, so each section is listed
            // once and in the console's own order; this only ends because the sections wrap round.
            for (Do("click NextSectionButton"); Section() != sections[0]; Do("click NextSectionButton")) sections.Add(Section());
            Assert.Equal(new[] { "Achievements", "AI", "Benchmark", "InApp Purchase", "Meeple Viewer", "Nordadex Manager", "Profil", "QA", "Region", "SaveGame", "Unit Test" }, sections);
            // The achievements' cheat sets the progress of the achievements given a value.
            Do("type " + Line("    PIOUS") + "Value 1");
            // Do returns an empty string when the click went through. The argument line above
            // carries the name indented by four spaces, and its input is the sibling named Value.
            Assert.Equal("", Do("click " + Line("Set Specific Achievement") + "OkButton"));
            // Reads the goal straight from the save manager, showing that the typed value 1
            // reached the achievement data.
            Assert.Equal(1, global::MonoSingleton<IglooSaveGameManager>.Instance.DataAchievements.GetAchievementGoal(Boardgame.Achievement.AchievementList.PIOUS));
            while (Section() != "QA") Do("click PreviousSectionButton");
            // One dump of the QA section serves every ordering and default check below.
            string qa = GameHost.Screens();
            string[] order = { "\"Display FTUE Popup", "\"Display Tile Selector", "\"Max Tile", "\"    aMaxTile", "\"Play A Short Game", "\"Reset Cloud Data", "\"Win online game" };
            // Compares the positions of adjacent titles in the dump; the later title is the
            // assert's message, so a failure names the entry that came too early.
            for (int i = 1; i < order.Length; i++) Assert.True(qa.IndexOf(order[i - 1]) < qa.IndexOf(order[i]), order[i]);
            // Before any change, the short-game toggle reads off and its count field reads 20.
            Assert.Contains("[toggle] " + Line("    aIsShortGame") + "Value off", qa);
            Assert.Contains("[field] " + Line("    aShortGame") + "Value = \"20\"", qa);
            // The click turns the toggle on and the typed 12 replaces the 20, so the cheat below
            // runs with both.
            Do("click " + Line("    aIsShortGame") + "Value");
            Do("type " + Line("    aShortGame") + "Value 12");
            Assert.Equal("", Do("click " + Line("Play A Short Game") + "OkButton"));
            // The cast reaches the flags that the Play A Short Game cheat stores on the cheat
            // manager.
            CarcCheatManager cheats = (CarcCheatManager)CheatManager.Instance;
            Assert.True(cheats.IsShortGame);
            Assert.Equal(12, cheats.ShortGame);
            Do("type " + Line("    aMaxTile") + "Value 30");
            // The title carries its suffix here because Line matches the whole quoted text, not a
            // prefix.
            Do("click " + Line("Max Tile (0 default)") + "OkButton");
            Assert.Equal(30, GameManager.Instance.Cheat_NbMaxTileInGame);
            Do("key F12");
            // After the second F12 press, no part of the console is left in the dump.
            Assert.DoesNotContain("CheatConsole", GameHost.Screens());

            // The shipped build (not a development build) loads no development managers: F12 opens nothing.
            m_Host.Shutdown();
            // Starts a new host on the same data folder, with the debug-build flag cleared before
            // Start so that the new run starts as a non-development build.
            m_Host = new GameHost(m_Data);
            UnityEngine.Debug.isDebugBuild = false;
            m_Host.Start();
            m_Host.RunFor(5f);
            Do("key F12");
            Assert.DoesNotContain("CheatConsole", GameHost.Screens());
            // Not only is the console absent, the cheat manager singleton was never created.
            Assert.False(CheatManager.IsInstantiated);
        }

        [Fact]
        public void ConsolePanelCallsAMethodOfASceneObject()
        {
            // The console scene shows a suggestion list as soon as it loads.
            Do("scene ConsoleScene");
            Assert.Contains("Suggestion(Clone)", GameHost.Screens());
            // Input takes a Type.Method(arguments) line: first a method with one string argument,
            // then a property getter called by its get_ name.
            Do("type Input IglooSaveGameManager.SaveOfflinePlayerName(Tester)");
            Do("click Execute");
            // This is the output line for a call that returns nothing; the next assert checks that
            // its side effect reached the profile.
            Assert.Contains("\"Call succeeded with no return value\"  (Output)", GameHost.Screens());
            Assert.Equal("Tester", IglooSaveGameManager.Instance.DataProfile.m_OfflinePlayerName);
            Do("type Input ApplicationManager.get_IsReady");
            Do("click Execute");
            Assert.Contains("\"True\"  (Output)", GameHost.Screens());
        }

        [Fact]
        public void ShippedBuildHasNoConsolePanel()
        {
            // In the shipped build the scene command is unknown and there is no Input field to
            // type in, so the purchase call is never made and River stays unbought.
            Boot(aShipped: true);
            Assert.StartsWith("unknown command: scene", Do("scene ConsoleScene"));
            Assert.Equal("no active object at Input", Do("type Input GameManager.BuyNewContentSucess(2,True)"));
            Assert.False(IglooSaveGameManager.Instance.DataIAPStore.IsBuy(EGameVersion.River));
        }

        [Fact]
        public void DebugConsoleKeepsTheLog()
        {
            // mLogEntries is a private field, so it is read by reflection right after the warning
            // is logged.
            DebugConsole console = (DebugConsole)UnityEngine.Object.FindObjectOfType(typeof(DebugConsole));
            UnityEngine.Debug.LogWarning("tools check");
            List<string> log = (List<string>)typeof(DebugConsole).GetField("mLogEntries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(console);
            // A warning's entry starts with the yellow [?] marker, and the message ends the
            // entry's first line.
            Assert.Contains(log, e => e.StartsWith("<color=yellow><b>[?]</b></color> tools check\n"));
        }

        // Opens the cheat console on a category and runs the cheat with that title.
        private void RunCheat(string category, string title)
        {
            // The category must be one of the console's sections, because the loop that follows
            // clicks Next until that section is shown.
            Do("key F12");
            while (Section() != category) Do("click NextSectionButton");
            Do("click " + Line(title) + "OkButton");
        }

        [Fact]
        public void MeepleSlotViewerShowsATilesSlots()
        {
            // Load Scene opens the viewer, and the next F12 closes the console so that the
            // viewer's keys reach it.
            RunCheat("Meeple Viewer", "Load Scene");
            Do("key F12");
            Assert.Contains("p_tile_base_00(Clone)/Slot2_Road/MeepleSlot(Clone)", m_Host.Command("targets"));
            Do("key Keypad6");
            // The second tile's rotation is read before R, so the assert at the end can tell that
            // R turned that tile.
            ETileEdge before = MeepleSlotViewer.Instance.m_TileContainer[1].m_TileData.Rotation;
            Do("key R");
            string slots = m_Host.Command("targets");
            // After R, the targets hold no slots of p_tile_base_00 and do hold slots of
            // p_tile_base_01.
            Assert.DoesNotContain("p_tile_base_00", slots);
            Assert.Contains("p_tile_base_01(Clone)/Slot0_Field/MeepleSlot(Clone)", slots);
            Assert.NotEqual(before, MeepleSlotViewer.Instance.m_TileContainer[1].m_TileData.Rotation);
        }

        // An AI-against-AI game started from the AI cheat, with the given levels of its first players.
        private void StartAIGame(params string[] levels)
        {
            Do("key F12");
            while (Section() != "AI") Do("click NextSectionButton");
            // Level fields are found per player as AI1Level, AI2Level and so on, so levels[0] goes
            // to the first player; players with no level given keep their defaults.
            for (int i = 0; i < levels.Length; i++) Do("type " + Line("    AI" + (i + 1) + "Level") + "Value " + levels[i]);
            // The bare OkButton name is clicked while the AI section is the one on screen.
            Do("click OkButton");
        }

        [Fact]
        public void DebugRegionManagerShowsTheRegions()
        {
            StartAIGame("E", "E");
            // Game stays null until a game instance exists, so the null test has to come before
            // GameStarted is read.
            Assert.True(RunUntil(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted));
            // RunCheat leaves the console on the Region section, so the next two cheats are
            // clicked on that same section before F12 closes it.
            RunCheat("Region", "Castle to field");
            Do("click " + Line("Field to parent field") + "OkButton");
            Do("click " + Line("Display Castle GUID") + "OkButton");
            Do("key F12");
            // Waits until castle ids are shown, then one second more so the lines are drawn as
            // well.
            Assert.True(RunUntil(() => GameHost.FindByPath("DebugRegionManager/CastleGuids").transform.childCount > 0));
            m_Host.RunFor(1f);
            UnityEngine.LineRenderer[] lines = GameHost.FindByPath("DebugRegionManager/Lines").GetComponentsInChildren<UnityEngine.LineRenderer>();
            System.Reflection.FieldInfo ends = typeof(UnityEngine.LineRenderer).GetField("m_Positions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // m_Positions is read by reflection, and at least one line must join two different
            // points.
            Assert.Contains(lines, l => ((UnityEngine.Vector3[])ends.GetValue(l))[0] != ((UnityEngine.Vector3[])ends.GetValue(l))[1]);
            TMPro.TextMeshPro[] ids = GameHost.FindByPath("DebugRegionManager/CastleGuids").GetComponentsInChildren<TMPro.TextMeshPro>();
            Assert.NotEmpty(ids);
            // int.Parse throws on a label that is not a number, which fails the test just as a
            // negative id would.
            Assert.All(ids, t => Assert.True(int.Parse(t.text) >= 0));
        }

        [Fact]
        public void UnitTestScreenPlaysAIGamesInALoopAndReportsEach()
        {
            // Short games (the QA cheat ends a game after its fifth tile), then the unit test window: an easy AI against a hard one, in a loop.
            RunCheat("QA", "Play A Short Game");
            Do("click " + Line("    aIsShortGame") + "Value");
            Do("type " + Line("    aShortGame") + "Value 4");
            Do("click " + Line("Play A Short Game") + "OkButton");
            while (Section() != "Unit Test") Do("click NextSectionButton");
            // The unit test window is opened from its own section of the console.
            Do("click " + Line("Display Unit Test Window") + "OkButton");
            Do("click UnitTest(Clone)/GameOptions/Player_01");
            // One click on Player_01 and three on Player_02 are what give the levels asserted
            // below, Easy then Hard.
            for (int i = 0; i < 3; i++) Do("click UnitTest(Clone)/GameOptions/Player_02");
            Do("click UnitTest(Clone)/GameOptions/RandomAI");
            Do("click UnitTest(Clone)/GameOptions/RandomNbPlayer");
            Do("click UnitTest(Clone)/GameOptions/RandomExpansion");
            // LoopGame has to be on already, because the end of the test waits for a second game
            // to start by itself.
            Assert.Contains("[toggle] UnitTest(Clone)/GameOptions/LoopGame on", GameHost.Screens());
            Do("click UnitTest(Clone)/Valide");
            Assert.True(RunUntil(() => GameManager.Instance.Game != null && GameManager.Instance.Game.GameStarted));
            Assert.True(UnitTestManager.Instance.UnitTestStarted);
            Assert.Equal("GameScene", GameSceneManager.Instance.CurrentScene);
            // The players are taken once here; after the next game starts, the first of them must
            // be gone, which shows a new game with new players.
            CarcPlayer[] players = GameManager.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToArray();
            Assert.Equal(new[] { EAILevel.Easy, EAILevel.Hard }, players.Select(p => ((AIAgent)p.Agent).AILevel));
            // A whole game's report: the scoreboard with each player's name, AI level, total as the score system counts it, and rank.
            Assert.True(RunUntil(() => UnitTestManager.Instance.EndGameSequenceFinished, 300f));
            // Tiles played are the total minus the tiles left; with the short-game count of 4 set
            // above, that comes to 5.
            Assert.Equal(5, GameManager.Instance.Game.Board.TotalGameTiles - GameManager.Instance.Game.Board.TileLeftCount);
            string report = GameHost.Screens();
            ScoreSystem scores = GameManager.Instance.Game.ScoreSystem;
            // Every player's total is computed once, for the rank formula below.
            int[] totals = players.Select(p => scores.GetPlayerTotalScore(p)).ToArray();
            foreach (CarcPlayer p in players)
            {
                // Finds the player's scoreboard slot from the slot whose Name shows the player's
                // name, then checks that slot's Score, Rank and AI icon.
                string slot = Regex.Match(report, "\"" + p.Name + "\"  \\((ScoreboardScreen\\(Clone\\)/Slots/Slot\\d)/Name\\)").Groups[1].Value;
                Assert.Contains("\"" + scores.GetPlayerTotalScore(p) + "\"  (" + slot + "/Score)", report);
                // The rank is 1 plus the number of distinct totals above the player's, so tied
                // players share a rank: totals 40 and 30 give ranks 1 and 2, while 30 and 30 give
                // 1 and 1.
                Assert.Contains("\"" + (1 + totals.Distinct().Count(t => t > scores.GetPlayerTotalScore(p))) + "\"  (" + slot + "/Rank)", report);
                // The AI icon's sprite is named AI followed by the level's enum name, for example
                // AIEasy.
                Assert.Equal("AI" + ((AIAgent)p.Agent).AILevel, GameHost.FindByPath(slot + "/AI").GetComponent<UnityEngine.UI.Image>().sprite.name);
            }
            // Then back to the menu, and the next game.
            Assert.True(RunUntil(() => GameSceneManager.Instance.CurrentScene == "MenuScene"));
            // A second game starting on its own, without any click, is what shows that the loop
            // works.
            Assert.True(RunUntil(() => GameSceneManager.Instance.CurrentScene == "GameScene" && GameManager.Instance.Game.GameStarted));
            Assert.True(UnitTestManager.Instance.UnitTestStarted);
            Assert.DoesNotContain(players[0], GameManager.Instance.GameInfo.PlayersBySlotIndex.Values);
            // Stop Unit Test ends the loop, and UnitTestStarted is cleared.
            RunCheat("Unit Test", "Stop Unit Test");
            Assert.False(UnitTestManager.Instance.UnitTestStarted);
        }

        // The board's first target of a kind, as "x y" for a tap.
        private string Target(string kind)
        {
            // The targets list holds one target per line, ending in "at x y"; the first line of
            // the given kind wins, and when there is none the result is a single space.
            Match m = Regex.Match(m_Host.Command("targets"), "^" + kind + " .* at (\\d+) (\\d+)$", RegexOptions.Multiline);
            return m.Groups[1].Value + " " + m.Groups[2].Value;
        }

        [Fact]
        public void FirstRunPopupLeadsToTheTutorialWhichPlaysToItsEnd()
        {
            // A fresh data folder: the menu asks at once.
            m_Host.Shutdown();
            // The host is shut down before its data folder is deleted, so that the next boot
            // starts with no saved data.
            Directory.Delete(m_Data, true);
            Boot(true);
            // With no saved data, the menu opens straight away on the first-run popup.
            Assert.Contains("\"Ftue message.\"  (GenericPopup(Clone)/Message)", GameHost.Screens());
            Do("click GenericPopup(Clone)/Button1");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("\"Block a 1a\"")));
            Assert.Equal("TutoScene", GameSceneManager.Instance.CurrentScene);
            Assert.Equal(TutorialManager.ETutorialStep.STEP_INTRO, TutorialManager.Instance.TutorialStep);
            Do("click ToolTip/Next");
            // One Next click moves the tutorial from its intro to the first placement step.
            Assert.Equal(TutorialManager.ETutorialStep.STEP_PLACE_FIRST_TILE, TutorialManager.Instance.TutorialStep);
            Assert.Contains("\"Block a 2a\"", GameHost.Screens());
            // At this step exactly one tile placement is offered.
            Assert.Single(Regex.Matches(m_Host.Command("targets"), "^TilePlacement ", RegexOptions.Multiline));
            (List<string> texts, List<TutorialManager.ETutorialStep> steps) = PlayTheBaseTutorial();
            string[] script = { "STEP_TILEPLACEMENT", "STEP_PLACEMEEPLE", "STEP_PLACEMEEPLEDONE", "STEP_BOT_START1", "STEP_BOT_PLACETILE1", "STEP_BOT_MEEPLEBACK", "STEP_SHOWSCORE", "STEP_SHOW_MEEPLECOUNTER", "STEP_PLACETILE2", "STEP_CONFIRMTILE2", "STEP_PLACEMEEPLE2", "STEP_TUTOBOT_LASTTILE2", "STEP_MONASTERY_TILE", "STEP_MONASTERY_ROTATE", "STEP_MONASTERY_MEEPLE", "STEP_DONE", "STEP_DONE2", "STEP_WAITENDGAME", "STEP_WAIT_RESULT_ROAD_CLICK", "STEP_WAIT_RESULT_CITY_CLICK", "STEP_WAIT_RESULT_MONASTERY_CLICK" };
            // Keeps only the script's steps, in the order they were first reached; Distinct keeps
            // first occurrences, so a step that is reached again later does not change the order.
            Assert.Equal(script, steps.Select(st => st.ToString()).Where(script.Contains).Distinct());
            // Except leaves any listed tip that was never shown, so the result must be empty; no
            // tip may show a text that starts with CARC_.
            Assert.Empty(new[] { "Block a 3a", "Block a 4a", "Block a 6a", "Opponent turn1", "Block b 2a", "Block b 4a", "Block b 3a", "Block b 5a", "Block b 6a", "Block b2 3a", "Block b2 5a", "Block b2 4a" }.Except(texts));
            Assert.DoesNotContain(texts, t => t.StartsWith("CARC_"));
            // Its popup goes with its scene, and the tutorial plays again from the rules and tutorials list.
            Assert.DoesNotContain("TutorialPopup", GameHost.Screens());
            // On the menu, the tutorial's objects must be gone.
            OnlyTheMenusObjectsAreLeft();
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/RulesNTutorials");
            // Element #0 is the first entry of the list, the base game, whose tutorial is replayed
            // here.
            Do("click RulesNTutorialsElement(Clone)#0/Tutorial");
            Do("click GenericPopup(Clone)/Button1");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("\"Block a 1a\"")));
            // On the replay, exactly one tutorial popup is in the overlay.
            Assert.Single(Regex.Matches(GameHost.Screens(), "^overlay / TutorialPopup", RegexOptions.Multiline));
            // The replay must reach the script's steps in the same order as the first run.
            Assert.Equal(script, PlayTheBaseTutorial().steps.Select(st => st.ToString()).Where(script.Contains).Distinct());
        }

        // Plays the base game's tutorial from its first tip as a player would, to its scoreboard and back to the menu; its
        // tips' texts and its steps. A popup's Next, else one turn of the first tile, the place the script offers (the first of
        // the abbey's three), the shown follower slot, the Confirm button; the opponent plays its script, then the AI the rest of the game.
        private (List<string> texts, List<TutorialManager.ETutorialStep> steps) PlayTheBaseTutorial()
        {
            List<string> texts = new List<string>();
            // turned is local to each call, so each run of the tutorial turns its tile once.
            ETileEdge? turned = null;
            List<TutorialManager.ETutorialStep> steps = new List<TutorialManager.ETutorialStep>();
            // Runs at most 200 turns. Each turn does one action or lets one second pass, and the
            // loop stops as soon as the scoreboard's MainMenu button appears.
            for (int i = 0; i < 200 && !GameHost.Screens().Contains("ScoreboardScreen(Clone)/MainMenu"); i++)
            {
                string screens = GameHost.Screens(), targets = m_Host.Command("targets");
                TutorialManager.ETutorialStep step = TutorialManager.Instance.TutorialStep;
                // A step is added only when it differs from the last one recorded, so a run of
                // turns at one step counts once.
                if (steps.LastOrDefault() != step) steps.Add(step);
                // The null-conditional gives null when the popup's text isn't shown, and that turn
                // records nothing.
                string tip = GameHost.FindByPath("TutorialPopup(Clone)/ToolTip/Text")?.GetComponent<TMPro.TextMeshProUGUI>().text;
                if (tip != null && !texts.Contains(tip)) texts.Add(tip);
                MatchCollection places = Regex.Matches(targets, "^TilePlacement .* at (\\d+ \\d+)$", RegexOptions.Multiline);
                // Tiles are placed only in the place-tile state, and only at the player's placing
                // steps: the first tile, the second, and every step from the monastery tile on,
                // which relies on the enum's order.
                bool toPlace = GameManager.Instance.Game.GameFlow.GetGameState() == GAMEFLOW_STATE.PLACETILE && (step == TutorialManager.ETutorialStep.STEP_PLACE_FIRST_TILE || step == TutorialManager.ETutorialStep.STEP_PLACETILE2 || step >= TutorialManager.ETutorialStep.STEP_MONASTERY_TILE);
                // The order of the checks is the priority: a shown Next, then the single rotation,
                // then a follower with Confirm (except while waiting for the end of the game),
                // then a placement, then Confirm alone, and otherwise time passes.
                if (Regex.IsMatch(screens, "\\[button\\] Next ")) Do("click ToolTip/Next");
                else if (step == TutorialManager.ETutorialStep.STEP_TILEPLACEMENT && turned == null)
                {
                    // The rotation before the tap lets the assert check that tapping TileRotation
                    // turned the tile.
                    turned = GameManager.Instance.Game.Board.CurrentTile.m_TileData.Rotation;
                    Do("tap " + Target("TileRotation"));
                    Assert.NotEqual(turned, GameManager.Instance.Game.Board.CurrentTile.m_TileData.Rotation);
                }
                else if (targets.Contains("PlaceMeeple ") && step != TutorialManager.ETutorialStep.STEP_WAITENDGAME) { Do("tap " + Target("PlaceMeeple")); Do("click HUD(Clone)/Confirm"); }
                else if (places.Count > 0 && toPlace) Do("tap " + places[0].Groups[1].Value);
                else if (screens.Contains("[button] HUD(Clone)/Confirm\n")) Do("click HUD(Clone)/Confirm");
                else m_Host.RunFor(1f);
            }
            // The scoreboard's tip must appear within 5 s, and no tiles may be left, so the game
            // was played to its end.
            Assert.True(RunUntil(() => GameHost.Screens().Contains("\"Block d 2a\"  (ScoreboardScreen(Clone)/ToolTips/Text)"), 5f));
            Assert.Equal(0, GameManager.Instance.Game.Board.TileLeftCount);
            Assert.True(RunUntil(() => GameHost.Screens().Contains("[button] ScoreboardScreen(Clone)/MainMenu\n")));
            // The MainMenu click is awaited as a button first, so it lands once the scoreboard
            // accepts it.
            Do("click ScoreboardScreen(Clone)/MainMenu");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("[button] MainMenu(Clone)/Local")));
            return (texts, steps);
        }

        // From the rules and tutorials list: starts the Inns & Cathedrals tutorial and plays it to its end panel; each step's text.
        private List<string> PlayTheInnsAndCathedralsTutorial()
        {
            // Element #3 is the fourth set in the list, which the list test shows has a tutorial
            // button.
            Do("click RulesNTutorialsElement(Clone)#3/Tutorial");
            Do("click GenericPopup(Clone)/Button1");
            // LHTutorialManager is null while the scene loads, so the null test has to come first.
            Assert.True(RunUntil(() => LHTutorialManager.Instance != null && LHTutorialManager.Instance.IsTutorialActive() && GameHost.Screens().Contains("[button] Next ")));
            Assert.Equal("LHTutoScene", GameSceneManager.Instance.CurrentScene);
            // Each step's text as the step is reached.
            List<string> texts = new List<string>();
            // reach waits for a step index and then records the tooltip text shown, so texts[i]
            // holds step i's text.
            Action<int> reach = i =>
            {
                Assert.True(RunUntil(() => LHTutorialManager.Instance.CurrentTutorial.CurrentStepIndex == i));
                texts.Add(Regex.Match(GameHost.Screens(), "\"([^\"]+)\"  \\(ToolTip/Text\\)").Groups[1].Value);
            };
            // The opponent's setup tile and farmer are on the board; the places for the drawn tile show once the first text is read.
            reach(0);
            // At step 0 no placement is offered yet.
            Assert.DoesNotContain("TilePlacement ", m_Host.Command("targets"));
            Do("click ToolTip/Next");
            reach(1);
            // The first offered placement is tapped and confirmed, which moves the tutorial on to
            // step 2.
            Do("tap " + Target("TilePlacement"));
            Do("click HUD(Clone)/Confirm");
            reach(2);
            // The big follower is picked from the dispenser before its slot is tapped and
            // confirmed.
            Do("click HUD(Clone)/MeepleDispensor/MeepleBigFollower");
            reach(3);
            Do("tap " + Target("PlaceMeeple"));
            Do("click HUD(Clone)/Confirm");
            // The opponent's turn, then the last text.
            reach(4);
            // Step 4 passes without any input; step 5's Next closes the last text.
            reach(5);
            Do("click ToolTip/Next");
            return texts;
        }

        [Fact]
        public void RulesAndTutorialsListsThemAndTheInnsAndCathedralsTutorialPlaysItsStepsToItsEnd()
        {
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/RulesNTutorials");
            string list = GameHost.Screens();
            string[] names = { "Base game", "Abbot", "River", "Inns and Cathedrals" };
            // Each set name must sit at its own index in the list's content, from #0 to #3.
            for (int i = 0; i < names.Length; i++) Assert.Contains("\"" + names[i] + "\"  (RulesNTutorials(Clone)/Content/RulesNTutorialsElement(Clone)#" + i + "/Name)", list);
            // The base game first; tutorial buttons on the two sets that have a tutorial (the base game's, the fourth's).
            Assert.Equal(new[] { "0", "3" }, Regex.Matches(list, "#(\\d)/Tutorial\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
            // Six texts, one for each of steps 0 to 5, named Teach fields1 to Teach fields6.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }.Select(n => "Teach fields" + n), PlayTheInnsAndCathedralsTutorial());
            Assert.True(LHTutorialManager.Instance.IsTutorialDone());
            // The end panel: its text and its buttons' labels.
            string end = GameHost.Screens();
            // The end panel's text and both button labels are read from one dump.
            Assert.Contains("\"New image end\"  (End/Text)", end);
            Assert.Contains("MainMenu \"Return to menu\"", end);
            Assert.Contains("Rules \"Generic rules\"", end);
            Do("click TutorialPopup/End/MainMenu");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("[button] MainMenu(Clone)/Local")));
            // Back at the menu, the tutorial manager's instance is gone.
            Assert.Null(LHTutorialManager.Instance);
        }

        [Fact]
        public void TheInnsAndCathedralsTutorialsEndPanelOpensTheRules()
        {
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/RulesNTutorials");
            PlayTheInnsAndCathedralsTutorial();
            List<string> exceptions = new List<string>();
            // Collects logged exceptions only between subscribing and unsubscribing; the handler
            // is removed before the assert so it doesn't outlive the test.
            UnityEngine.Application.LogCallback log = (text, stack, type) => { if (type == UnityEngine.LogType.Exception) exceptions.Add(text); };
            UnityEngine.Application.logMessageReceived += log;
            Do("click TutorialPopup/End/Rules");
            // Waits until the loading screen is gone, so the rules have finished loading before
            // anything is checked.
            Assert.True(RunUntil(() => !GameHost.Screens().Contains("LoadingScreen(Clone)")));
            UnityEngine.Application.logMessageReceived -= log;
            Assert.Empty(exceptions);
            // The rules open on the base game's overview title as their first entry.
            Assert.Contains("\"How to play base game overview title\"  (Rules(Clone)/Content/RuleTitleElement(Clone)#0)", GameHost.Screens());
            Do("click Rules(Clone)/Back");
            // Back leads to the options screen, with the rules gone from the dump.
            Assert.True(RunUntil(() => GameHost.Screens().Contains("[button] Options(Clone)/Settings") && !GameHost.Screens().Contains("Rules(Clone)")));
        }

        [Fact]
        public void CheatTileSelectorListsTheTiles()
        {
            RunCheat("QA", "Display Tile Selector");
            // Running the cheat closes the console and opens the selector.
            Assert.DoesNotContain("CheatConsole", GameHost.Screens());
            Assert.Contains("CheatTileSelector(Clone)/Done", GameHost.Screens());
            UnityEngine.Transform tiles = GameHost.FindByPath("CheatTileSelector(Clone)/TileSelector/Content").transform;
            // The selector lists 72 entries, as many as the base set's draw pile.
            Assert.Equal(72, tiles.childCount);
            // The sixth entry must hold a Tile component among its children.
            Assert.NotNull(tiles.GetChild(5).GetComponentInChildren<Tile>());
            Do("click CheatTileSelector(Clone)/Done");
            Assert.DoesNotContain("CheatTileSelector", GameHost.Screens());
        }
    }
}
