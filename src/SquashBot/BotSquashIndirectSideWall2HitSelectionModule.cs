/*
 * Rates this shot SHOT_VERY_DESIRABLE when both x positions fall in the ER, R or CENTERX sets and
 * the bounce z is EB or B. The first rule also needs an IL_ z of EF or F. Energy is not used.
 */
using FuzzyLogic;
using UnityEngine;

namespace SquashBot {
	public sealed class BotSquashIndirectSideWall2HitSelectionModule : BotSquashShotTypeSelectionModule {

		public BotSquashIndirectSideWall2HitSelectionModule ()
		{
		}
		
		protected override void addRules ()
		{
			addRule (
				AND (
					OR(IL_ER, IL_R, IL_CENTERX),
					OR(BO_ER, BO_R, BO_CENTERX),
					OR(IL_EF, IL_F),
					OR(BO_EB, BO_B)
				)
				, SHOT_VERY_DESIRABLE
			);
			
			addRule (
				AND (
					OR(IL_ER, IL_R, IL_CENTERX),
					OR(BO_ER, BO_R, BO_CENTERX),
					OR(BO_EB, BO_B),
					OR(BO_EB, BO_B)
				)
				, SHOT_VERY_DESIRABLE
			);
		}
	}
}
