/*
 * Defines two boast-selection modules that differ only in which side of the court they favour.
 * Each one overrides addRules with a single rule that rates the shot SHOT_VERY_DESIRABLE. The rule
 * applies when both the bot's IL sets and the BO sets are on that side or centre in X, the IL sets
 * are in CENTERZ or behind, and the BO sets are anywhere but EB.
 */
using UnityEngine;
using FuzzyLogic;

namespace SquashBot
{
    public sealed class BotSquashSideWall1BoastSelectionModule : BotSquashShotTypeSelectionModule
    {
        public BotSquashSideWall1BoastSelectionModule() : base() { }

        protected override void addRules()
        {
            // Side wall 1 requires the left or centre X zones. All four OR groups must hold
            // together.
            addRule(AND(
                    OR(IL_EL, IL_L, IL_CENTERX),
                    OR(BO_EL, BO_L, BO_CENTERX),
                    OR(IL_EB, IL_B, IL_CENTERZ),
                    OR(BO_EF, BO_F, BO_CENTERZ, BO_B)), SHOT_VERY_DESIRABLE);
        }
    }

    public sealed class BotSquashSideWall2BoastSelectionModule : BotSquashShotTypeSelectionModule
    {
        public BotSquashSideWall2BoastSelectionModule() : base() { }

        protected override void addRules()
        {
            // This mirrors side wall 1 on the right side. The Z conditions are identical.
            addRule(AND(
                    OR(IL_ER, IL_R, IL_CENTERX),
                    OR(BO_ER, BO_R, BO_CENTERX),
                    OR(IL_EB, IL_B, IL_CENTERZ),
                    OR(BO_EF, BO_F, BO_CENTERZ, BO_B)), SHOT_VERY_DESIRABLE);
        }
    }
}
