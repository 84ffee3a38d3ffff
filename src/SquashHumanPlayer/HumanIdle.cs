/*
 * Keeps the human player idle until the opponent bot starts its serve, then asks for the
 * ready-idle state. A Bot_Started_Serve listener is added on enter and removed on exit, so the
 * flag it sets can only change while this state is active. Any transition chosen by the base class
 * wins over the serve check.
 */
using UnityEngine;

namespace SquashHumanPlayer
{
    public class HumanIdle: HumanReady
    {
        private bool bBotStartedServe = false;
        
        public HumanIdle(PlayerController playerController):
        this(playerController, new DefaultBallHitResponseController(playerController))
        {

        }

         public HumanIdle(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
         base(playerController, ballHitResponseController)
         {
            this.ID = HumanActions.IDLE;
         }

        public override void enter()
        {
            base.enter();
            // Cleared on every enter so that a serve seen during an earlier visit cannot cause an
            // immediate switch.
            bBotStartedServe = false;
            SquashGenerics.EventRouter.Instance.AddListener<SquashEvents.Bot_Started_Serve>(onOpponentStartedServe);
        }

        public override System.Enum checkTransitions()
        {
            System.Enum nextState = base.checkTransitions();
            if(!nextState.Equals(this.ID))
            {
                return nextState;
            }
            if(bBotStartedServe)
            {
                return HumanActions.READYIDLE;
            }
            return this.ID;
        }

        /// <summary>
        /// The empty body replaces the base Update, so no per-frame work runs here.
        /// </summary>
        public override void Update()
        {
        }
        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("TurnIdle", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("TurnIdle", false);    
        }

        void onOpponentStartedServe(SquashEvents.Bot_Started_Serve returnEvent)
        {
            bBotStartedServe = true;
        }

        public override void exit()
        {
            base.exit();
            SquashGenerics.EventRouter.Instance.RemoveListener<SquashEvents.Bot_Started_Serve>(onOpponentStartedServe);
        }
    }
}
