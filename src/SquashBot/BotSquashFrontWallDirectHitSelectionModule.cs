/*
 * Gives one shot type four rules, each needing IL_CENTERX and low or medium energy, that rate the
 * shot SHOT_DESIRABLE for different BO_L/BO_R and front/back pairings.
 */
using FuzzyLogic;
using UnityEngine;

namespace SquashBot {
	public sealed class BotSquashFrontWallDirectHitSelectionModule : BotSquashShotTypeSelectionModule {

		public BotSquashFrontWallDirectHitSelectionModule ()
		{
		}
		
		protected override void addRules ()
		{
			addRule (AND (IL_CENTERX, BO_R, IL_F, BO_B, OR(ENERGY_LOW, ENERGY_MEDIUM)), SHOT_DESIRABLE);
			
			addRule (AND (IL_CENTERX, BO_R, IL_B, OR (BO_F,BO_B), OR(ENERGY_LOW, ENERGY_MEDIUM)), SHOT_DESIRABLE);
			
			addRule (AND (IL_CENTERX, BO_L, IL_F, BO_B, OR(ENERGY_LOW, ENERGY_MEDIUM)), SHOT_DESIRABLE);
			
			addRule (AND (IL_CENTERX, BO_L, IL_B, OR (BO_F, BO_B), OR(ENERGY_LOW, ENERGY_MEDIUM)), SHOT_DESIRABLE);
		}
	}
}
