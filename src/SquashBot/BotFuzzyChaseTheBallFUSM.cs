/*
 * Shared base for the two chase machines; it keeps the player controller and names DEFEND_READY as
 * the fallback ID.
 */
using System;
using SquashGenerics;

namespace SquashBot
{
    public abstract class BotFuzzyChaseTheBallFUSM : FuSMachine<BotActions>
    {
		protected PlayerController playerController;

		public BotFuzzyChaseTheBallFUSM(PlayerController playerController)
        {
			this.playerController = playerController;
        }

        public override Enum getFallbackID()
        {
            return BotActions.DEFEND_READY;
        }
    }
}
