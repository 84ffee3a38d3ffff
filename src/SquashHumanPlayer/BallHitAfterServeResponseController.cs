/*
 * Checks where a human player's served ball lands and sends the player's follow-up actions to the
 * after-serve states. init subscribes three handlers to ball-hit events and reset unsubscribes
 * them, so the two must be paired. A landing in the box on the side opposite the server's service
 * box marks the human serve valid. A landing on the same side raises InvalidServe, as does a
 * foul-region hit before any valid mark.
 */
using System;
using AssemblyCSharp;
using SquashGenerics;
using UnityEngine;


namespace SquashHumanPlayer
{
    public class BallHitAfterServeResponseController : DefaultBallHitResponseController
    {
        public BallHitAfterServeResponseController(PlayerController playerController) 
            : base(playerController)
        {

        }

        public override void init()
        {
            EventRouter.Instance.AddListener<SquashEvents.BallHitFoulRegion>(onBallHitFoulRegion);
            EventRouter.Instance.AddListener<SquashEvents.BallHitLeftBox>(onBallHitLeftBox);
            EventRouter.Instance.AddListener<SquashEvents.BallHitRightBox>(onBallHitRightBox);
        }

        private void onBallHitFoulRegion(SquashEvents.BallHitFoulRegion evt)
        {
            // A foul hit counts only while no box hit has yet marked the serve valid.
            if (!SquashMatchParams.Instance.ValidServeByHuman)
            {
                EventRouter.Instance.Raise(new SquashEvents.InvalidServe());
            }   
        }

        private void onBallHitLeftBox(SquashEvents.BallHitLeftBox evt)
        {
            // A server in the right service box must land the ball in the left box; from the left
            // service box, a left-box landing is invalid.
            if(!playerController.bStandingInRightServiceBox)
            {
                EventRouter.Instance.Raise(new SquashEvents.InvalidServe());
            }
            else
            {
                SquashMatchParams.Instance.setHumanServeStatus(true);
            }
        }

        private void onBallHitRightBox(SquashEvents.BallHitRightBox evt)
        {
            if(playerController.bStandingInRightServiceBox)
            {
                EventRouter.Instance.Raise(new SquashEvents.InvalidServe());
            }
            else
            {
                SquashMatchParams.Instance.setHumanServeStatus(true);
            }
        }

        /// <summary>
        /// Each exit names the after-serve counterpart of the base class's state.
        /// </summary>
        public override Enum ExitToDefend()
        {
            return HumanActions.DEFEND_AFTER_SERVE;
        }
        public override Enum ExitToRun()
        {
            return HumanActions.RUN_AFTER_SERVE;
        }
        public override Enum ExitToRunToPoint()
        {
            return HumanActions.RUN_TO_POINT_AFTER_SERVE;
        }

        public override Enum ExitToReadyIdle()
        {
            return HumanActions.READYIDLE_AFTER_SERVE;
        }

        public override void reset()
        {
             EventRouter.Instance.RemoveListener<SquashEvents.BallHitFoulRegion>(onBallHitFoulRegion);
             EventRouter.Instance.RemoveListener<SquashEvents.BallHitLeftBox>(onBallHitLeftBox);
             EventRouter.Instance.RemoveListener<SquashEvents.BallHitRightBox>(onBallHitRightBox);
        }
    }
}
