/*
 * Fuzzy state machine for chasing the ball indirectly; it only reports CHASE_THE_BALL_INDIRECT as
 * its id and inherits the DEFEND_READY fallback.
 */
using System;
using SquashGenerics;


namespace SquashHumanPlayer
{
    public class HumanFuzzyChaseTheBallInDirectFUSM : HumanFuzzyChaseTheBallFuSM
    {
        public HumanFuzzyChaseTheBallInDirectFUSM(PlayerController playerController)
            : base(playerController)
        {
           
        }

        public override Enum getID()
        {
            return HumanActions.CHASE_THE_BALL_INDIRECT;
        }
    }
}
