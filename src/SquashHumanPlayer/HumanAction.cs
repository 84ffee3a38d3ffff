/*
 * Base finite-state-machine state for human player actions. It builds an AnimationParamController
 * from the player's animator and its two virtual hooks. It then drives that controller from the
 * state lifecycle: init on enter, Update on each FixedUpdate and Reset on exit. Subclasses set ID
 * and override the hooks to raise and clear their animator flags.
 */
using System;
using UnityEngine;
using SquashAICommon;
using SquashGenerics;
using AssemblyCSharp;


namespace SquashHumanPlayer
{
    public abstract class HumanAction : FSMState<HumanActions>
    {
        protected PlayerController playerController;
        protected AnimationParamController animParamController;

        public HumanAction(PlayerController playerController)
        {
            this.playerController = playerController;
            animParamController = new AnimationParamController(playerController.AnimatorComponent, setAnimationParams, resetAnimationParams);
        }

        public override void enter()
        {
            animParamController.init();
        }

        public override Enum getID()
        {
            return ID;
        }

        public override void FixedUpdate()
        {
            animParamController.Update();
        }

        protected virtual void setAnimationParams(Animator AnimatorComponent) { }
        protected virtual void resetAnimationParams(Animator AnimatorComponent) { }

        public override void exit()
        {
            animParamController.Reset();
        }
    }
}
