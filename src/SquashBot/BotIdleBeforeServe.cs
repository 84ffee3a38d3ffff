/*
 * Waits before the bot's serve with the ball hidden, gathering energy every physics step. A left
 * mouse click raises Bot_Started_Serve and moves the state to SERVE at the next transition check.
 */
using System;
using SquashGenerics;
using SquashEvents;
using UnityEngine;

namespace SquashBot
{
    public class BotIdleBeforeServe : BotAction
    {
        bool bStartServe;
        public BotIdleBeforeServe(PlayerController playerController)
            : base(playerController)
        {
            ID = BotActions.IDLE_BEFORE_SERVE;
        }

        public override void enter()
        {
            base.enter();

            // Hiding the ball happens on entry; nothing in this state shows it again.
            playerController.Ball.gameObject.SetActive(false);

            bStartServe = false;
        }

        public override Enum checkTransitions()
        {
            // There is no base check here, so only the serve flag leaves this state.
            if (bStartServe)
            {
                return BotActions.SERVE;
            }
            return ID;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            playerController.gatherEnergy();
        }

        public override void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                bStartServe = true;
                OnStartServe();
            }
        }

        void OnStartServe()
        {
            EventRouter.Instance.Raise<Bot_Started_Serve>(new Bot_Started_Serve());
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
             AnimatorComponent.SetBool("TurnIdle", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("TurnIdle", false);
        }
    }
}
