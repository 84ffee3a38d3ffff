/*
 * Runs the bot toward the ball's current position until the ball has left the wall that the chase
 * strategy waits for, then hands over to a direct or indirect chase. On enter it listens either
 * for front-wall hits or for every wall hit, according to BallChaseStrategy, and the handlers only
 * set a flag that checkTransitions reads. A win or loss reported by RallyStatusIndicatorForBot is
 * checked before the chase.
 */
using System;
using SquashGenerics;
using UnityEngine;
using SquashEvents;
using SquashAICommon;
using SquashUtils;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotFollowTheBall : BotAction
    {
        private Vector3 movement = Vector3.zero;
        private bool bChaseAfterFrontWallLeave;
        /// <summary>
        /// Counts wall hits since enter; it is compared with anticipatedWallHits in the
        /// AFTER_LASTWALL_LEAVE mode.
        /// </summary>
        private int wallHitCount = 0;
        private bool bBallHasLeftTheLastWall = false;
        private float MaxPlayerRunSpeed;
        private RallyStatusIndicatorForBot rallyStatusIndicator;

        public BotFollowTheBall(PlayerController playerController)
            : base(playerController)
        {
            ID = BotActions.FOLLOW_THE_BALL;
        }

        public override void init()
        {
            // The indicator is created here, and enter and exit only init and reset it, so init
            // must run before the first enter.
            rallyStatusIndicator = new RallyStatusIndicatorForBot(ID, null, null);
        }

        public override void enter()
        {
            base.enter();

            // The count and flag are reset on every entry so hits from an earlier rally don't cut
            // this chase short.
            wallHitCount = 0;
            bBallHasLeftTheLastWall = false;

            switch (playerController.CurrentPlayer_BallChaseStrategy)
            {
                case PlayerController.BallChaseStrategy.AFTER_FRONTWALL_LEAVE:
                    bChaseAfterFrontWallLeave = true;
                    EventRouter.Instance.AddListener<Ball_Hit_FrontWall>(onBallHitFrontWall);
                    break;
                case PlayerController.BallChaseStrategy.AFTER_LASTWALL_LEAVE:
                    bChaseAfterFrontWallLeave = false;
                    EventRouter.Instance.AddListener<Ball_Hit_Wall>(onBallHitWall);
                    break;
                default:
                    break;
            }

            MaxPlayerRunSpeed = playerController.adjustEnergyAsPerLimitingPercentage();

            rallyStatusIndicator.init();
            playerController.PlayerisRunning();
        }

        public override Enum checkTransitions()
        {
            //check whether bot wins or loses
            Enum enumeration = rallyStatusIndicator.checkTransitions();
            if (!enumeration.Equals(ID))
            {
                return enumeration;
            }

            if (bBallHasLeftTheLastWall)
            {
                // The y of Pb_at_tIntercept holds the court z of the interception. A point further
                // along z than the bot picks the direct chase; otherwise the bot takes the
                // indirect one.
                if (playerController.chaseInitializer.Pb_at_tIntercept.y > playerController.KinematicRigidBody.position.z)
                {
                    return BotActions.CHASE_THE_BALL_DIRECT;
                }
                else
                {
                    return BotActions.CHASE_THE_BALL_INDIRECT;
                }
            }
            return ID;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Each step the bot heads straight for where the ball is now, flattened to the floor,
            // at MaxPlayerRunSpeed. For example, a ball 3 units away along x and 4 along z gives
            // the direction (0.6, 0, 0.8), scaled by that speed.
            movement = playerController.Ball.gameObject.GetComponent<Rigidbody>().position - playerController.KinematicRigidBody.position;
            movement.y = 0;
            movement = MaxPlayerRunSpeed * movement.normalized;

            Quaternion newRotation = Quaternion.LookRotation(movement.normalized, Vector3.up);
            Quaternion actualRotation = Quaternion.Lerp(playerController.KinematicRigidBody.rotation, newRotation, GameConstants.TurnSmoothing * Time.deltaTime);
            playerController.KinematicRigidBody.rotation = actualRotation;

            playerController.KinematicRigidBody.position += movement * Time.deltaTime;
            playerController.expendEnergy(movement.magnitude);
        }

        public override void Update()
        {
        }

        void onBallHitFrontWall(Ball_Hit_FrontWall returnEvent)
        {
            bBallHasLeftTheLastWall = true;
        }

        void onBallHitWall(Ball_Hit_Wall returnEvent)
        {
            wallHitCount++;
            // Only exact equality sets the flag, so later hits change nothing.
            if (wallHitCount == playerController.anticipatedWallHits)
                bBallHasLeftTheLastWall = true;
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("ChaseTheBallDirect", true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            AnimatorComponent.SetBool("ChaseTheBallDirect", false);
        }

        public override void exit()
        {
            base.exit();

            if (bChaseAfterFrontWallLeave)
            {
                EventRouter.Instance.RemoveListener<Ball_Hit_FrontWall>(onBallHitFrontWall);
            }
            else
            {
                EventRouter.Instance.RemoveListener<Ball_Hit_Wall>(onBallHitWall);
            }

            rallyStatusIndicator.reset();
        }
    }
}
