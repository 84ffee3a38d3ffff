using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using Example;
using SquashGenerics;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// Issue 7: point-a-rally scoring with the match point, the game-over awards, Buy on the selection screens with
    /// what is kept across runs, and the rewarded-ad quota.
    /// </summary>
    public class ScoreAndSavedDataTests : IDisposable
    {
        readonly string prefsFile = Path.Combine(Path.GetTempPath(), "ruletests1-" + Guid.NewGuid() + ".txt");

        public ScoreAndSavedDataTests()
        {
            Engine.Reset();
            EventRouter.Instance.Reset();
            PlayerPrefs.FilePath = prefsFile;
            Advertisement.SetTestAd(false, ShowResult.Failed);
            Fresh(typeof(GameData));
            Fresh(typeof(NormalRewardVideoAdController));
            SquashMatchParams.Instance.destroy();
            GameStartupController.Instance.Reset();
            MatchScoreController.Instance.Reset();
        }

        public void Dispose()
        {
            File.Delete(prefsFile);
        }

        static void Fresh(Type singleton)
        {
            singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        static MatchScoreController Play(int humanWins, int botWins)
        {
            MatchScoreController score = MatchScoreController.Instance;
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
                Assert.True(score.DisplayMatchPoint);
                Assert.Equal(10, score.GetHumanScore());
                Assert.False(score.GameOver);

                score.MatchPointInfoDisplayed();
                Assert.False(score.DisplayMatchPoint);
                Assert.Equal(1, score.HumanWon());
                Assert.Equal(1, score.HumanLost());
                Assert.False(score.GameOver);
                Assert.Equal(2, humanWins ? score.HumanWon() : score.HumanLost());
                Assert.True(score.GameOver);

                // A won match through the match point: 1 star; 12 rallies won, 1 more than the bot.
                Assert.Equal(humanWins ? new[] { 1, 120, 10, 50 } : new[] { 0, 0, 0, 0 },
                    new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });
                score.Reset();
            }
        }

        [Fact]
        public void ElevenEndsTheMatchAndTheStarsFollowTheBotsScore()
        {
            MatchScoreController score = Play(11, 0);
            Assert.True(score.GameOver);
            Assert.Equal(new[] { 3, 110, 110, 150 },
                new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });

            score.Reset();
            Play(10, 6);
            Assert.False(score.GameOver);
            score.HumanWon();
            Assert.Equal(2, score.GetStarsToBeAwarded());

            score.Reset();
            Play(5, 11);
            Assert.True(score.GameOver);
            Assert.Equal(new[] { 0, 0, 0, 0 },
                new[] { score.GetStarsToBeAwarded(), score.GetPointsToBeAwarded(), score.GetExtraPointsToBeAwarded(), score.GetBonusToBeAwarded() });
        }

        static T Find<T>() where T : Component
        {
            return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
        }

        /// <summary>
        /// Loads the example's menu scene and opens the selection screen as the main menu's fade does.
        /// </summary>
        static PlayerSelectionController OpenSelectionScreen()
        {
            Scenes.Register();
            Engine.LoadScene(Scenes.GameStartup);
            Find<MainMenuController>().SelectionScreen.SetActive(true);
            return Find<PlayerSelectionController>();
        }

        [Fact]
        public void BuyRefusesWhatThePointsCannotPayTakesThePriceAndTheUnlocksAreKeptAcrossRuns()
        {
            PlayerSelectionController players = OpenSelectionScreen();
            StadiumSelectionController stadiums = Find<StadiumSelectionController>();
            GameData data = GameData.Instance;
            Assert.False(data.isPlayerLocked(0));
            Assert.False(data.isStadiumLocked(0));

            for (int i = 0; i < 4; i++) players.NextPlayer();
            int price = data.getPriceOfPlayer(4);
            Assert.True(data.isPlayerLocked(4) && price > 0);
            data.Save(price - 1);
            players.Buy();
            Assert.True(data.isPlayerLocked(4));
            Assert.Equal(price - 1, data.HumanPlayerScore);
            data.Save(price + 10);
            players.Buy();
            Assert.False(data.isPlayerLocked(4));
            Assert.Equal(10, data.HumanPlayerScore);
            Assert.Equal(0, data.getPriceOfPlayer(4));

            stadiums.Next();
            price = data.getPriceOfStadium(1);
            data.Save(price - 1);
            stadiums.Buy();
            Assert.True(data.isStadiumLocked(1));
            data.Save(price);
            stadiums.Buy();
            Assert.False(data.isStadiumLocked(1));
            Assert.Equal(0, data.HumanPlayerScore);

            data.Save(70);
            Fresh(typeof(GameData));            // the program started anew on the same saved file
            Assert.Equal(70, GameData.Instance.HumanPlayerScore);
            Assert.False(GameData.Instance.isPlayerLocked(4));
            Assert.False(GameData.Instance.isStadiumLocked(1));
            Assert.True(GameData.Instance.isPlayerLocked(5));
            Assert.True(GameData.Instance.isStadiumLocked(2));
        }

        [Fact]
        public void RewardedVideosPayOnlyWhenFinishedAndStopAtTheSessionQuota()
        {
            Advertisement.SetTestAd(true, ShowResult.Skipped);
            PlayerSelectionController players = OpenSelectionScreen();
            Assert.True(players.RewardUI.activeSelf);
            players.ShowRewardedAd();           // skipped: neither paid nor counted

            Advertisement.SetTestAd(true, ShowResult.Finished);
            for (int i = 0; i < GameConstants.MaxNormalVideoAdRewardsPerSession; i++)
            {
                Assert.True(NormalRewardVideoAdController.Instance.HasMoreAdsToShow());
                players.ShowRewardedAd();
            }
            Assert.False(NormalRewardVideoAdController.Instance.HasMoreAdsToShow());
            Assert.Equal(150 * GameConstants.MaxNormalVideoAdRewardsPerSession, GameData.Instance.HumanPlayerScore);

            players.gameObject.SetActive(false);
            players.gameObject.SetActive(true);
            Assert.False(players.RewardUI.activeSelf);
        }
    }
}
