/*
 * Keeps the bot in a turned idle pose until the human starts serving, then moves it to READYIDLE.
 * BotReady's checks come first and win if they pick another state. The serve event is heard only
 * between enter and exit.
 */
using System;
using SquashGenerics;
using SquashEvents;
using UnityEngine;

namespace SquashBot
{
    public class BotIdle : BotReady
    {
        bool bHumanPlayerStartedServe;
        public BotIdle(PlayerController playerController)
            : base(playerController)
        {
            ID = BotActions.IDLE;
        }

        public override void enter()
        {
            base.enter();

            // Cleared on each entry so a serve seen in an earlier visit doesn't move the bot on at
            // once.
            bHumanPlayerStartedServe = false;

            EventRouter.Instance.AddListener<Human_Started_Serve>(onOpponentStartedServe);
        }

        public override Enum checkTransitions()
        {
            Enum enumeration = base.checkTransitions();
            if (!enumeration.Equals(ID))
            {
                return enumeration;
            }

            if (bHumanPlayerStartedServe)
            {
               return BotActions.READYIDLE;
            }
            return ID;
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("TurnIdle", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("TurnIdle", false);
        }

        void onOpponentStartedServe(Human_Started_Serve returnEvent)
        {
            bHumanPlayerStartedServe = true;
        }

        public override void exit()
        {
            base.exit();

            EventRouter.Instance.RemoveListener<Human_Started_Serve>(onOpponentStartedServe);
        }
    }
}
