/*
 * Holds the human player in a losing pose after a lost rally until Bot_To_Serve_Next arrives;
 * checkTransitions then moves to IDLE. enter subscribes to that event, refills energy, switches
 * root motion on and resets the hit power. exit unsubscribes and turns root motion off again. One
 * of three lose animations is chosen at random and remembered so that its flag can be cleared.
 */
using UnityEngine;
using SquashEvents;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Player's action if the player lost the game
    /// </summary>
    public class HumanLost : HumanAction
    {
        /// <param name="bReset">Triggers the Transition to HumanActions.IDLE</param>
        public bool bReset;

        private enum LoseAnimation
        {
            Lose01, Lose02, Lose03
        }

        private LoseAnimation loseAnimation;

        public HumanLost(PlayerController playerController) : base(playerController)
        {
            ID = HumanActions.LOST;
        }

        public override void enter()
        {
            base.enter();
            // bReset is cleared before the listener is added, so only an event received during
            // this visit triggers the transition.
            bReset = false;
            //Register for the events
            EventRouter.Instance.AddListener<Bot_To_Serve_Next>(onBotToServeNext);
            //Refresh the player's energy for the next point
            playerController.setEnergy(playerController.OverallEnergy, 100);
            // Root motion lets the lose animation move the character, and exit switches it off
            // again.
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
                return HumanActions.IDLE;
            }
            return ID;
        }

        public override void Update() { }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            //Play one random losing animation
            loseAnimation = (LoseAnimation)Random.Range(0, 3);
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

                default:
                    break;
            }
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            // Uses the choice stored by setAnimationParams, so the same flag that was set is
            // cleared.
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

                default:
                    break;
            }
        }

        private void onBotToServeNext(Bot_To_Serve_Next evt)
        {
            bReset = true;
        }

        public override void exit()
        {
            base.exit();
            //Unregister from the events
            EventRouter.Instance.RemoveListener<Bot_To_Serve_Next>(onBotToServeNext);
            playerController.AnimatorComponent.applyRootMotion = false;
        }
    }
}
