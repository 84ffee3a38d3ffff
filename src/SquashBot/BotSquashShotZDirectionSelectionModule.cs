/*
 * Sets up a fuzzy rule base that picks a front-to-back (Z) target for the bot's shot. It uses the
 * bot's Z position, the bot's energy on a 0 to 100 scale and the human's Z position. The
 * constructor creates the variables, places five overlapping zones over 0 to 9.754 and three
 * energy sets, and then adds rules grouped by energy level. In general, low energy pulls targets
 * forward and high energy pushes them back.
 */
using UnityEngine;
using FuzzyLogic;

namespace SquashBot
{
    public sealed class BotSquashShotZDirectionSelectionModule : FuzzyModule
    {
        /// <summary>
        /// Sets on the bot Z-location input. They are only referenced by the rules in the
        /// constructor.
        /// </summary>
        private FzSet IL_EF;
        private FzSet IL_F;
        private FzSet IL_CENTERZ;
        private FzSet IL_B;
        private FzSet IL_EB;

        /// <summary>
        /// Energy sets on the bot-energy input.
        /// </summary>
        private FzSet ENERGY_LOW;
        private FzSet ENERGY_MEDIUM;
        private FzSet ENERGY_HIGH;

        private FzSet HL_EF;
        private FzSet HL_F;
        private FzSet HL_CENTERZ;
        private FzSet HL_B;
        private FzSet HL_EB;

        private FzSet RT_EF;
        private FzSet RT_F;
        private FzSet RT_CENTERZ;
        private FzSet RT_B;
        private FzSet RT_EB;

