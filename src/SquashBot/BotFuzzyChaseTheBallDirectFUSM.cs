/*
 * The direct chase state of the bot. Before the base machine's enter runs, it primes the shared
 * chaseInitializer with the DIRECT behaviour and with the floor-bounce time minus the time the
 * ball leaves the wall that the strategy waits for.
 */
using System;
using SquashAICommon;
using SquashUtils;

namespace SquashBot
{
    public class BotFuzzyChaseTheBallDirectFUSM : BotFuzzyChaseTheBallFUSM
    {
		public BotFuzzyChaseTheBallDirectFUSM( PlayerController playerController)
            : base(playerController)
        {
        }

        public override Enum getID()
        {
            return BotActions.CHASE_THE_BALL_DIRECT;
        }

        public override void enter()
        {
            switch (playerController.CurrentPlayer_BallChaseStrategy)
            {
                case PlayerController.BallChaseStrategy.AFTER_FRONTWALL_LEAVE:
	                // For example, a timeToFloorBounce of 1.2 and a timeToLeaveFrontWall of 0.4
	                // pass 0.8.
	                playerController.chaseInitializer.init(playerController, playerController.timeToFloorBounce - playerController.timeToLeaveFrontWall, ChaseInitializer.BallChaseBehaviour.DIRECT, true);
                break;
                case PlayerController.BallChaseStrategy.AFTER_LASTWALL_LEAVE:
	                playerController.chaseInitializer.init(playerController, playerController.timeToFloorBounce - playerController.timeToLeaveLastWall, ChaseInitializer.BallChaseBehaviour.DIRECT, true);
                break;
            }
            base.enter();
        }
    }
}
