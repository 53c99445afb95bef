/*
 * Tests the menus, settings and input of a program booted by BootedHost on a temporary data folder
 * of its own. Each test drives it with typed commands through Do, which runs the command and then
 * lets 2 seconds of game time pass. It reads back GameHost.Screens(), a text whose element paths
 * and quoted labels the assertions search. The settings tests call Boot again on the same folder,
 * which resets the singletons, to check that saved choices survive a restart.
 */
using System;
using System.IO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("Application")]
    public class BootTests : BootedHost
    {
        public BootTests() : base("boot") { }

        [Fact]
        public void BootShowsTheMainMenu()
        {
            // Boot has already run 5 seconds of game time, and the boot must have finished within
            // them.
            Assert.True(ApplicationManager.Instance.IsReady);
            Assert.False(ApplicationManager.Instance.IsAppBoot);
            // Checks that the program has written files into the test's data folder.
            Assert.NotEmpty(Directory.GetFiles(m_Data, "*", SearchOption.AllDirectories));
            string screens = GameHost.Screens();
            Assert.Contains("MainMenu(Clone)/Options", screens);
            // On this boot the menu lists Resume, but not as interactable.
            Assert.Contains("MainMenu(Clone)/Resume (not interactable)", screens);
        }

        [Fact]
        public void MenuToOptionsAndBack()
        {
            // A click that is carried out answers with an empty string.
            Assert.Equal("", Do("click MainMenu(Clone)/Options"));
            Assert.Contains("Options(Clone)/Settings", GameHost.Screens());
            Assert.Contains("\"v.1.0.1\"  (Options(Clone)/Version)", GameHost.Screens());
            Do("click Options(Clone)/Rules");
            string rules = GameHost.Screens();
            Assert.Contains("\"Base game\"  (Rules(Clone)/Expansion)", rules);
            Assert.Contains("\"How to play base game overview title\"  (Rules(Clone)/Content/RuleTitleElement(Clone)#0)", rules);
            Assert.Contains("\"How to play base game meeples1\"  (Rules(Clone)/Content/RuleTextElement(Clone)#17)", rules);
            Do("click Rules(Clone)/Tabs/RiverRules");
            rules = GameHost.Screens();
            Assert.Contains("\"How to play the river rules3\"  (Rules(Clone)/Content/RuleTextElement(Clone)#3)", rules);
            // The check is case-sensitive, so the capitalised "Base game" label of the Expansion
            // element does not trip it; only a base game rule text left on screen would.
            Assert.DoesNotContain("base game", rules);
            // Escape leaves Rules and returns to Options, where the next click is made.
            Do("key Escape");
            Do("click Options(Clone)/Legal");
            Assert.Contains("\"Logo splash copyright\"  (Legal(Clone)/CreditsTab/Content/CreditTitle(Clone))", GameHost.Screens());
            Do("click Legal(Clone)/TermsOfUse");
            Assert.Contains("\"Terms of use block17\"  (Legal(Clone)/TermsTab/Block17)", GameHost.Screens());
            Do("click Legal(Clone)/Privacy");
            Assert.Contains("\"Privacy policy block11\"  (Legal(Clone)/PrivacyTab/Block11)", GameHost.Screens());
            Do("click Legal(Clone)/Back");
            // Legal is reopened after being left on the privacy tab, and it must show the credits
            // tab again.
            Do("click Options(Clone)/Legal");
            Assert.Contains("\"Logo splash copyright\"  (Legal(Clone)/CreditsTab/Content/CreditTitle(Clone))", GameHost.Screens());
            Do("click Legal(Clone)/Back");
            // Exactly one Options Back entry is listed, so going to Legal and back twice left no
            // second Options screen.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(GameHost.Screens(), "Options\\(Clone\\)/Back"));
            Do("key Escape");
            Assert.Contains("MainMenu(Clone)/Options", GameHost.Screens());
            Assert.DoesNotContain("Options(Clone)", GameHost.Screens());
            Do("click MainMenu(Clone)/Profile");
            // This test starts no web API, so the profile shows the no-connection message in a
            // GenericPopup that Escape then closes.
            Assert.Contains("No connection to the server.", GameHost.Screens());
            Do("key Escape");
            Assert.DoesNotContain("GenericPopup", GameHost.Screens());
        }

        [Fact]
        public void MenuQuitEndsTheProgram()
        {
            Do("key Escape");
            // On the main menu, Escape opens a popup, and its Button1 leads to the host's Quitting
            // flag.
            Assert.Equal("", Do("click GenericPopup(Clone)/Button1"));
            Assert.True(m_Host.Quitting);
        }

        [Fact]
        public void SettingsAreAppliedAndKeptAfterARestart()
        {
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/Settings");
            Do("click Settings(Clone)/Languages/Language1");
            Do("click Settings(Clone)/Quality");
            // Language1 is saved as index 1 and reads back as French; one click on Quality sets
            // level 0, labelled "Basse" in French.
            Assert.Equal("French", LorvaTor.Localization.LocalizationInterface.Language);
            Assert.Contains("\"Basse\"", GameHost.Screens());
            Do("click Settings(Clone)/Back");
            Assert.Contains("\"Paramètres\"  (Options(Clone)/Settings/Label)", GameHost.Screens());
            // A fresh start on the same data folder, so the values below come from the saved
            // settings rather than from objects left in memory.
            Boot();
            Assert.Equal(1, IglooSaveGameManager.Instance.DataSettings.m_Language);
            Assert.Equal("French", LorvaTor.Localization.LocalizationInterface.Language);
            Assert.Equal(0, IglooSaveGameManager.Instance.DataSettings.m_Quality);
            Assert.Equal(0, UnityEngine.QualitySettings.GetQualityLevel());
        }

        [Fact]
        public void SlidersAndVolumeButtonsChangeTheSettingsOfTheShippedBuild()
        {
            // aShipped clears Debug.isDebugBuild before the start, so this runs as a release build
            // would.
            Boot(aShipped: true);
            Do("click MainMenu(Clone)/Options");
            Do("click Options(Clone)/Settings");
            Do("slide Settings(Clone)/Music 0.5");
            // Music is slid to 0.5 and the plus button raises it by one step to the 0.6 asserted
            // below; SFX goes the same way from 0.5 down to 0.4.
            Do("click Settings(Clone)/MusicPlus");
            Do("slide Settings(Clone)/SFX 0.5");
            Do("click Settings(Clone)/SFXMinus");
            Do("slide Settings(Clone)/MeepleBounce 0");
            // An on/off slider: a drag through 0.6 keeps it on, through 0.4 switches it off.
            Do("slide Settings(Clone)/SpeedUp 0.6");
            Do("slide Settings(Clone)/SpeedUp 0.4");
            // The trailing newline pins the value to exactly 0 rather than a number that only
            // starts with 0.
            Assert.Contains("[slider] Settings(Clone)/SpeedUp = 0\n", GameHost.Screens());
            Assert.Contains("[slider] Settings(Clone)/Music = 0.6", GameHost.Screens());
            Do("click Settings(Clone)/Back");
            Boot(aShipped: true);
            SoundManager.Instance.m_AudioMixer.GetFloat("MusicVolume", out float music);
            SoundManager.Instance.m_AudioMixer.GetFloat("SFXVolume", out float sfx);
            // The mixer holds the volume as 20·log10 of the slider value: 0.6 gives about −4.437
            // dB and 0.4 about −7.959 dB, compared to 3 decimals.
            Assert.Equal(20f * (float)Math.Log10(0.6), music, 3);
            Assert.Equal(20f * (float)Math.Log10(0.4), sfx, 3);
            // After the restart, both switches that were slid off read back as false.
            Assert.False(IglooSaveGameManager.Instance.DataSettings.m_MeepleBounce);
            Assert.False(IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim);
        }

        [Fact]
        public void TwoOverlaysOfOneNameAreToldApartInScreensAndClick()
        {
            int clicked = -1;
            // Builds two root objects that are both named Overlay, each with a Canvas and a child
            // Button whose listener records the overlay's index.
            for (int i = 0; i < 2; i++)
            {
                // n copies i for each pass; a for loop's single variable captured by the lambdas
                // would read 2 in both listeners.
                int n = i;
                UnityEngine.GameObject overlay = new UnityEngine.GameObject("Overlay");
                overlay.AddComponent<UnityEngine.Canvas>();
                UnityEngine.GameObject button = new UnityEngine.GameObject("Button");
                button.transform.SetParent(overlay.transform);
                button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clicked = n);
            }
            string screens = GameHost.Screens();
            // Same-named roots are told apart by a #0 or #1 suffix, and a click on that path
            // reaches the second overlay's listener.
            Assert.Contains("[button] Overlay#0/Button", screens);
            Assert.Contains("[button] Overlay#1/Button", screens);
            Assert.Equal("", Do("click Overlay#1/Button"));
            Assert.Equal(1, clicked);
        }
    }
}
