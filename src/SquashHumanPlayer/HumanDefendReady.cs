using System;
using System.Collections;
using UnityEngine;
using AssemblyCSharp;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Short get-ready pose held for about 0.6 seconds after a hit before defending; a tap or the
    /// joystick takes over at any time.
    /// </summary>
    public class HumanDefendReady : HumanReady
    {
        private bool exitToDefend;
        private Coroutine countdown;

        public HumanDefendReady(PlayerController playerController):
        this(playerController, new DefaultBallHitResponseController(playerController))
        {

        }

        public HumanDefendReady(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
        base(playerController, ballHitResponseController)
        {
            this.ID = HumanActions.DEFEND_READY;
        }

        public override void enter()
        {
            base.enter();
            exitToDefend = false;
            // The coroutine runs on the player controller, so exit stops it; each entry starts a
            // fresh countdown.
            countdown = playerController.StartCoroutine(Countdown());
        }

        public override Enum checkTransitions()
        {
            Enum nextState = base.checkTransitions();
            if(!nextState.Equals(this.ID))
            {
                return nextState;
            }
            if(exitToDefend)
            {
                return ballHitResponseController.ExitToDefend();
            }
            return ID;
        }

        public override void exit()
        {
            base.exit();
            playerController.StopCoroutine(countdown);
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("GetReady", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("GetReady", false);
        }

        IEnumerator Countdown()
        {
            float timer = GameConstants.TimeToHop;
            while(timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }
            exitToDefend = true;
        }
    }
}
