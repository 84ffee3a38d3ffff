/*
 * Defends after a return: HumanReady still handles taps and the joystick, while a
 * DefaultPlayerDefenseStrategy runs the body each physics step and sets the animator parameters,
 * and IK turns the head towards the bot. The strategy is initialised on enter and reset on exit,
 * so each entry starts fresh. Leaving for ready idle is checked only after the inherited checks
 * have chosen to stay, so player input always wins over reaching the ready point.
 */
using System;
using UnityEngine;
using SquashAICommon;
using AssemblyCSharp;

namespace SquashHumanPlayer
{
    /// <summary>
    /// After a return the human runs back to a ready point by itself, getting out of the bot's way,
    /// then settles in ready idle; a tap or the joystick takes over at any time.
    /// </summary>
    public class HumanDefend : HumanReady
    {
        private IPlayerDefenseStrategy defenseStrategy;

        public HumanDefend(PlayerController playerController):
        this(playerController, new DefaultBallHitResponseController(playerController))
        {

        }

        public HumanDefend(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
        base(playerController, ballHitResponseController)
        {
            this.ID = HumanActions.DEFEND;
            // The strategy gets this state's animParamController, so both drive the same
            // parameters.
            defenseStrategy = new DefaultPlayerDefenseStrategy(playerController, animParamController);
        }

        public override void enter()
        {
            base.enter();
            defenseStrategy.init();
        }

        public override Enum checkTransitions()
        {
            Enum nextState = base.checkTransitions();
            if(!nextState.Equals(this.ID))
            {
                // Leaving through input drops the look weight that OnAnimatorIKCallback eased up.
                playerController.LookWeight = 0.0f;
                return nextState;
            }
            if(defenseStrategy.hasPlayerReachedReadyPoint())
            {
                return ballHitResponseController.ExitToReadyIdle();
            }
            return ID;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            defenseStrategy.Execute();
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            // Base is not called: the strategy alone sets the defence animation.
            defenseStrategy.setAnimationParams(AnimatorComponent);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            defenseStrategy.resetAnimationParams(AnimatorComponent);
        }

        public override void OnAnimatorIKCallback(int layerIndex)
        {
            Vector3 lookTargetPosition = PlayersParams.Instance.BotKinematicRigidBody.transform.position;
            // The look target is held at a fixed height of 1 instead of the bot body's own height.
            lookTargetPosition.y = 1f;
            playerController.AnimatorComponent.SetLookAtPosition(lookTargetPosition);
            // The weight moves a fraction deltaTime*LookAtSmooth of the way to 1 each frame; with
            // a fraction of 0.1 it goes 0, 0.1, 0.19, 0.271.
            playerController.LookWeight = Mathf.Lerp(playerController.LookWeight, 1.0f, Time.deltaTime * GameConstants.LookAtSmooth);
            playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
        }

        public override void exit()
        {
            base.exit();
            defenseStrategy.reset();
        }
    }
}
