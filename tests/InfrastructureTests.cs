/*
 * Exercises the booted game host end to end: save files and their recovery, the saved-game list,
 * game configuration serialization, menu audio, localization, achievements and the in-app shop.
 * Most tests write state through the IglooSaveGameManager singleton, or click UI objects by their
 * hierarchy path through Do. They then call Boot() to restart the host and check what is read back
 * from the files under m_Data. The two shop tests first open a loopback TcpListener with OpenShop
 * and give its port to the game as the server's port, so the connection check and the shop's ping
 * find something to connect to. They stop the listener in a finally block, so it closes even when
 * an assertion throws.
 */
using System;
using System.IO;
using System.Linq;
using Boardgame.Achievement;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests never drive the shared
    /// host and its singletons at the same time as another test in the "Application" collection.
    /// </summary>
    [Collection("Application")]
    public class InfrastructureTests : BootedHost
    {
        public InfrastructureTests() : base("infra") { }

        /// <summary>
        /// The getter reads Instance on every access instead of caching it, so after a Boot() the
        /// test sees whatever instance the host holds at that moment.
        /// </summary>
        private static IglooSaveGameManager Saves { get { return IglooSaveGameManager.Instance; } }

        [Fact]
        public void SaveFilesSurviveARestartAndADamagedFileIsReset()
        {
            Saves.SaveSettings(0.25f, 0.5f);
            Saves.DataLogin.m_Login = "player";
            Saves.SaveLoginStorageFile();
            Saves.SaveOfflinePlayerName("Ada");
            Saves.SetAchievementData(Boardgame.Achievement.AchievementList.PIOUS, 1);
            Saves.SetAchievementData(Boardgame.Achievement.AchievementList.METROPOLIS, 2);
            Saves.DataIAPStore.m_USD_CurrencyRate = 1.5f;
            Saves.SaveIAPStore();
            Saves.SaveLocalGamePrefs(2, new System.Collections.Generic.List<int> { 0, 1 });
            // Six kinds of data were written above, and the pattern must match exactly one file
            // more than that: seven files minus one must equal six.
            Assert.Equal(6, Directory.GetFiles(Path.Combine(m_Data, "Default"), "carcassonne*.data").Length - 1);
            // IndexOf returns -1 only when the UTF-8 bytes of "Ada" appear nowhere in the profile
            // file, so the name must not be stored as plain text even though it reads back after
            // the restart.
            Assert.Equal(-1, File.ReadAllBytes(Path.Combine(m_Data, "Default", "carcassonneProfile.data")).AsSpan().IndexOf("Ada"u8));

            // After the restart every value below must come from the files, because nothing is set
            // again before the checks.
            Boot();
            Assert.Equal(0.25f, Saves.DataSettings.m_MusicVolume);
            Assert.Equal("player", Saves.DataLogin.m_Login);
            Assert.Equal("Ada", Saves.DataProfile.m_OfflinePlayerName);
            Assert.Equal(1, Saves.DataAchievements.GetAchievementGoal(Boardgame.Achievement.AchievementList.PIOUS));
            Assert.Equal(2, Saves.DataAchievements.GetAchievementGoal(Boardgame.Achievement.AchievementList.METROPOLIS));
            Assert.Equal(1.5f, Saves.DataIAPStore.m_USD_CurrencyRate);
            Assert.Equal(new[] { 0, 1 }, Saves.DataGamePrefs.m_AILevel);

            string settings = Path.Combine(m_Data, "Default", "carcassonneSettings.data");
            byte[] bytes = File.ReadAllBytes(settings);
            // XOR with 0xFF flips all eight bits of the last byte, so the file keeps its length
            // but no longer matches what was written.
            bytes[bytes.Length - 1] ^= 0xFF;
            File.WriteAllBytes(settings, bytes);
            Boot();
            // Music volume was saved as 0.25, so reading 1 shows that the damaged file was
            // discarded and the settings were reset. The login file is untouched, which shows that
            // each file is loaded on its own.
            Assert.Equal(1f, Saves.DataSettings.m_MusicVolume);
            Assert.Equal("player", Saves.DataLogin.m_Login);
            // A second restart must still read 1, so the damaged file does not bring back the old
            // value.
            Boot();
            Assert.Equal(1f, Saves.DataSettings.m_MusicVolume);
        }

        [Fact]
        public void SavedGamesAreListedAndDeletedFromTheResumeScreen()
        {
            // A short move log that includes a StartGame line. The damaged save written below
            // holds only its Version line and has no start.
            const string game = "Version(0)\nPickColor(0,1)\nPickColor(1,0)\nStartGame(0,1,2,{},{0|1},{0|1},{1|2},{0|1},{Ada|Bot})\nNextPlayer(0,1)";
            // CreateSaveGame points CurrentSaveGame at the new save's file name, so the name is
            // read straight after each call, before the next create replaces it.
            Saves.CreateSaveGame(2, "first");
            string first = Saves.CurrentSaveGame;
            Saves.SaveGame(first, game);
            Saves.CreateSaveGame(3, "second");
            Saves.SaveGame(Saves.CurrentSaveGame, game);
            Saves.CreateSaveGame(2, "damaged");
            string damaged = Saves.CurrentSaveGame;
            Saves.SaveGame(damaged, "Version(0)");
            // The file of "first" must sort lowest by path. The list entry #0 checked below is
            // expected to show "first", and its Delete is clicked by index.
            Assert.Equal(Path.Combine(m_Data, "Default", "SaveGame", first), Directory.GetFiles(Path.Combine(m_Data, "Default", "SaveGame")).OrderBy(f => f).First());

            Boot();
            // The count includes the damaged file, which is still on disk at this point: 3, not 2.
            Assert.Equal(3, Saves.LocalSaveGameCount);
            Do("click MainMenu(Clone)/Resume");
            // This snapshot is taken once, while the list and popup are both shown. The "first"
            // and "second" checks further down read this snapshot, not the screens after the popup
            // closes.
            string screens = GameHost.Screens();
            // The damaged game (no start) is not listed; the popup that tells of it outlives the list's clean-up and its OK removes it.
            Assert.Contains("\"Corrupted saves\"  (GenericPopup(Clone)/Message)", screens);
            Do("click GenericPopup(Clone)/Button1");
            // Confirming the popup deletes the damaged save's file from disk, not just the list
            // entry.
            Assert.False(File.Exists(Path.Combine(m_Data, "Default", "SaveGame", damaged)));

            Assert.Contains("\"first\"  (ResumeGame(Clone)/List/ResumeListGameOffline(Clone)#0/Name)", screens);
            Assert.Contains("\"second\"  (ResumeGame(Clone)/List/ResumeListGameOffline(Clone)#1/Name)", screens);
            // Button1 of the confirmation popup accepts the deletion. Afterwards both the list
            // entry and the file must be gone.
            Do("click ResumeGame(Clone)/List/ResumeListGameOffline(Clone)#0/Delete");
            Assert.Contains("\"Delete this saved game?\"", GameHost.Screens());
            Do("click GenericPopup(Clone)/Button1");
            Assert.DoesNotContain("\"first\"", GameHost.Screens());
            Assert.False(File.Exists(Path.Combine(m_Data, "Default", "SaveGame", first)));
            Do("click ResumeGame(Clone)/Back");
            Assert.Contains("MainMenu(Clone)/Local", GameHost.Screens());

            Boot();
            // Of the three saves, only "second" survives a restart: the damaged one was removed by
            // the popup and "first" by Delete.
            Assert.Equal(1, Saves.LocalSaveGameCount);
        }

        [Fact]
        public void GameConfigurationRoundTripsThroughByteConverter()
        {
            CarcGameInfo info = GameManager.Instance.GameInfo;
            // River is set first so that the flags are not zero. Otherwise the comparison on the
            // next lines could pass with nothing encoded.
            info.GameVersions.AddFlag((int)EGameVersion.River);
            var config = new com.zenmerix.async.GameConfiguration { data = ByteConverter.ObjectToByteArray(info.GetGameData()) };
            var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, config);
            // The stream is rewound after writing; otherwise Deserialize would start reading at
            // the end and find no data.
            stream.Position = 0;
            var read = (CarcGameConfigurationData)info.ExtractGameData(ProtoBuf.Serializer.Deserialize<com.zenmerix.async.GameConfiguration>(stream));
            Assert.Equal(info.GameVersions.FlagValue, read.GameVersions);
            Assert.NotEqual(0, read.GameVersions);
        }

        [Fact]
        public void MenuMusicAndClickSoundReachTheAudioToolkit()
        {
            // The main menu's music must already be playing straight after boot, before any input.
            Assert.True(AudioController.IsPlaying(EMusics.Main.GetKey()));
            // Clicking Options must trigger the click sound through the same AudioController that
            // plays the music.
            m_Host.Command("click MainMenu(Clone)/Options");
            Assert.True(AudioController.IsPlaying(ESFXs.Click.GetKey()));
        }

        [Fact]
        public void MenuTextsComeFromTheTermsAndFollowTheLanguage()
        {
            Assert.Contains("\"Local game\"", GameHost.Screens());
            Do("click MainMenu(Clone)/Options");
            Assert.Contains("\"Settings\"  (Options(Clone)/Settings/Label)", GameHost.Screens());
            Assert.Contains("\"Options\"  (Options(Clone)/Title)", GameHost.Screens());
            Do("click Options(Clone)/Settings");
            // Each tuple is the Settings language button index, the language name it must select,
            // and the word for high quality that must then appear on screen.
            foreach ((int button, string language, string high) in new[] { (2, "Italian", "Alta"), (3, "German", "Hoch"), (4, "Spanish", "Alta") })
            {
                Do("click Settings(Clone)/Languages/Language" + button);
                Assert.Equal(language, LorvaTor.Localization.LocalizationInterface.Language);
                Assert.Contains("\"" + high + "\"", GameHost.Screens());
            }
            Do("click Settings(Clone)/Back");
            // Spanish was the last language chosen in the loop, so the Options labels shown after
            // Back must be in Spanish.
            Assert.Contains("\"Ajustes\"  (Options(Clone)/Settings/Label)", GameHost.Screens());
            Assert.Contains("\"Opciones\"  (Options(Clone)/Title)", GameHost.Screens());
            // A key that has no term comes back unchanged as the text.
            Assert.Equal("NO_SUCH_KEY", LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, "NO_SUCH_KEY"));
            var driver = allalor.localization.driver.LocalizationDriver.Instance;
            bool loaded = false;
            driver.LoadSection("Legal_Credits", ok => loaded = ok);
            // The assertion right after LoadSection requires its callback to have run, with
            // success, before the call returns.
            Assert.True(loaded);
            Assert.Equal("Privacy policy 12", driver.GetString(ELocalizationSections.Legal_Credits.CARC_LEGAL_PRIVACY_POLICY_12));

            TMPro.TextMeshProUGUI label = GameHost.FindByPath("Options(Clone)/Rules/Label").GetComponent<TMPro.TextMeshProUGUI>();
            UnityEngine.Object font = label.font;
            // Setting Language directly, without the buttons, must update a label that is already
            // on screen: both its text and its font asset.
            LorvaTor.Localization.LocalizationInterface.Language = "German";
            Assert.Equal("Regeln", label.text);
            Assert.NotSame(font, label.font);
            LorvaTor.Localization.LocalizationInterface.Language = "English";
            // Returning to English must restore the very same font object that was captured
            // before, not just an equal one.
            Assert.Same(font, label.font);
        }

        [Fact]
        public void AchievementCountersRiseUnlockNotifyAndAreListed()
        {
            // Both counters start at 9 of their goal of 10 (the info panel below shows "/10"), so
            // one completion by player 0 unlocks that achievement.
            Saves.SetAchievementData(AchievementList.UNDER_CONSTRUCTION, 9); // earlier sessions' progress: one more city or road reaches the goal
            Saves.SetAchievementData(AchievementList.MAKING_CONNECTIONS, 9);
            Cheats_AI.TriggerAIFunctionalTest("E", "E", "N", "N", "N", "N"); // a local game of two easy AIs; offline, the player of local id 0 counts as this device's
            Func<int> count = () => Saves.DataAchievements.GetAchievementGoal(AchievementList.UNDER_CONSTRUCTION) + Saves.DataAchievements.GetAchievementGoal(AchievementList.MAKING_CONNECTIONS);
            // The sum starts at 18, so going above 18 means at least one of the two counters rose.
            Assert.True(RunUntil(() => count() > 18, 600f), "no road or city completed by player 0");
            Assert.True(RunUntil(() => GameHost.Screens().Contains("AchievementNotification(Clone)/Name"), 2f));
            // Only the counters that reached exactly 10 count as unlocked. Assert.Contains below
            // needs at least one of them, and the notification must name one of them.
            AchievementList[] unlocked = new[] { AchievementList.UNDER_CONSTRUCTION, AchievementList.MAKING_CONNECTIONS }.Where(a => Saves.DataAchievements.GetAchievementGoal(a) == 10).ToArray();
            Assert.All(unlocked, a => Assert.True(AchievementManager.Instance.GetData(a).IsDone));
            Assert.Contains(unlocked, a => GameHost.Screens().Contains("\"" + AchievementManager.Instance.GetData(a).m_Name + "\"  (AchievementNotification(Clone)/Name)"));
            Assert.True(RunUntil(() => GameManager.Instance.Game.EndGameSequenceStarted, 3000f)); // the game done: a win over the easy AI counts
            Assert.True(RunUntil(() => GameManager.Instance.Game.IsResultScreenShown(), 10f)); // a whole game counts once in the profile
            Assert.Equal(1, Saves.DataProfile.m_GamePlayed);
            Assert.Equal(GameManager.Instance.Game.ScoreSystem.GetMyTotalScore(), Saves.DataProfile.m_LifeTimePts);
            var scores = GameManager.Instance.Game.ScoreSystem.GetAllPlayerScore().ToDictionary(p => p.Key.LocalPlayerID, p => p.Value.TotalScore);
            // WELCOME_WAGON is 1 only if player 0's total beats player 1's. A tie gives 0, just as
            // a loss does.
            Assert.Equal(scores[0] > scores[1] ? 1 : 0, Saves.DataAchievements.GetAchievementGoal(AchievementList.WELCOME_WAGON));
            Assert.Equal(0, Saves.DataAchievements.GetAchievementGoal(AchievementList.BED_AND_BREAKFAST));
            // The counter is kept so it can be compared after the restart, which shows the
            // progress made during the game was saved.
            int under = Saves.DataAchievements.GetAchievementGoal(AchievementList.UNDER_CONSTRUCTION);

            Boot();
            Assert.Equal(under, Saves.DataAchievements.GetAchievementGoal(AchievementList.UNDER_CONSTRUCTION));
            allalor.screenmanager.ScreenManager.Instance.AttachScreen(EScreen.Achievement);
            m_Host.RunFor(1f);
            Transform content = GameHost.FindByPath("Achievement(Clone)/Content").transform;
            // There is one list entry per achievement, and 21 of the 25 are active on the default
            // tab. The child index equals the AchievementList value, which the clicks and checks
            // below rely on.
            Assert.Equal(25, content.childCount);
            Assert.Equal(21, Enumerable.Range(0, 25).Count(i => content.GetChild(i).gameObject.activeSelf));
            // When the screen opens, the info panel's progression shows the same 0 or 1 as the
            // WELCOME_WAGON check above, out of 1.
            Assert.Contains("\"" + (scores[0] > scores[1] ? 1 : 0) + "/1\"  (Achievement(Clone)/Info/Progression/Value)", GameHost.Screens());
            content.GetChild((int)AchievementList.UNDER_CONSTRUCTION).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Contains("\"" + under + "/10\"  (Achievement(Clone)/Info/Progression/Value)", GameHost.Screens());
            Assert.Contains("\"Complete 10 cities.\"", GameHost.Screens());
            // Switching tabs changes which entries are active: PIOUS must now show and METROPOLIS
            // must be hidden.
            Do("click Achievement(Clone)/Tabs/InnsAndCathedrals");
            Assert.True(content.GetChild((int)AchievementList.PIOUS).gameObject.activeSelf);
            Assert.False(content.GetChild((int)AchievementList.METROPOLIS).gameObject.activeSelf);
        }

        // The game server's port: the connection check and the shop's ping only connect.
        private System.Net.Sockets.TcpListener OpenShop()
        {
            // Port 0 lets the operating system choose a free loopback port. The port actually
            // bound is read back from LocalEndpoint.
            var server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            server.Start();
            NordadexManager.Instance.VelsavikManager.NetworkParameters.HostPort = ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
            // Eleven seconds of game time pass before polling, giving the connection check time to
            // start.
            m_Host.RunFor(11f);
            // Each try sleeps 50 ms of real time and runs 0.1 s of game time, for at most 100
            // tries. The shop is opened whether or not Connected became true.
            for (int i = 0; i < 100 && !ConnectionManager.Instance.Connected; i++) { System.Threading.Thread.Sleep(50); m_Host.RunFor(0.1f); } // the check runs on a thread
            Do("click MainMenu(Clone)/Shop");
            // The caller owns the returned listener and must Stop it.
            return server;
        }

        private void BuyAndWaitForThePopup()
        {
            // An empty reply from Command means the Buy click was carried out. The loop then waits
            // for any GenericPopup, with the same limit and timing as OpenShop.
            Assert.Equal("", m_Host.Command("click Shop(Clone)/Buy"));
            for (int i = 0; i < 100 && !GameHost.Screens().Contains("GenericPopup(Clone)"); i++) { System.Threading.Thread.Sleep(50); m_Host.RunFor(0.1f); } // the ping runs on a thread
        }

        [Fact]
        public void ShopListsItemsAndAnUnpaidPurchaseLeavesTheItemLocked()
        {
            var server = OpenShop();
            try
            {
                string shop = GameHost.Screens();
                // The expected order of the items; entry i must appear at list index i.
                string[] names = { "Abbot", "River", "Inns and Cathedrals", "Traders and Builders", "Princess and Dragon" };
                for (int i = 0; i < names.Length; i++)
                    Assert.Contains("\"" + names[i] + "\"  (Shop(Clone)/List/Content/ShopItem(Clone)#" + i + "/Title)", shop);
                // Abbot, the first item, is shown in the info panel before anything is chosen.
                Assert.Contains("\"Abbot\"  (Shop(Clone)/Info/Title)", shop);
                BuyAndWaitForThePopup();
                Assert.Contains("\"Abbot: the purchase did not go through.\"  (GenericPopup(Clone)/Message)", GameHost.Screens());
                Do("click GenericPopup(Clone)/Button1");
                Assert.False(Saves.DataIAPStore.IsBuy(EGameVersion.Abbot));
                // Only the first screen line that mentions the Buy button is inspected. It must
                // not be marked "(not interactable)", so the item can still be bought.
                Assert.DoesNotContain("(not interactable)", GameHost.Screens().Split('\n').First(l => l.Contains("Shop(Clone)/Buy")));
                Assert.False(CarcaStore_SteamManager.Instance.IsDlcInstalled(EGameVersion.Abbot));
                Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(SteamManager)));
                // A SteamManager object exists, but Steam is not initialized, so no DLC can report
                // as installed.
                Assert.False(SteamManager.Initialized);
                // The game creation screen's Buy opens the purchase screen on its expansion, with the same unpaid answer; its Back returns.
                Do("key Escape");
                Do("click MainMenu(Clone)/Local");
                Do("click CreateLocalGame(Clone)/Buy");
                Assert.Contains("\"Abbot\"  (Shop(Clone)/Info/Title)", GameHost.Screens());
                BuyAndWaitForThePopup();
                Assert.Contains("\"Abbot: the purchase did not go through.\"  (GenericPopup(Clone)/Message)", GameHost.Screens());
                Do("click GenericPopup(Clone)/Button1");
                Do("click Shop(Clone)/Back");
                Assert.Contains("CreateLocalGame(Clone)/Go", GameHost.Screens());
            }
            finally
            {
                // The listener is stopped even when an assertion above throws, so its port is
                // released.
                server.Stop();
            }
        }
    

        // A store that takes the payment: after the frame it hands the game the product, now with its receipt, as the billing service does for a paid one.
        private sealed class PayingStore : UnityEngine.Purchasing.IStoreController
        {
            /// <summary>
            /// The product collection is taken as given and handed back unchanged through the
            /// products property.
            /// </summary>
            public PayingStore(UnityEngine.Purchasing.ProductCollection products) { this.products = products; }
            public UnityEngine.Purchasing.ProductCollection products { get; private set; }
            public void InitiatePurchase(UnityEngine.Purchasing.Product product)
            {
                // The purchase is completed in a callback registered with AfterFrame, not inside
                // InitiatePurchase, so the game receives the result only after the current frame.
                UnityEngine.Internal.PlayerLoop.AfterFrame(() =>
                {
                    // The receipt is built from the product's store-specific id and set before
                    // ProcessPurchase is called.
                    product.receipt = "paid " + product.definition.storeSpecificId;
                    InAppPurchase.InAppStore.Instance.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(product));
                    return true;
                });
            }
        }

        [Fact]
        public void APaidPurchaseUnlocksTheItemAndIsSaved()
        {
            var server = OpenShop();
            try
            {
                var shop = InAppPurchase.InAppStore.Instance;
                // Builds a product for every name in EIAP_Unified_Mobile through
                // GetProductFromUnifiedID. OnInitialized then hands them to the store in place of
                // the real controller, so later purchases go through PayingStore.
                shop.OnInitialized(new PayingStore(new UnityEngine.Purchasing.ProductCollection(Enum.GetNames(typeof(EIAP_Unified_Mobile)).Select(shop.GetProductFromUnifiedID))), null);
                Assert.False(Saves.DataIAPStore.IsBuy(EGameVersion.Abbot));
                BuyAndWaitForThePopup();
                Assert.Contains("\"Abbot is now yours.\"  (GenericPopup(Clone)/Message)", GameHost.Screens());
                Do("click GenericPopup(Clone)/Button1");
                Assert.True(Saves.DataIAPStore.IsBuy(EGameVersion.Abbot));
                // Once Abbot is owned, the Buy button's line must carry "(not interactable)".
                Assert.Contains("(not interactable)", GameHost.Screens().Split('\n').First(l => l.Contains("Shop(Clone)/Buy")));
            }
            finally
            {
                server.Stop();
            }
            // The restart happens after the listener is stopped. After it, Abbot must still be
            // owned and River must not, so only the item that was bought was recorded.
            Boot();
            Assert.True(Saves.DataIAPStore.IsBuy(EGameVersion.Abbot));
            Assert.False(Saves.DataIAPStore.IsBuy(EGameVersion.River));
        }
    }
}
