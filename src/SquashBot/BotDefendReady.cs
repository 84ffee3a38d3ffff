/*
 * Holds the bot in a get-ready pose for GameConstants.TimeToHop seconds, then moves it to DEFEND
 * unless BotReady's own checks pick another state first. A coroutine counts the time down and sets
 * a flag that checkTransitions reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SquashGenerics;
using UnityEngine;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotDefendReady : BotReady
    {
        private bool exitToDefend;
        private Coroutine countdown;
        public BotDefendReady(PlayerController playerController)
            : base(playerController)
        {
            ID = BotActions.DEFEND_READY;
        }

        public override void enter()
        {
            base.enter();

            // The flag is cleared on each entry so a value left from an earlier visit can't send
            // the bot straight to DEFEND.
            exitToDefend = false;
            // The coroutine runs on the player controller, so exit stops it; each entry starts a
            // fresh countdown.
            countdown = playerController.StartCoroutine(Countdown());
        }

        public override Enum checkTransitions()
        {
            Enum enumeration = base.checkTransitions();
            if (!enumeration.Equals(ID))
            {
                return enumeration;
            }
            if (exitToDefend)
            {
                return BotActions.DEFEND;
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
            // The >= test means the loop waits at least one frame even when TimeToHop is 0. With
            // 0.5 and 0.2-second frames it yields three times (0.3, 0.1, -0.1) and then sets the
            // flag.
            while (timer >= 0)
            {
                yield return 0;
                timer -= Time.deltaTime;
            }
            exitToDefend = true;
        }
    }
}