        public BotSquashShotZDirectionSelectionModule()
        {
            FuzzyVariable botLocationZ = createFLV(BotSquashShotZDirectionSelectionInputFLVs.BOT_LOCATION_Z);
            FuzzyVariable botEnergy = createFLV(BotSquashShotZDirectionSelectionInputFLVs.BOT_ENERGY);
            FuzzyVariable humanLocationZ = createFLV(BotSquashShotZDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_Z);
            FuzzyVariable shotDirectionZ = createFLV(BotSquashShotZDirectionSelectionOutputFLVs.SHOT_DIRECTION_Z);

            // The zones span 0 to 9.754, with CENTERZ a narrow triangle peaking at 5.494. For
            // example, z = 5.2 is F to degree (5.494 - 5.2) / 0.5 ≈ 0.59 and CENTERZ to degree
            // (5.2 - 4.994) / 0.5 ≈ 0.41. The human and output variables repeat these breakpoints,
            // so keep all three in step.
            IL_EF = botLocationZ.AddLeftShoulderSet(COURT_LOCATION_Z.EF, 0, 0, 2.747f);
            IL_F = botLocationZ.AddTrapezoidalSet(COURT_LOCATION_Z.F, 0, 2.747f, 4.994f, 5.494f);
            IL_CENTERZ = botLocationZ.AddTriangularSet(COURT_LOCATION_Z.CENTERZ, 4.994f, 5.494f, 5.994f);
            IL_B = botLocationZ.AddTrapezoidalSet(COURT_LOCATION_Z.B, 5.494f, 5.994f, 8.241f, 9.754f);
            IL_EB = botLocationZ.AddRightShoulderSet(COURT_LOCATION_Z.EB, 8.241f, 9.754f, 9.754f);

            // Medium energy peaks at 50. Low and high are shoulders that overlap it between 25 and
            // 75.
            ENERGY_LOW = botEnergy.AddLeftShoulderSet(ENERGY.LOW, 0, 25, 50);
            ENERGY_MEDIUM = botEnergy.AddTriangularSet(ENERGY.MEDIUM, 25, 50, 75);
            ENERGY_HIGH = botEnergy.AddRightShoulderSet(ENERGY.HIGH, 50, 75, 100);

            HL_EF = humanLocationZ.AddLeftShoulderSet(COURT_LOCATION_Z.EF, 0, 0, 2.747f);
            HL_F = humanLocationZ.AddTrapezoidalSet(COURT_LOCATION_Z.F, 0, 2.747f, 4.994f, 5.494f);
            HL_CENTERZ = humanLocationZ.AddTriangularSet(COURT_LOCATION_Z.CENTERZ, 4.994f, 5.494f, 5.994f);
            HL_B = humanLocationZ.AddTrapezoidalSet(COURT_LOCATION_Z.B, 5.494f, 5.994f, 8.241f, 9.754f);
            HL_EB = humanLocationZ.AddRightShoulderSet(COURT_LOCATION_Z.EB, 8.241f, 9.754f, 9.754f);

            RT_EF = shotDirectionZ.AddLeftShoulderSet(COURT_LOCATION_Z.EF, 0, 0, 2.747f);
            RT_F = shotDirectionZ.AddTrapezoidalSet(COURT_LOCATION_Z.F, 0, 2.747f, 4.994f, 5.494f);
            RT_CENTERZ = shotDirectionZ.AddTriangularSet(COURT_LOCATION_Z.CENTERZ, 4.994f, 5.494f, 5.994f);
            RT_B = shotDirectionZ.AddTrapezoidalSet(COURT_LOCATION_Z.B, 5.494f, 5.994f, 8.241f, 9.754f);
            RT_EB = shotDirectionZ.AddRightShoulderSet(COURT_LOCATION_Z.EB, 8.241f, 9.754f, 9.754f);

            //low
            addRule(AND(IL_EF, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_LOW), RT_F);
            // When the bot is in F, the human's zone decides the target: human in EF, F or CENTERZ
            // gives F; human in B or EB gives CENTERZ.
            addRule(AND(IL_F, OR(HL_EF, HL_F, HL_CENTERZ), ENERGY_LOW), RT_F);
            addRule(AND(IL_F, OR(HL_B, HL_EB), ENERGY_LOW), RT_CENTERZ);
            // A bot at CENTERZ with low energy aims at B whatever the human's position, because
            // the OR covers all five human zones.
            addRule(AND(IL_CENTERZ, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_LOW), RT_B);
            addRule(AND(IL_B, OR(HL_EF, HL_F, HL_CENTERZ, HL_B), ENERGY_LOW), RT_F);
            addRule(AND(IL_B, HL_EB, ENERGY_LOW), RT_CENTERZ);
            // Only this rule yields the extreme EF target, for a bot at EB with the human near the
            // front.
            addRule(AND(IL_EB, OR(HL_EF, HL_F), ENERGY_LOW), RT_EF);
            addRule(AND(IL_EB, OR(HL_CENTERZ, HL_B, HL_EB), ENERGY_LOW), RT_F);
            //medium
            addRule(AND(IL_EF, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_MEDIUM), RT_CENTERZ);
            // At medium energy a bot in F aims at CENTERZ for every human zone, even though the
            // rule is written as two split cases.
            addRule(AND(IL_F, OR(HL_EF, HL_F, HL_CENTERZ), ENERGY_MEDIUM), RT_CENTERZ);
            addRule(AND(IL_F, OR(HL_B, HL_EB), ENERGY_MEDIUM), RT_CENTERZ);
            addRule(AND(IL_CENTERZ, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_MEDIUM), RT_B);
            addRule(AND(IL_B, OR(HL_EF, HL_F, HL_CENTERZ, HL_B), ENERGY_MEDIUM), RT_F);
            addRule(AND(IL_B, HL_EB, ENERGY_MEDIUM), RT_CENTERZ);
            addRule(AND(IL_EB, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_MEDIUM), RT_F);
            //high
            addRule(AND(IL_EF, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_HIGH), RT_B);
            addRule(AND(IL_F, OR(HL_EF, HL_F, HL_CENTERZ), ENERGY_HIGH), RT_B);
            addRule(AND(IL_F, OR(HL_B, HL_EB), ENERGY_HIGH), RT_CENTERZ);
            addRule(AND(IL_CENTERZ, OR(HL_EF, HL_F, HL_CENTERZ), ENERGY_HIGH), RT_B);
            // Only this rule yields the extreme EB target, for a bot at CENTERZ with the human at
            // the back and high energy.
            addRule(AND(IL_CENTERZ, OR(HL_B, HL_EB), ENERGY_HIGH), RT_EB);
            addRule(AND(IL_B, OR(HL_EF, HL_F, HL_CENTERZ, HL_B), ENERGY_HIGH), RT_F);
            addRule(AND(IL_B, HL_EB, ENERGY_HIGH), RT_CENTERZ);
            addRule(AND(IL_EB, OR(HL_EF, HL_F, HL_CENTERZ, HL_B, HL_EB), ENERGY_HIGH), RT_CENTERZ);
        }
    }
}
