using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Squash.Tests
{
    public class ExampleSessionTests
    {
        /// <summary>
        /// Runs the start on the session kept in example/session.txt, as a user piping it in, and checks that what it
        /// printed goes from the logo through the menus, both matches and their game overs, back to the main menu.
        /// </summary>
        [Fact]
        public void TheKeptSessionPlaysFromTheLogoThroughTwoMatchesBackToTheMainMenu()
        {
            TestScene.Clean();
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetIn(new StreamReader(Path.Combine(AppContext.BaseDirectory, "session.txt")));
            Console.SetOut(printed);
            try
            {
                Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }

            string output = printed.ToString();
            Assert.Empty(Engine.Errors);
            Assert.DoesNotContain("exception:", output);
            int at = 0;
            foreach (string milestone in new[] {
                "scene Logo", "panel MainMenu", "panel SettingsMenu", "panel CreditsMenu", "PlayerCount: \"(5 of 16)\"",
                "(LockIcon)", "Text: \"250\"", "panel StadiumSelection", "scene GameScene", "SERVE FAULT",
                "match GAME_OVER: Jojo 1 - 11 Jessie", "panel PlayerSelection", "[GamePad \"GAMEPAD\" blue]",
                "(Joystick", "MATCH POINT", "match GAME_OVER: Jojo 2 - 0 Jessie", "FinalScore: \"140\"", "Bonus: \"50\"",
                "(paused)", "panel PauseMenu", "scene GameStartup", "panel MainMenu" })
            {
                int found = output.IndexOf(milestone, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "after offset " + at + " the session never printed " + milestone);
                at = found + milestone.Length;
            }
            Assert.Equal(190, PlayerPrefs.GetInt("HumanPlayerScore", 0));
        }
    }
}
