/*
 * After the bot loses a rally, plays one of three lose animations chosen at random, resets the
 * bot's energy, and returns to IDLE once the Human_To_Serve_Next event arrives. Root motion is on
 * for the animator while in this state and off again on exit.
 */
using System;
using SquashGenerics;
using SquashEvents;

namespace SquashBot
{
    public class BotLost : BotAction
    {
        public bool bReset;
        enum LoseAnimation
        {
            Lose01 = 0,
            Lose02,
            Lose03
        }
        LoseAnimation loseAnimation;

        public BotLost(PlayerController playerController): base(playerController)
        {
            ID = BotActions.LOST;
        }

        public override void enter()
        {
            base.enter();
            // Cleared on each entry so an earlier serve event can't end this state at once.
            bReset = false;
            EventRouter.Instance.AddListener<Human_To_Serve_Next>(onHumanToServeNext);

            playerController.setEnergy(playerController.OverallEnergy, 100);
            playerController.AnimatorComponent.applyRootMotion = true;
        }

        public override Enum checkTransitions()
        {
            if (bReset)
            {
                return BotActions.IDLE;
            }

            return ID;
        }

        public override void Update()
        {
        }

        protected override void setAnimationParams(UnityEngine.Animator AnimatorComponent)
        {
            // Integer Random.Range excludes 3, so 0, 1 and 2 each map to one of the three enum
            // values.
            loseAnimation = (LoseAnimation)UnityEngine.Random.Range(0, 3);

            switch (loseAnimation)
            {
                case LoseAnimation.Lose01:
                    AnimatorComponent.SetBool("Lost1", true);
                    break;
                case LoseAnimation.Lose02:
                    AnimatorComponent.SetBool("Lost2", true);
                    break;
                case LoseAnimation.Lose03:
                    AnimatorComponent.SetBool("Lost3", true);
                    break;
            }
        }

        protected override void resetAnimationParams(UnityEngine.Animator AnimatorComponent)
        {
            // Uses the choice stored by setAnimationParams, so the flag that was set for that
            // choice is the one cleared.
            switch (loseAnimation)
            {
                case LoseAnimation.Lose01:
                    AnimatorComponent.SetBool("Lost1", false);
                    break;
                case LoseAnimation.Lose02:
                    AnimatorComponent.SetBool("Lost2", false);
                    break;
                case LoseAnimation.Lose03:
                    AnimatorComponent.SetBool("Lost3", false);
                    break;
            }
        }

        void onHumanToServeNext(Human_To_Serve_Next evt)
        {
            bReset = true;
        }

        public override void exit()
        {
            base.exit();
            EventRouter.Instance.RemoveListener<Human_To_Serve_Next>(onHumanToServeNext);
            playerController.AnimatorComponent.applyRootMotion = false;
        }
    }
}
