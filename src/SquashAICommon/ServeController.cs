/*
 * Runs a player's serve. init attaches the ball to the player's body, starts the ball's own
 * animation, turns on root motion and listens for the release event. setAnimationParams picks the
 * serve animation from the service box and serve style, and plays the matching ball clip. When the
 * release event arrives, the ball returns to its former parent, its animation stops and the player
 * controller serves it, which sets BallServed. reset turns root motion off and drops the listener,
 * so each init needs a matching reset.
 */
using AssemblyCSharp;
using SquashGenerics;
using UnityEngine;

namespace SquashAICommon
{
    public class ServeController
    {
        private PlayerController playerController;

        private bool bBallServed;
        /// <summary>
        /// Becomes true only in the release handler and is cleared by init.
        /// </summary>
        public bool BallServed
        {
            get { return bBallServed; }
        }

        /// <summary>
        /// The parent the ball had before init, restored at release.
        /// </summary>
        private Transform origParent;
        private Animation ballAnimation;
        /// <summary>
        /// Body position recorded in init; Adjust measures the animated ball offset from this
        /// point.
        /// </summary>
        private Vector3 parentStartPos = Vector3.zero;

        public ServeController(PlayerController playerController)
        {
            this.playerController = playerController;
        }

        public void init()
        {
            bBallServed = false;
            EventRouter.Instance.AddListener<SquashEvents.Time_To_Release_The_Ball>(OnTimeToRelease);
            origParent = playerController.Ball.transform.parent;
            // While parented with a zero local position, the ball's animation moves it relative to
            // the player's body.
            playerController.Ball.transform.SetParent(playerController.KinematicRigidBody.transform);
            playerController.Ball.transform.localPosition = Vector3.zero;
            parentStartPos = playerController.KinematicRigidBody.position;
            ballAnimation = playerController.Ball.GetComponent<Animation>();
            ballAnimation.enabled = true;
            playerController.AnimatorComponent.applyRootMotion = true;
        }

        public void Adjust()
        {
            // Places the ball's rigidbody at its animated local offset plus the start position, so
            // any body movement from root motion since init does not shift it.
            playerController.Ball.GetComponent<Rigidbody>().position = playerController.Ball.transform.localPosition + parentStartPos;
        }

        public void setAnimationParams(Animator AnimatorComponent)
        {
            // From the right service box, MiddleLeft uses a forehand serve; from the left box it
            // uses a backhand. MiddleRight uses Serve02 from either box. Any other serve style
            // sets no flag and plays no clip.
            if (playerController.bStandingInRightServiceBox)
            {
                switch(PlayersParams.Instance.ServeStyle)
                {
                   case (int)PlayersParams.ServeStyles.MiddleLeft:
                        AnimatorComponent.SetBool("ForehandServe01", true);

                        ballAnimation.GetComponent<Animation>()
                        .Play("Ball_Animation_ForehandServe01");

                        break;
                   
                   case (int)PlayersParams.ServeStyles.MiddleRight:
                        AnimatorComponent.SetBool("Serve02", true);
                        ballAnimation.GetComponent<Animation>()
                        .Play("Ball_Animation_Serve02");
                        break;
                }
                
            }
            else
            {
                switch(PlayersParams.Instance.ServeStyle)
                {
                    case (int)PlayersParams.ServeStyles.MiddleLeft:
                        AnimatorComponent.SetBool("BackhandServe01", true);
                        ballAnimation.GetComponent<Animation>()
                        .Play("Ball_Animation_BackhandServe01");
                        break;

                    case (int)PlayersParams.ServeStyles.MiddleRight:
                        AnimatorComponent.SetBool("Serve02", true);
                        ballAnimation.GetComponent<Animation>()
                        .Play("Ball_Animation_Serve02");
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the same flag setAnimationParams set, so the service box and serve style must not
        /// change between the two calls.
        /// </summary>
        public void resetAnimationParams(Animator AnimatorComponent)
        {
           if (playerController.bStandingInRightServiceBox)
            {
                switch(PlayersParams.Instance.ServeStyle)
                {
                   case (int)PlayersParams.ServeStyles.MiddleLeft:
                        AnimatorComponent.SetBool("ForehandServe01", false);
                        break;
                   
                   case (int)PlayersParams.ServeStyles.MiddleRight:
                        AnimatorComponent.SetBool("Serve02", false);
                        break;
                }
                
            }
            else
            {
                switch(PlayersParams.Instance.ServeStyle)
                {
                    case (int)PlayersParams.ServeStyles.MiddleLeft:
                        AnimatorComponent.SetBool("BackhandServe01", false);
                        break;

                    case (int)PlayersParams.ServeStyles.MiddleRight:
                        AnimatorComponent.SetBool("Serve02", false);
                        break;
                }
            }

        }

        private void OnTimeToRelease(SquashEvents.Time_To_Release_The_Ball evt)
        {
            // Returns the ball to its former parent so it stops following the body, and halts its
            // animation before the player controller serves it.
            playerController.Ball.transform.SetParent(origParent);
            ballAnimation.Stop();
            ballAnimation.enabled = false;
            playerController.serveTheBall();
            bBallServed = true;
        }

        public void reset()
        {
            playerController.AnimatorComponent.applyRootMotion = false;
            EventRouter.Instance.RemoveListener<SquashEvents.Time_To_Release_The_Ball>(OnTimeToRelease);
        }
    }
}
