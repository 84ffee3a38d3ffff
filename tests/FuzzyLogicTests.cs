/*
 * Feeds fixed crisp inputs into the bot's fuzzy modules with fuzzify, one call per input variable,
 * then reads a crisp output with deFuzzify and compares it with worked values. The X and Z aim
 * modules are read with both MAX_AV and CENTROID. The shot-type modules go through Desirability,
 * which gives each one the same five inputs and reads CENTROID, so their results can be ranked
 * against each other. The last test reuses one module to show that an earlier result does not
 * linger.
 */
using System;
using System.Linq;
using FuzzyLogic;
using SquashBot;
using Xunit;

namespace Squash.Tests
{
    /// <summary>
    /// The bot's aim and shot-type modules on worked examples.
    /// </summary>
    public class FuzzyLogicTests
    {
        [Fact]
        public void XModuleWorkedExampleAimsLeftAwayFromAHumanStandingRight()
        {
            BotSquashShotXDirectionSelectionModule x = new BotSquashShotXDirectionSelectionModule();
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.BOT_LOCATION_X, 2.9);
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_X, 4.0);
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.DIFFICULTY_LEVEL, 60);

            // The third argument of Assert.Equal on doubles is a count of decimal places, so
            // 1.2904 must round to 1.290. The same inputs give 1.2904 by MAX_AV but 1.5609 by
            // CENTROID, both below the human's x of 4.0.
            Assert.Equal(1.2904, x.deFuzzify(BotSquashShotXDirectionSelectionOutputFLVs.SHOT_DIRECTION_X, DefuzzifyMethod.MAX_AV), 3);
            Assert.Equal(1.5609, x.deFuzzify(BotSquashShotXDirectionSelectionOutputFLVs.SHOT_DIRECTION_X, DefuzzifyMethod.CENTROID), 3);
        }

        [Fact]
        public void XModuleGivesFullMembershipOnZeroWidthEdges()
        {
            // Bot at x 0 (EL), human at 6.402 (ER), difficulty 0 (VERY_EASY): all three sit on a zero-width edge.
            BotSquashShotXDirectionSelectionModule x = new BotSquashShotXDirectionSelectionModule();
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.BOT_LOCATION_X, 0);
            // 6.402 is the x of the far side wall's inner face, the largest x on the court, so the
            // human stands on the ER edge.
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_X, 6.402f);
            x.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.DIFFICULTY_LEVEL, 0);

            // With all three inputs on zero-width edges, MAX_AV gives 6.402 to three places, the
            // court's full width.
            Assert.Equal(6.402, x.deFuzzify(BotSquashShotXDirectionSelectionOutputFLVs.SHOT_DIRECTION_X, DefuzzifyMethod.MAX_AV), 3);
        }

        [Fact]
        public void ZModuleExampleAimsShortAtMediumEnergy()
        {
            BotSquashShotZDirectionSelectionModule z = new BotSquashShotZDirectionSelectionModule();
            z.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.BOT_LOCATION_Z, 6.5);
            z.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.BOT_ENERGY, 40);
            z.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_Z, 3.0);

            // As with the X module, MAX_AV and CENTROID read the same fuzzified inputs and differ:
            // 3.8705 against 3.1580, each checked to three places.
            Assert.Equal(3.8705, z.deFuzzify(BotSquashShotZDirectionSelectionOutputFLVs.SHOT_DIRECTION_Z, DefuzzifyMethod.MAX_AV), 3);
            Assert.Equal(3.1580, z.deFuzzify(BotSquashShotZDirectionSelectionOutputFLVs.SHOT_DIRECTION_Z, DefuzzifyMethod.CENTROID), 3);
        }

        /// <summary>
        /// The inputs BotFuzzyTryToReturnTheBall.DoShotSelection gives each shot-type module: met at x 3.0, depth 3.0,
        /// aimed at x 4.0, depth 7.0, with the energy under the shot-type key.
        /// </summary>
        static double Desirability(BotSquashShotTypeSelectionModule module, double energy)
        {
            module.fuzzify(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_X, 3.0);
            module.fuzzify(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_Z, 3.0);
            module.fuzzify(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_X, 4.0);
            module.fuzzify(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_Z, 7.0);
            module.fuzzify(BotSquashShotTypeSelectionInputFLVs.BOT_ENERGY, energy);
            // Only CENTROID is read here, so every shot-type module turns the same situation into
            // one crisp desirability on a scale shared with the others.
            return module.deFuzzify(BotSquashShotTypeSelectionOutputFLVs.SHOT_DESIRABILITY, DefuzzifyMethod.CENTROID);
        }

        [Fact]
        public void AVeryDesirableShotBeatsTheFrontWallDrive()
        {
            BotSquashShotTypeSelectionModule[] shotTypes =
            {
                new BotSquashFrontWallDirectHitSelectionModule(), new BotSquashSideWall1BoastSelectionModule(),
                new BotSquashSideWall2BoastSelectionModule(), new BotSquashIndirectSideWall1HitSelectionModule(),
                new BotSquashIndirectSideWall2HitSelectionModule()
            };
            // Every module gets energy 40, so the five values differ only by each module's own
            // rules.
            double[] value = shotTypes.Select(m => Desirability(m, 40)).ToArray();

            // Values are rounded to three places before the exact comparison: 50 for the
            // front-wall drive, 0 for both boasts and the indirect side wall 1 hit, and 80.098 for
            // the indirect side wall 2 hit.
            Assert.Equal(new[] { 50.0, 0, 0, 0, 80.098 }, value.Select(v => Math.Round(v, 3)));
            // Index 4 is the indirect side wall 2 module, so taking the largest value chooses it
            // over the drive at index 0.
            Assert.Equal(4, Array.IndexOf(value, value.Max()));
        }

        [Fact]
        public void AModuleWhoseRulesDoNotFireGivesZeroEvenRightAfterItFired()
        {
            BotSquashFrontWallDirectHitSelectionModule frontWall = new BotSquashFrontWallDirectHitSelectionModule();
            // At energy 40 the module first gives 50, so it has just held a result from rules that
            // fired.
            Assert.Equal(50.0, Desirability(frontWall, 40), 3);
            // This is the same instance at energy 90, where no rule fires. The check has no
            // precision argument, so the result must be exactly 0 rather than the 50 left from the
            // call above.
            Assert.Equal(0.0, Desirability(frontWall, 90));     // high energy: no rule fires
        }
    }
}
