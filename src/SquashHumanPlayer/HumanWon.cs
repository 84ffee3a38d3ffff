/*
 * Mirrors the losing state for a won rally. On entry it refills energy, turns root motion on,
 * resets hit power and plays one of three random win animations. It then waits for
 * Human_To_Serve_Next, which records which service box to serve from and makes checkTransitions
 * move to IDLE_BEFORE_SERVE. exit unsubscribes and turns root motion off again.
 */
using UnityEngine;
using SquashEvents;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Player's action if the AI lost the game
    /// </summary>
    public class HumanWon : HumanAction
    {
        /// <param name="bReset">Triggers the Transition to PlayerActions.IDLE_BEFORE_SERVE</param>
        public bool bReset;

        private enum WinAnimation
        {
            Win01, Win02, Win03
        }

        private WinAnimation winAnimation;  

        public HumanWon(PlayerController playerController) : base(playerController)
        {
            ID = HumanActions.WON;
        }

        public override void enter()
        {
            base.enter();
            // bReset is cleared before subscribing, so only this visit's event counts.
            bReset = false;

            //Register for the events
            EventRouter.Instance.AddListener<Human_To_Serve_Next>(onHumanToServeNext);

            //Refresh the player's energy for the next point
            playerController.setEnergy(playerController.OverallEnergy, 100);
            // Root motion is on only between enter and exit of this state.
            playerController.AnimatorComponent.applyRootMotion = true;
            HumanPlayerController humanPlayerController = playerController as HumanPlayerController;
            //Reset the PowerButton's Power Progress properties
            humanPlayerController.resetHitPower();
        }

        public override System.Enum checkTransitions()
        {
            //Wait for the bot to serve and then go to idle state
            if (bReset)
            {
                return HumanActions.IDLE_BEFORE_SERVE;
            }
            return ID;
        }

        public override void Update() { }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            //Play one random winning animation
            winAnimation = (WinAnimation)Random.Range(0, 3);
            switch (winAnimation)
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

                default:
                    break;
            }
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            // Clears the flag of the animation stored in winAnimation by setAnimationParams.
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

                default:
                    break;
            }
        }

        private void onHumanToServeNext(Human_To_Serve_Next evt)
        {
            // The service box side is stored on playerController before bReset is set, so it is
            // already in place when IDLE_BEFORE_SERVE is entered.
            playerController.bStandingInRightServiceBox = evt.bServeFromTheRighServiceBox;
            bReset = true;
        }

        public override void exit()
        {
            base.exit();
            //Unregister from the events
            EventRouter.Instance.RemoveListener<Human_To_Serve_Next>(onHumanToServeNext);
            playerController.AnimatorComponent.applyRootMotion = false;
        }
    }
}
