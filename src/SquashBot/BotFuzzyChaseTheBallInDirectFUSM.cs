/*
 * The indirect chase state, matching the direct one except that chaseInitializer gets the INDIRECT
 * behaviour. The time passed is the floor-bounce time minus the time the ball leaves the front
 * wall or the last wall, per the chase strategy, and it is set before base.enter runs.
 */
using System;
using SquashAICommon;
using SquashUtils;

namespace SquashBot
{
    public class BotFuzzyChaseTheBallInDirectFUSM : BotFuzzyChaseTheBallFUSM
    {
		public BotFuzzyChaseTheBallInDirectFUSM( PlayerController playerController)
            : base(playerController)
        {
        
        }

        public override Enum getID()
        {
            return BotActions.CHASE_THE_BALL_INDIRECT;
        }

        public override void enter()
        {
            // Any other strategy leaves chaseInitializer as it was.
            switch (playerController.CurrentPlayer_BallChaseStrategy)
            {
                case PlayerController.BallChaseStrategy.AFTER_FRONTWALL_LEAVE:
                    playerController.chaseInitializer.init(playerController, playerController.timeToFloorBounce - playerController.timeToLeaveFrontWall, ChaseInitializer.BallChaseBehaviour.INDIRECT, true);
                    break;
                case PlayerController.BallChaseStrategy.AFTER_LASTWALL_LEAVE:
                    playerController.chaseInitializer.init(playerController, playerController.timeToFloorBounce - playerController.timeToLeaveLastWall, ChaseInitializer.BallChaseBehaviour.INDIRECT, true);
                    break;
            }
            base.enter();
        }
    }
}
