/*
 * Rates this shot SHOT_VERY_DESIRABLE when both x positions fall in the EL, L or CENTERX sets and
 * the bounce z is EB or B. The first rule also needs an IL_ z of EF or F. Energy is not used.
 */
using FuzzyLogic;
using UnityEngine;

namespace SquashBot {
	public sealed class BotSquashIndirectSideWall1HitSelectionModule : BotSquashShotTypeSelectionModule {

		public BotSquashIndirectSideWall1HitSelectionModule ()
		{
		}
		
		protected override void addRules ()
		{
			addRule (
				AND (
					OR(IL_EL, IL_L, IL_CENTERX),
					OR(BO_EL, BO_L, BO_CENTERX),
					OR(IL_EF, IL_F),
					OR(BO_EB, BO_B)
				)
				, SHOT_VERY_DESIRABLE
			);
			
			addRule (
				AND (
					OR(IL_EL, IL_L, IL_CENTERX),
					OR(BO_EL, BO_L, BO_CENTERX),
					OR(BO_EB, BO_B),
					OR(BO_EB, BO_B)
				)
				, SHOT_VERY_DESIRABLE
			);
		}
	}
}
