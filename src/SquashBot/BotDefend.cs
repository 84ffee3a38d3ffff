/*
 * Drives the bot while it defends. BotDefenseStrategy moves it every physics step and supplies its
 * animator flags, while the IK callback turns its head toward the human player. The state leaves
 * for whatever other state BotReady's checks return, or for READYIDLE once the strategy reports
 * the ready point reached. The strategy is initialised on enter after the base starts animation,
 * and is reset on exit.
 */
using System;
using SquashGenerics;
using UnityEngine;
using SquashAICommon;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotDefend : BotReady
    {
        private IPlayerDefenseStrategy defenseStrategy;

        public BotDefend(PlayerController playerController)
            : base(playerController)
        {
            ID = BotActions.DEFEND;
            defenseStrategy = new BotDefenseStrategy(playerController,animParamController);
        }

        public override void enter()
        {
            base.enter();
            defenseStrategy.init();
        }

        public override Enum checkTransitions()
        {
            Enum enumeration = base.checkTransitions();
            if (!enumeration.Equals(ID))
            {
                // Leaving drops the look weight to zero so the next state starts with the head
                // straight; OnAnimatorIKCallback eases it back up only while defending.
                playerController.LookWeight = 0.0f;
                return enumeration;
            }

            if(defenseStrategy.hasPlayerReachedReadyPoint())
            {
                return BotActions.READYIDLE;
            }
            return ID;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            defenseStrategy.Execute();
        }

        protected override void setAnimationParams(Animator AnimatorComponent) {
            defenseStrategy.setAnimationParams(AnimatorComponent);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent) {
            defenseStrategy.resetAnimationParams(AnimatorComponent);
        }

        public override void OnAnimatorIKCallback(int layerIndex)
        {
            Vector3 position = PlayersParams.Instance.HumanKinematicRigidBody.transform.position;
            // The bot looks at a fixed height of 1 rather than at the height of the human's body
            // root.
            position.y = 1;
            playerController.AnimatorComponent.SetLookAtPosition(position);

            playerController.LookWeight = Mathf.Lerp(playerController.LookWeight, 1.0f, Time.deltaTime * GameConstants.LookAtSmooth);
            playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
        }

        public override void exit()
        {
            base.exit();
            defenseStrategy.reset();
        }
    }
}
