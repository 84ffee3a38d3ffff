/*
 * Score tests run on the MatchScoreController singleton. Play brings it to a chosen score, and
 * each test reads the game-over flag, the match-point flag and the awards. The Buy test loads the
 * menu scene and sets the saved points with GameData.Save. It then buys through the selection
 * controllers and checks the lock state, the price and the points left.
 */
using System;
using AssemblyCSharp;
using Example;
using UnityEngine;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// Point-a-rally scoring with the match point, the game-over awards and Buy on the selection screens
    /// (what is kept across runs and the rewarded-ad quota: MenuAndSelectionJobTests).
    /// </summary>
    public class ScoreAndSavedDataTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every Fact starts from a Clean state.
        /// </summary>
        public ScoreAndSavedDataTests()
        {
            TestScene.Clean();
        }

        static MatchScoreController Play(int humanWins, int botWins)
        {
            MatchScoreController score = MatchScoreController.Instance;
            // Wins are interleaved, human then bot, up to the larger count. Play(10, 9) gives 9-9
            // after i = 8 and then the human's tenth point, so neither side reaches 11 out of
            // turn.
            for (int i = 0; i < Math.Max(humanWins, botWins); i++)
            {
                if (i < humanWins) score.HumanWon();
                if (i < botWins) score.HumanLost();
            }
            return score;
        }

        [Fact]
        public void AtTenAllTheMatchPointRestartsTheScoresAndTheFirstToTwoWinsEitherSide()
        {
            foreach (bool humanWins in new[] { true, false })
            {
                MatchScoreController score = Play(10, 9);
                Assert.False(score.DisplayMatchPoint);
                score.HumanLost();
                // 10-10 raises the match point, and the human's score still reads 10 until the
                // display is acknowledged.
                Assert.True(score.DisplayMatchPoint);
                Assert.Equal(10, score.GetHumanScore());
                Assert.False(score.GameOver);

                score.MatchPointInfoDisplayed();
                Assert.False(score.DisplayMatchPoint);
                // HumanWon returns the human's new score and HumanLost the bot's, both counted
                // from 0 again after the match point.
                Assert.Equal(1, score.HumanWon());
                Assert.Equal(1, score.HumanLost());
                Assert.False(score.GameOver);
                // After the restart, two points wins whichever side gets them first.
                Assert.Equal(2, humanWins ? score.HumanWon() : score.HumanLost());
                Assert.True(score.GameOver);

                // A won match through the match point: 1 star; 12 rallies won, 1 more than the bot.
                Assert.Equal(humanWins ? new[] { 1, 120, 10, 50 } : new[] { 0, 0, 0, 0 },
                    new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });
                // Reset returns the same instance to 0-0 for the second pass.
                score.Reset();
            }
        }

        [Fact]
        public void ElevenEndsTheMatchAndTheStarsFollowTheBotsScore()
        {
            MatchScoreController score = Play(11, 0);
            Assert.True(score.GameOver);
            // The points fit 10 per rally won (11 → 110, 12 → 120), and the bonus fits 50 per
            // star.
            Assert.Equal(new[] { 3, 110, 110, 150 },
                new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });

            score.Reset();
            // Play works on the same Instance, so its result is not needed here.
            Play(10, 6);
            Assert.False(score.GameOver);
            score.HumanWon();
            // 11-6 gives 2 stars, where 11-0 gave 3.
            Assert.Equal(2, score.GetStarsToBeAwarded());

            score.Reset();
            // The bot reaches 11 at 5-11, a loss that awards nothing.
            Play(5, 11);
            Assert.True(score.GameOver);
            Assert.Equal(new[] { 0, 0, 0, 0 },
                new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });
        }

        /// <summary>
        /// Loads the example's menu scene and opens the selection screen as the main menu's fade does.
        /// </summary>
        static PlayerSelectionController OpenSelectionScreen()
        {
            Engine.LoadScene(Scenes.GameStartup);
            TestScene.Find<MainMenuController>().SelectionScreen.SetActive(true);
            return TestScene.Find<PlayerSelectionController>();
        }

        [Fact]
        public void BuyRefusesWhatThePointsCannotPayAndTakesThePrice()
        {
            PlayerSelectionController players = OpenSelectionScreen();
            StadiumSelectionController stadiums = TestScene.Find<StadiumSelectionController>();
            GameData data = GameData.Instance;
            // The first player and the first stadium start unlocked.
            Assert.False(data.isPlayerLocked(0));
            Assert.False(data.isStadiumLocked(0));

            // Four NextPlayer calls move from player 0 to player 4.
            for (int i = 0; i < 4; i++) players.NextPlayer();
            int price = data.getPriceOfPlayer(4);
            Assert.True(data.isPlayerLocked(4) && price > 0);
            // Save sets HumanPlayerScore to the given points, one short of the price here.
            data.Save(price - 1);
            players.Buy();
            Assert.True(data.isPlayerLocked(4));
            // A refused Buy leaves the points untouched.
            Assert.Equal(price - 1, data.HumanPlayerScore);
            data.Save(price + 10);
            players.Buy();
            Assert.False(data.isPlayerLocked(4));
            Assert.Equal(10, data.HumanPlayerScore);
            // A bought player's price then reads 0.
            Assert.Equal(0, data.getPriceOfPlayer(4));

            stadiums.Next();
            price = data.getPriceOfStadium(1);
            data.Save(price - 1);
            stadiums.Buy();
            Assert.True(data.isStadiumLocked(1));
            data.Save(price);
            stadiums.Buy();
            // Points equal to the price are enough, leaving 0.
            Assert.False(data.isStadiumLocked(1));
            Assert.Equal(0, data.HumanPlayerScore);
        }
    }
}
