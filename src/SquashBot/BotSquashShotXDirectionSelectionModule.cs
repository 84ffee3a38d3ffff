/*
 * Sets up a fuzzy rule base that picks a sideways (X) target for the bot's shot. It uses the bot's
 * X position, the human player's X position and a 0 to 100 difficulty level. The constructor does
 * all the work: it creates three input variables and one output variable, puts five overlapping
 * sets on each location-like variable and five on difficulty, and then adds rules grouped by
 * difficulty. As difficulty rises, the rules move the target from the human's own zone toward the
 * far edges.
 */
using UnityEngine;
using FuzzyLogic;

namespace SquashBot
{
    public sealed class BotSquashShotXDirectionSelectionModule : FuzzyModule
    {
        /// <summary>
        /// Sets on the bot-location input. They are kept as fields only so the rule lines below can
        /// refer to them.
        /// </summary>
        private FzSet IL_EL;
        private FzSet IL_L;
        private FzSet IL_CENTERX;
        private FzSet IL_R;
        private FzSet IL_ER;

        /// <summary>
        /// Sets on the human-location input, with the same breakpoints as the bot-location sets.
        /// </summary>
        private FzSet HL_EL;
        private FzSet HL_L;
        private FzSet HL_CENTERX;
        private FzSet HL_R;
        private FzSet HL_ER;

        /// <summary>
        /// Difficulty sets, evenly spaced over 0 to 100.
        /// </summary>
        private FzSet GAME_VERY_EASY;
        private FzSet GAME_EASY;
        private FzSet GAME_MEDIUM;
        private FzSet GAME_HARD;
        private FzSet GAME_INSANE;

        /// <summary>
        /// Sets on the output variable. Each rule below names one of these as its consequent.
        /// </summary>
        private FzSet RT_EL;
        private FzSet RT_L;
        private FzSet RT_CENTERX;
        private FzSet RT_R;
        private FzSet RT_ER;

