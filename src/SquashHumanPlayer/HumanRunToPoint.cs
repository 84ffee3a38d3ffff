/*
 * Moves the human player to a court point at PlayerRunToPointSpeed and asks for ready idle on
 * arrival, unless the base picks another state first. The target is read from
 * playerController.runToPoint on enter, and a tap on the court during the run replaces it.
 * RunToPointController does the stepping in FixedUpdate, decides arrival and supplies the
 * animation parameters. It is reset on exit.
 */
using UnityEngine;

namespace SquashHumanPlayer
{
    public class HumanRunToPoint : HumanReady
    {
        SquashAICommon.RunToPointController runToPointController;

        public HumanRunToPoint(PlayerController playerController):
        this(playerController, new DefaultBallHitResponseController(playerController))
        {
            
        }

        public HumanRunToPoint(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
        base(playerController, ballHitResponseController)
        {            
            this.ID = HumanActions.RUN_TO_POINT;
            runToPointController = new SquashAICommon.RunToPointController(playerController);
        }

        public override void enter()
        {
            base.enter();
            // The switching state sets this value beforehand, as HumanReadyIdle does in its
            // avoidance check.
            Vector2 runToPoint = playerController.runToPoint;
            runToPointController.setupRun(runToPoint, AssemblyCSharp.GameConstants.PlayerRunToPointSpeed); 
        }

        public override System.Enum checkTransitions()
        {
            System.Enum nextState = base.checkTransitions();
            if(!nextState.Equals(this.ID))
            {
                return nextState;
            }
            // Arrival is decided by the controller set up in enter or by the latest tap.
            if(runToPointController.reachedTargetPoint())
            {
                return ballHitResponseController.ExitToReadyIdle();
            }

            return ID;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            runToPointController.Execute();
        }

        public override void Update()
        {
            // A zero result is treated below as no tap.
            Vector2 req = SquashUtils.InputUtils.GetTapPositionXZ();
            // A zero vector means no tap, so a tap exactly at the court origin is ignored. Taps on
            // the power button are not used as run targets, as in the ready states.
            if(req != Vector2.zero && !humanPlayerController.SwipePadPowerButton.Pressed)
            {
                // Animator speed is set back to 1, and the animation parameters are reset before
                // the new run is set up and reinitialised after it, so the run animation restarts
                // for the new target.
                playerController.AnimatorComponent.speed = 1f;
                animParamController.Reset();
                runToPointController.setupRun(req, AssemblyCSharp.GameConstants.PlayerRunToPointSpeed);
                animParamController.init();   
            }
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            runToPointController.setAnimationParams(AnimatorComponent);
        }
        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            runToPointController.resetAnimationParams(AnimatorComponent);
        }

        public override void exit()
        {
            base.exit();
            // The controller is reused on every visit, so it is reset here and set up again on the
            // next enter.
            runToPointController.reset();
        }
    }
}
