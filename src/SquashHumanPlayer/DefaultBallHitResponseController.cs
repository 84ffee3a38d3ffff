/*
 * Base response to ball hits for a human player: init and reset do nothing, and each exit method
 * names the plain action state to move to. Subclasses override the exits to route into other
 * states, and use init and reset to manage event listeners.
 */
using System;


namespace SquashHumanPlayer
{
    public class DefaultBallHitResponseController
    {
        protected PlayerController playerController;

        public DefaultBallHitResponseController(PlayerController playerController)
        {
            this.playerController = playerController;
        }

        public virtual void init()
        {

        }
        public virtual Enum ExitToDefend()
        {
            return HumanActions.DEFEND;
        }
        public virtual Enum ExitToRun()
        {
            return HumanActions.RUN;
        }
        public virtual Enum ExitToRunToPoint()
        {
            return HumanActions.RUN_TO_POINT;
        }

        public virtual Enum ExitToReadyIdle()
        {
            return HumanActions.READYIDLE;
        }

        public virtual void reset()
        {

        }
    }
}