        public BotSquashShotXDirectionSelectionModule()
        {
            FuzzyVariable botLocationX = createFLV(BotSquashShotXDirectionSelectionInputFLVs.BOT_LOCATION_X);
            FuzzyVariable humanLocationX = createFLV(BotSquashShotXDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_X);
            FuzzyVariable difficultyLevel = createFLV(BotSquashShotXDirectionSelectionInputFLVs.DIFFICULTY_LEVEL);
            FuzzyVariable shotDirectionX = createFLV(BotSquashShotXDirectionSelectionOutputFLVs.SHOT_DIRECTION_X);

            // The five sets cover 0 to 6.402, and neighbours overlap so that a position can belong
            // partly to two zones. For example, at x = 3.0 the L set is on its falling edge,
            // (3.201 - 3.0) / 0.5 ≈ 0.40, and CENTERX is on its rising edge, (3.0 - 2.701) / 0.5 ≈
            // 0.60. If you change a breakpoint here, change it in the human and output sets too,
            // or the same label will mean different places.
            IL_EL = botLocationX.AddLeftShoulderSet(COURT_LOCATION_X.EL, 0,0, 1.6005f);
            IL_L = botLocationX.AddTrapezoidalSet(COURT_LOCATION_X.L, 0, 1.6005f, 2.701f, 3.201f);
            IL_CENTERX = botLocationX.AddTriangularSet(COURT_LOCATION_X.CENTERX, 2.701f, 3.201f, 3.701f);
            IL_R = botLocationX.AddTrapezoidalSet(COURT_LOCATION_X.R, 3.201f, 3.701f, 4.8015f, 6.402f);
            IL_ER = botLocationX.AddRightShoulderSet(COURT_LOCATION_X.ER, 4.8015f, 6.402f, 6.402f);

            HL_EL = humanLocationX.AddLeftShoulderSet(COURT_LOCATION_X.EL, 0,0, 1.6005f);
            HL_L = humanLocationX.AddTrapezoidalSet(COURT_LOCATION_X.L, 0, 1.6005f, 2.701f, 3.201f);
            HL_CENTERX = humanLocationX.AddTriangularSet(COURT_LOCATION_X.CENTERX, 2.701f, 3.201f, 3.701f);
            HL_R = humanLocationX.AddTrapezoidalSet(COURT_LOCATION_X.R, 3.201f, 3.701f, 4.8015f, 6.402f);
            HL_ER = humanLocationX.AddRightShoulderSet(COURT_LOCATION_X.ER, 4.8015f, 6.402f, 6.402f);

            // Peaks sit at 0, 25, 50, 75 and 100. A difficulty of 60 is MEDIUM to degree (75 - 60)
            // / 25 = 0.6 and HARD to degree (60 - 50) / 25 = 0.4, so both rule groups fire.
            GAME_VERY_EASY = difficultyLevel.AddLeftShoulderSet(GAME_DIFFICULTY.EXTREMELY_EASY, 0, 0, 25);
            GAME_EASY = difficultyLevel.AddTriangularSet(GAME_DIFFICULTY.EASY, 0, 25 ,50);
            GAME_MEDIUM = difficultyLevel.AddTriangularSet(GAME_DIFFICULTY.MEDIUM, 25, 50, 75);
            GAME_HARD = difficultyLevel.AddTriangularSet(GAME_DIFFICULTY.HARD, 50, 75, 100);
            GAME_INSANE = difficultyLevel.AddRightShoulderSet(GAME_DIFFICULTY.INSANE, 75, 100, 100);

            RT_EL = shotDirectionX.AddLeftShoulderSet(COURT_LOCATION_X.EL, 0,0, 1.6005f);
            RT_L = shotDirectionX.AddTrapezoidalSet(COURT_LOCATION_X.L, 0, 1.6005f, 2.701f, 3.201f);
            RT_CENTERX = shotDirectionX.AddTriangularSet(COURT_LOCATION_X.CENTERX, 2.701f, 3.201f, 3.701f);
            RT_R = shotDirectionX.AddTrapezoidalSet(COURT_LOCATION_X.R, 3.201f, 3.701f, 4.8015f, 6.402f);
            RT_ER = shotDirectionX.AddRightShoulderSet(COURT_LOCATION_X.ER, 4.8015f, 6.402f, 6.402f);

            //very easy
            addRule(AND(OR(IL_EL, IL_L, IL_CENTERX, IL_R, IL_ER), HL_EL, GAME_VERY_EASY), RT_EL);
            // In the very-easy rules the bot-location term ORs all five bot sets, so bot position
            // has no effect. The shot simply targets the same zone the human is standing in.
            addRule(AND(OR(IL_EL, IL_L, IL_CENTERX, IL_R, IL_ER), HL_L, GAME_VERY_EASY), RT_L);
            addRule(AND(OR(IL_EL, IL_L, IL_CENTERX, IL_R, IL_ER), HL_CENTERX, GAME_VERY_EASY), RT_CENTERX);
            addRule(AND(OR(IL_EL, IL_L, IL_CENTERX, IL_R, IL_ER), HL_R, GAME_VERY_EASY), RT_R);
            addRule(AND(OR(IL_EL, IL_L, IL_CENTERX, IL_R, IL_ER), HL_ER, GAME_VERY_EASY), RT_ER);

            //easy
            addRule(AND(IL_EL,OR(HL_EL, HL_CENTERX), GAME_EASY), RT_L);
            // In the easy rules, the target depends on both positions. For each bot zone, the OR
            // groups on the human sets cover all five human zones once, so no combination is left
            // without a rule.
            addRule(AND(IL_EL,OR(HL_L, HL_R, HL_ER), GAME_EASY), RT_CENTERX);

            addRule(AND(IL_L,OR(HL_EL, HL_CENTERX), GAME_EASY), RT_L);
            addRule(AND(IL_L, HL_L, GAME_EASY), RT_R);
            addRule(AND(IL_L,OR(HL_R, HL_ER), GAME_EASY), RT_CENTERX);

            addRule(AND(IL_CENTERX, OR(HL_EL, HL_R, HL_CENTERX), GAME_EASY), RT_L);
            addRule(AND(IL_CENTERX, OR(HL_L, HL_ER), GAME_EASY), RT_R);

            addRule(AND(IL_R,OR(HL_EL, HL_L, HL_ER), GAME_EASY), RT_CENTERX);
            addRule(AND(IL_R,OR(HL_R, HL_CENTERX), GAME_EASY), RT_L);

            addRule(AND(IL_ER, OR(HL_EL, HL_L, HL_R, HL_ER), GAME_EASY), RT_CENTERX);
            addRule(AND(IL_ER, HL_CENTERX, GAME_EASY), RT_R);

            //medium
            addRule(AND(IL_EL,OR(HL_EL, HL_ER), GAME_MEDIUM), RT_CENTERX);
            // The medium rules, like the easy ones, keep targets inside the L, CENTERX and R
            // zones. Only the hard and insane groups produce the extreme EL and ER targets.
            addRule(AND(IL_EL,OR(HL_L, HL_CENTERX), GAME_MEDIUM), RT_R);
            addRule(AND(IL_EL,HL_R, GAME_MEDIUM), RT_L);

            addRule(AND(IL_L,HL_EL, GAME_MEDIUM), RT_CENTERX);
            addRule(AND(IL_L,HL_L, GAME_MEDIUM), RT_R);
            addRule(AND(IL_L, OR(HL_R, HL_CENTERX, HL_ER), GAME_MEDIUM), RT_L);

            addRule(AND(IL_CENTERX, OR(HL_EL, HL_ER), GAME_MEDIUM), RT_CENTERX);
            addRule(AND(IL_CENTERX, OR(HL_L, HL_CENTERX), GAME_MEDIUM), RT_R);
            addRule(AND(IL_CENTERX, HL_R, GAME_MEDIUM), RT_L);

            addRule(AND(IL_R, OR(HL_EL, HL_L, HL_CENTERX), GAME_MEDIUM), RT_R);
            addRule(AND(IL_R, HL_R, GAME_MEDIUM), RT_L);
            addRule(AND(IL_R, HL_ER, GAME_MEDIUM), RT_CENTERX);

            addRule(AND(IL_ER,HL_EL, GAME_MEDIUM), RT_CENTERX);
            addRule(AND(IL_ER, OR(HL_L, HL_R), GAME_MEDIUM), RT_R);
            addRule(AND(IL_ER, OR(HL_CENTERX, HL_ER), GAME_MEDIUM), RT_L);

            //hard
            addRule(AND(IL_EL, HL_EL, GAME_HARD), RT_R);
            // In the hard rules, targets start to use the extreme zones. For example, a bot at EL
            // with the human at L or CENTERX aims at ER.
            addRule(AND(IL_EL, OR(HL_L, HL_CENTERX), GAME_HARD), RT_ER);
            addRule(AND(IL_EL, HL_R, GAME_HARD), RT_EL);
            addRule(AND(IL_EL, HL_ER, GAME_HARD), RT_L);

            addRule(AND(IL_L, HL_EL, GAME_HARD), RT_R);
            addRule(AND(IL_L, OR(HL_R, HL_ER, HL_CENTERX, HL_L), GAME_HARD), RT_EL);

            addRule(AND(IL_CENTERX, OR(HL_EL, HL_L, HL_CENTERX), GAME_HARD), RT_R);
            addRule(AND(IL_CENTERX, OR(HL_R, HL_ER), GAME_HARD), RT_L);

            addRule(AND(IL_R, OR(HL_EL, HL_L), GAME_HARD), RT_R);
            addRule(AND(IL_R, OR(HL_ER, HL_R), GAME_HARD), RT_L);
            addRule(AND(IL_R, HL_CENTERX, GAME_HARD), RT_ER);

            addRule(AND(IL_ER, OR(HL_EL, HL_L), GAME_HARD), RT_R);
            addRule(AND(IL_ER, HL_CENTERX, GAME_HARD), RT_ER);
            addRule(AND(IL_ER, OR(HL_R, HL_ER), GAME_HARD), RT_L);

            //insane
            addRule(AND(IL_EL, OR(HL_EL, HL_L), GAME_INSANE), RT_ER);
            // In the insane rules, every bot zone sends the shot to the opposite extreme from the
            // human. A human at EL or L always gets ER. A human at R or ER always gets EL, and
            // CENTERX goes to ER or EL depending on the bot zone.
            addRule(AND(IL_EL, OR(HL_R, HL_ER, HL_CENTERX), GAME_INSANE), RT_EL);

            addRule(AND(IL_L, OR(HL_EL, HL_L, HL_CENTERX), GAME_INSANE), RT_ER);
            addRule(AND(IL_L, OR(HL_R, HL_ER), GAME_INSANE), RT_EL);

            addRule(AND(IL_CENTERX, OR(HL_EL, HL_L, HL_CENTERX), GAME_INSANE), RT_ER);
            addRule(AND(IL_CENTERX, OR(HL_R, HL_ER), GAME_INSANE), RT_EL);

            addRule(AND(IL_R, OR(HL_EL, HL_L), GAME_INSANE), RT_ER);
            addRule(AND(IL_R, OR(HL_ER, HL_R, HL_CENTERX), GAME_INSANE), RT_EL);

            addRule(AND(IL_ER, OR(HL_EL, HL_L), GAME_INSANE), RT_ER);
            addRule(AND(IL_ER, OR(HL_R, HL_ER, HL_CENTERX), GAME_INSANE), RT_EL);
        }
    }
}
