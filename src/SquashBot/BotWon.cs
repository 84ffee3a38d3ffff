/*
 * Bot state used after winning a rally. On enter it subscribes to the next-serve event, passes 100
 * to setEnergy and turns on root motion. It then plays one of three randomly chosen win
 * animations. The state stays active until the event arrives, then moves to IDLE_BEFORE_SERVE. On
 * exit it removes the listener and turns root motion off.
 */
using UnityEngine;
using SquashGenerics;

namespace SquashBot
{
    public class BotWon : BotAction
    {
        /// <summary>
        /// This flag is set only by the next-serve event handler and is read by checkTransitions.
        /// It is cleared in enter so that a re-entered state waits for a new event.
        /// </summary>
        public bool bReset;
        private enum WinAnimation
        {
            Win01,
            Win02,
            Win03
        }
        /// <summary>
        /// Remembers which win animation was picked, so that resetAnimationParams clears the same
        /// animator bool that was set.
        /// </summary>
        private WinAnimation winAnimation;

        public BotWon(PlayerController playerController) 
            : base(playerController) 
        {
            ID = BotActions.WON;
        }

        public override void enter()
        {
            base.enter();

            bReset = false;
            // Subscribing here pairs with the RemoveListener call in exit, so the handler is
            // active only while this state is current.
            EventRouter.Instance.AddListener<SquashEvents.Bot_To_Serve_Next>(onBotToServeNext);

            playerController.setEnergy(playerController.OverallEnergy, 100f);
			playerController.AnimatorComponent.applyRootMotion = true;
        }

        public override System.Enum checkTransitions()
        {
            return bReset ? BotActions.IDLE_BEFORE_SERVE : ID;
        }

        public override void Update(){}

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0, 1 or 2.
            // Each value maps to one of the three enum members.
            winAnimation = (WinAnimation)Random.Range(0, 3);

            switch(winAnimation)
            {
                case WinAnimation.Win01:
                    AnimatorComponent.SetBool("Won1", true);
                    break;
                case WinAnimation.Win02:
                    AnimatorComponent.SetBool("Won2", true);
                    break;
                case WinAnimation.Win03:
                    AnimatorComponent.SetBool("Won3", true);
                    break;
            }
        }
        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            switch (winAnimation)
            {
                case WinAnimation.Win01:
                    AnimatorComponent.SetBool("Won1", false);
                    break;
                case WinAnimation.Win02:
                    AnimatorComponent.SetBool("Won2", false);
                    break;
                case WinAnimation.Win03:
                    AnimatorComponent.SetBool("Won3", false);
                    break;
            }
        }

        private void onBotToServeNext(SquashEvents.Bot_To_Serve_Next evt)
        {
            // The service box has to be stored before bReset is set, because checkTransitions will
            // move to the pre-serve idle state next.
            playerController.bStandingInRightServiceBox = evt.bServeFromTheRighServiceBox;
            bReset = true;
        }

        public override void exit()
        {
            base.exit();

            EventRouter.Instance.RemoveListener<SquashEvents.Bot_To_Serve_Next>(onBotToServeNext);
			playerController.AnimatorComponent.applyRootMotion = false;
        }
    }
}
