/*
 * Abstract fuzzy state machine shared by the direct and indirect ball-chase variants. It keeps the
 * player controller and names DEFEND_READY as the fallback state, leaving each subclass to supply
 * its own id.
 */
using System;
using SquashGenerics;


namespace SquashHumanPlayer
{
    public abstract class HumanFuzzyChaseTheBallFuSM : FuSMachine<HumanActions>
    {
        private PlayerController playerController;

        public HumanFuzzyChaseTheBallFuSM(PlayerController playerController)
        {
            this.playerController = playerController;
        }

        public override Enum getFallbackID()
        {
            return HumanActions.DEFEND_READY;
        }
    }
}
