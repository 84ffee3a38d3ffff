/*
 * Fuzzy state machine for chasing the ball directly; it differs from its base only by reporting
 * CHASE_THE_BALL_DIRECT as its id.
 */
using System;
using SquashGenerics;


namespace SquashHumanPlayer
{
    public class HumanFuzzyChaseTheBallDirectFUSM : HumanFuzzyChaseTheBallFuSM
    {
       

        public HumanFuzzyChaseTheBallDirectFUSM(PlayerController playerController)
            : base(playerController)
        {
           
        }

        public override Enum getID()
        {
            return HumanActions.CHASE_THE_BALL_DIRECT;
        }
    }
}
