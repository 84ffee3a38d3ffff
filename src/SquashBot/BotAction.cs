/*
 * Base for the bot's FSMState classes. It owns an AnimationParamController built from the two
 * animation hooks below. It inits the controller on enter, updates it every FixedUpdate and resets
 * it on exit, so subclasses that override these must call base.
 */
using System;
using SquashGenerics;
using UnityEngine;
using SquashAICommon;

namespace SquashBot
{
    public abstract class BotAction : FSMState <BotActions>
    {
        protected PlayerController playerController;
        protected AnimationParamController animParamController;

        public BotAction(PlayerController playerController)
        {
            this.playerController = playerController;
            // The hooks are virtual, so the delegates bind to the subclass overrides. The default
            // bodies set nothing.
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
