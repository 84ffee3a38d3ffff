/*
 * Holds the human player in a ready stance facing the opponent bot and steps aside when told to
 * avoid a collision. A Do_Avoidance event, heard only between enter and exit, sets a flag.
 * checkTransitions then asks AIUtils.IsAvoidanceRequired for a target point, stores it in
 * playerController.runToPoint and takes the run-to-point exit. The IK callback eases the look
 * weight toward full, and exit drops it back to zero.
 */
using UnityEngine;

namespace SquashHumanPlayer
{
    public class HumanReadyIdle: HumanReady
    {
        private bool exitToAvoidCollisionWithOpponent = false;

        public HumanReadyIdle(PlayerController playerController): 
        this(playerController, new DefaultBallHitResponseController(playerController))
        {
            
        }

        public HumanReadyIdle(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
        base(playerController, ballHitResponseController)
        {
            this.ID = HumanActions.READYIDLE;
        }

        public override void enter()
        {
            base.enter();
            // Cleared on every enter so that a request from an earlier visit is not acted on.
            exitToAvoidCollisionWithOpponent = false;
            SquashGenerics.EventRouter.Instance.AddListener<SquashEvents.Do_Avoidance>(onDoAvoidance);
        }

        public override System.Enum checkTransitions()
        {
            System.Enum nextState = base.checkTransitions();
            if(!nextState.Equals(this.ID))
            {
                return nextState;
            }
            // While the flag is set, the check repeats on every call. It is cleared only when
            // IsAvoidanceRequired reports that no avoidance is needed.
            if(exitToAvoidCollisionWithOpponent)
            {
                Vector2 targetPoint = Vector2.zero;
                if(SquashUtils.AIUtils.IsAvoidanceRequired(playerController, ref targetPoint))
                {
                    // The target is passed through the shared player controller, where
                    // HumanRunToPoint reads it on enter.
                    playerController.runToPoint = targetPoint;
                    return ballHitResponseController.ExitToRunToPoint();
                }
                else
                {
                    exitToAvoidCollisionWithOpponent = false;
                }
            }
            return ID;
        }

        void onDoAvoidance(SquashEvents.Do_Avoidance evt)
        {
            exitToAvoidCollisionWithOpponent = true;
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("GetReady", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("GetReady", false);
        }

        //Override function
        public override void OnAnimatorIKCallback(int layerIndex)
        {
            Vector3 lookTargetPosition = AssemblyCSharp.PlayersParams.Instance.BotKinematicRigidBody.transform.position;
            // The look target keeps the bot's horizontal position but a fixed height of 1.
            lookTargetPosition.y = 1f;
            playerController.AnimatorComponent.SetLookAtPosition(lookTargetPosition);
            // Each call moves LookWeight the fraction Time.deltaTime * LookAtSmooth of the way to
            // 1, with Lerp clamping that fraction to at most 1. For example, with a fraction of
            // 0.1, the weight goes from 0 to 0.1, then 0.19, nearing 1 without passing it.
            playerController.LookWeight = Mathf.Lerp(playerController.LookWeight, 1.0f, Time.deltaTime * AssemblyCSharp.GameConstants.LookAtSmooth);
            playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
        }

        public override void exit()
        {
            base.exit();
            SquashGenerics.EventRouter.Instance.RemoveListener<SquashEvents.Do_Avoidance>(onDoAvoidance);
            // Zeroing the weight makes the next entry start the look fade from nothing.
            playerController.LookWeight = 0.0f;
        }
    }
}
