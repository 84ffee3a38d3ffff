/*
 * Drives the game through text commands, as a player would, and checks both the printed screen and
 * the shared singletons (SquashMatchParams, GameData, ControlSettings, the ad controller) after
 * each step. Every fact gets a fresh instance, so the constructor's TestScene.Clean runs before
 * each one. Run sends a ';'-separated script to one Commands object and fails on any exception or
 * missing-button output. Shows appends a "show" command and asserts on the text it gets back.
 * Buttons lists the visible buttons so whole menus can be compared in order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AssemblyCSharp;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// The logo, the menus, the selection screens with their rewarded ads, the toss and the
    /// intro, and what is kept across runs, played with the example's commands on its scenes as a person would.
    /// </summary>
    public class MenuAndSelectionJobTests
    {
        /// <summary>
        /// Expected visible buttons of the main menu, in order; Assert.Equal against Buttons()
        /// fails if any button is added, missing or reordered.
        /// </summary>
        static readonly string[] MainMenu = { "MainMenu/StartGame", "MainMenu/Settings", "MainMenu/Credits", "MainMenu/Exit" };

        /// <summary>
        /// One Commands object per test instance, since xUnit constructs the class anew for each
        /// fact.
        /// </summary>
        readonly Commands game = new Commands();

        public MenuAndSelectionJobTests()
        {
            TestScene.Clean();
        }

        // Runs commands separated by ';' and returns what they print, with ' for "; a script exception or a missing
        // button fails.
        string Run(string commands)
        {
            // Pieces are passed as split, untrimmed and possibly empty: Shows("") sends "" and "
            // show". Double quotes become single so expectations read Text: 'LOGO'.
            string output = string.Concat(commands.Split(';').Select(game.Execute)).Replace('"', '\'');
            // These substring checks cover the output of every command in the script, not only the
            // last one.
            Assert.DoesNotContain("exception", output);
            Assert.DoesNotContain("no button", output);
            return output;
        }

        // The screen after the commands, which shows every one of the parts.
        string Shows(string commands, params string[] parts)
        {
            // The returned text concatenates the output of all earlier commands plus the final
            // show, so Contains and DoesNotContain checks see the whole script's output.
            string screen = Run(commands + "; show");
            foreach (string part in parts) Assert.Contains(part, screen);
            return screen;
        }

        static string Times(int count, string command)
        {
            // Times(3, "x") gives "x;x;x;". The trailing ';' lets a caller append the next command
            // directly; if nothing follows, Shows produces an empty piece before " show".
            return string.Concat(Enumerable.Repeat(command + ";", count));
        }

        static string[] Buttons()
        {
            // Button names come out in the order VisibleButtons yields them, so array equality
            // checks order too.
            return Commands.VisibleButtons().Select(Commands.ButtonName).ToArray();
        }

        // Play, confirm the first character, the camera's flight to the stadium screen.
        void ToStadiumSelection()
        {
            // The 2.5 s wait covers the camera flight before the stadium panel is asserted.
            Run("click MainMenu/StartGame; wait 1; click PlayerSelection/Next; wait 2.5");
        }

        [Fact]
        public void TheLogoShowsThenTheMenuSceneLoads()
        {
            Engine.LoadScene(Scenes.Logo);
            // The logo scene is checked at 1.5 s; one more second later the startup scene with the
            // main menu must be up.
            Shows("wait 1.5", "scene Logo", "Text: 'LOGO'");
            Shows("wait 1", "scene GameStartup", "panel MainMenu");
            Assert.Equal(MainMenu, Buttons());
        }

        [Fact]
        public void TheMainMenuOpensSettingsCreditsAndPlayQuitsAndAMatchLeftOpensTheScreenAskedFor()
        {
            Engine.LoadScene(Scenes.GameStartup);
            // Blue marks the selected scheme; choosing GamePad moves the mark and sets
            // ControlSettings.
            Shows("click MainMenu/Settings", "[Swipe 'SWIPE' blue]", "[GamePad 'GAMEPAD']");
            Shows("click SettingsMenu/GamePad", "[Swipe 'SWIPE']", "[GamePad 'GAMEPAD' blue]");
            Assert.Equal(ControlSettings.ControlType.GAMEPAD, ControlSettings.Instance.controlType);
            Shows("click SettingsMenu/Back; click MainMenu/Credits", "panel CreditsMenu");
            Assert.DoesNotContain("panel MainMenu", Shows("click CreditsMenu/Back; click MainMenu/StartGame; wait 1", "panel PlayerSelection"));

            // Loading with PLAYER_SELECTION skips the main menu entirely, and ScreenToDisplay
            // reads 0 afterwards.
            GameStartupController.Instance.LoadLevel(Scenes.GameStartup, (int)GameConstants.MenuType.PLAYER_SELECTION);
            Assert.DoesNotContain("panel MainMenu", Shows("wait 0.1", "panel PlayerSelection"));
            Assert.Equal(0, GameStartupController.Instance.ScreenToDisplay);
            GameStartupController.Instance.LoadLevel(Scenes.GameStartup, (int)GameConstants.MenuType.MAIN_MENU);
            Run("wait 0.1");
            Assert.Equal(MainMenu, Buttons());
            Assert.Contains("the game quit", Run("click MainMenu/Exit"));
        }

        [Fact]
        public void CharacterSelectionBrowsesStatsAndLocksGoesBackAndConfirmsAgainstAnUnlockedOpponent()
        {
            Engine.LoadScene(Scenes.GameStartup);
            Assert.DoesNotContain("LockIcon", Shows("click MainMenu/StartGame; wait 1", "PlayerName: 'JOJO'", "(1 of 16)", "PowerMeter: 0.60"));
            // Going back from the first of 16 wraps to the last, a locked character showing its
            // price of 4000.
            Shows("click PlayerSelection/PreviousPlayer", "PlayerName: 'SUNNY'", "(16 of 16)", "PowerMeter: 1.00", "(LockIcon)", "Text: '4000'");
            Shows("click PlayerSelection/Next; wait 2.5", "panel PlayerSelection");      // a locked character can't play
            Run("click PlayerSelection/Back; wait 1");                                    // nor stay chosen
            // After the failed confirm and Back, the chosen name has reverted to the first
            // character.
            Assert.Equal("Jojo", SquashMatchParams.Instance.HumanPlayerName);
            Assert.Equal(MainMenu, Buttons());

            // Three NextPlayer clicks from entry 1 land on entry 4, an unlocked character.
            Assert.DoesNotContain("LockIcon", Shows("click MainMenu/StartGame; wait 1;" + Times(3, "click PlayerSelection/NextPlayer"),
                "PlayerName: 'ROBY'", "(4 of 16)", "StaminaMeter: 0.70"));
            // A fixed seed makes the opponent draw repeatable; the draw must land among the three
            // allowed names.
            UnityEngine.Random.InitState(2);       // its draw would pick Roby or a locked one, were they candidates
            Assert.DoesNotContain("panel PlayerSelection", Shows("click PlayerSelection/Next; wait 2.5", "panel StadiumSelection"));
            Assert.Equal("Roby", SquashMatchParams.Instance.HumanPlayerName);
            Assert.Contains(SquashMatchParams.Instance.BotName, new[] { "Jojo", "Jessie", "Shawn" });
        }

        [Fact]
        public void StadiumSelectionBrowsesTheFiveWithLocksGoesBackAndStartsTheToss()
        {
            Engine.LoadScene(Scenes.GameStartup);
            ToStadiumSelection();
            // The first stadium shows no Prev button.
            Assert.DoesNotContain("[Prev]", Shows("", "StadiumName: 'Location 1'"));
            Run("click StadiumSelection/Next; click StadiumSelection/Back; wait 1");      // leaving drops the choice
            Assert.Equal(0, SquashMatchParams.Instance.CurrentStadium);
            Assert.Equal(MainMenu, Buttons());

            ToStadiumSelection();
            // Four Next clicks from Location 1 reach Location 5, index 4, the last one: no Next
            // button and a lock priced 2000.
            string screen = Shows(Times(4, "click StadiumSelection/Next") + "click StadiumSelection/StartGame",
                "StadiumName: 'Location 5'", "(LockIcon)", "Text: '2000'");
            Assert.DoesNotContain("[Next]", screen);
            Assert.DoesNotContain("panel TossScreen", screen);                            // a locked stadium can't be played
            Assert.Equal(4, SquashMatchParams.Instance.CurrentStadium);
            // Four Prev clicks walk back to the first, unlocked stadium, which can start the toss.
            Assert.DoesNotContain("LockIcon", Shows(Times(4, "click StadiumSelection/Prev"), "StadiumName: 'Location 1'"));
            Assert.DoesNotContain("panel StadiumSelection", Shows("click StadiumSelection/StartGame", "panel TossScreen", "Text: 'VS'"));
        }

        [Fact]
        public void RewardedAdsPayOnBothSelectionScreensWhenFinishedUntilTheSessionQuota()
        {
            // Marks quota minus 2 rewards as already completed, so whatever the quota is, exactly
            // two paid ads remain.
            for (int i = 0; i < GameConstants.MaxNormalVideoAdRewardsPerSession - 2; i++)
                NormalRewardVideoAdController.Instance.NormalVideoRewardCompleted();           // ads seen earlier in this run
            // A skipped ad must pay nothing, and afterwards its button is no longer visible.
            Advertisement.SetTestAd(true, ShowResult.Skipped);
            Engine.LoadScene(Scenes.GameStartup);
            Run("click MainMenu/StartGame; wait 1; click RewardUI/ShowRewardedAd; wait 1.5");  // neither paid nor counted
            Assert.DoesNotContain("RewardUI/ShowRewardedAd", Buttons());
            Assert.Equal(0, GameData.Instance.HumanPlayerScore);

            Advertisement.SetTestAd(true, ShowResult.Finished);
            // Each finished ad adds 150 points: 0 → 150 on the stadium screen, then 150 → 300 on
            // the character screen.
            Shows("click PlayerSelection/Next; wait 2.5; click StadiumRewardUI/ShowRewardedAd; wait 1.5", "Points: '150'");
            Shows("click StadiumSelection/Back; wait 1; click MainMenu/StartGame; wait 1; click RewardUI/ShowRewardedAd; wait 1.5",
                "Points: '300'");
            Assert.Equal(300, GameData.Instance.HumanPlayerScore);

            // With both remaining rewards used, neither screen offers an ad button.
            Run("click PlayerSelection/Next; wait 2.5");
            Assert.DoesNotContain("StadiumRewardUI/ShowRewardedAd", Buttons());
            Run("click StadiumSelection/Back; wait 1; click MainMenu/StartGame; wait 1");
            Assert.DoesNotContain("RewardUI/ShowRewardedAd", Buttons());
        }

        [Fact]
        public void TheTossPicksTheFirstServerAndATapSkipsTheIntroToTheMatch()
        {
            // Seeds whose toss shows each outcome/call pair; the bot serves first when they differ.
            HashSet<string> pairs = new HashSet<string>();
            string coin = null;
            // These seeds together give all four face/call combinations, which the count of 4
            // below requires.
            foreach (int seed in new[] { 1, 3, 21, 26 })
            {
                TestScene.Clean(seed);
                Engine.LoadScene(Scenes.GameStartup);
                ToStadiumSelection();
                Shows("click StadiumSelection/StartGame", "Text: 'VS'");
                Assert.Empty(Buttons());
                coin = Shows("wait 5.3", "SERVES FIRST");
                Match toss = Regex.Match(coin, "Face: '(\\w+), YOU CALLED (\\w+)");
                pairs.Add(toss.Groups[1].Value + "/" + toss.Groups[2].Value);
                // The bot serves first exactly when the coin face differs from the player's call.
                Assert.Equal(toss.Groups[1].Value != toss.Groups[2].Value, SquashMatchParams.Instance.BotServesAtMatchStart);
            }
            Assert.Equal(4, pairs.Count);
            // coin holds the screen from the last seed, where the opponent named is Jessie.
            Assert.Contains("JESSIE SERVES FIRST", coin);
            Assert.Equal(new[] { "TossScreen/StartButton" }, Buttons());

            Shows("click TossScreen/StartButton; wait 1", "scene GameStartup", "panel MatchIntro");
            // A tap during the intro loads the match scene, with the rally about to start and the
            // bot waiting to serve.
            Shows("tap 100 100; wait 1", "scene GameScene", "match RALLY_ABOUT_TO_START", "bot IDLE_BEFORE_SERVE");
        }

        [Fact]
        public void PointsUnlocksAndTheControlSchemeAreThereInTheNextRun()
        {
            Advertisement.SetTestAd(true, ShowResult.Finished);
            // 750 points pays for both unlocks: 750 − 250 − 500 = 0, then the finished ad adds
            // 150, the amount expected in the next run.
            GameData.Instance.Save(250 + 500);      // the prices of the fifth character and the second stadium
            Engine.LoadScene(Scenes.GameStartup);
            Run("click MainMenu/Settings; click SettingsMenu/GamePad; click SettingsMenu/Back; click MainMenu/StartGame; wait 1; "
                + Times(4, "click PlayerSelection/NextPlayer") + "click UnlockUI/UnlockPlayerButton; click PlayerSelection/Next; wait 2.5; "
                + "click StadiumSelection/Next; click UnlockUI/UnlockStadiumButton; click StadiumRewardUI/ShowRewardedAd; wait 1.5");

            // Starts a new run, after which the scheme, points and unlocks must still be in place.
            TestScene.NewRun();
            Engine.LoadScene(Scenes.GameStartup);
            Assert.Equal(ControlSettings.ControlType.GAMEPAD, ControlSettings.Instance.controlType);
            Shows("click MainMenu/Settings", "[GamePad 'GAMEPAD' blue]", "[Swipe 'SWIPE']");
            Assert.DoesNotContain("LockIcon", Shows("click SettingsMenu/Back; click MainMenu/StartGame; wait 1;"
                + Times(4, "click PlayerSelection/NextPlayer"), "Points: '150'", "(5 of 16)"));
            // Only the fifth character was bought, so the sixth is still locked.
            Shows("click PlayerSelection/NextPlayer", "(6 of 16)", "(LockIcon)");
            Assert.DoesNotContain("LockIcon", Shows("click PlayerSelection/PreviousPlayer; click PlayerSelection/Next; wait 2.5; "
                + "click StadiumSelection/Next", "StadiumName: 'Location 2'"));
            // Only the second stadium was bought, so the third still shows its lock.
            Shows("click StadiumSelection/Next", "StadiumName: 'Location 3'", "(LockIcon)");
        }
    }
}
