/*
 * Performs the human serve. Input writes humanPlayerController.serveHitDir, and a ServeController
 * carries out the serve after being started in enter and adjusted in LateUpdate. checkTransitions
 * watches serveController.BallServed. Once it is set, the power button hidden by
 * HumanIdleBeforeServe is shown again, the human serve status is cleared and the state moves to
 * DEFEND_READY_AFTER_SERVE. The ball hidden before the serve is activated again in
 * setAnimationParams.
 */
using UnityEngine;
using SquashAICommon;
using SquashUtils;
using AssemblyCSharp;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Human Player's action when he actually serves the ball
    /// </summary>
    public class HumanServe : HumanAction
    {
        //Performs the serve
        private ServeController serveController;
        //Ref to the human player controller
        private HumanPlayerController humanPlayerController;
        //When the user really swipes the end of his finger movement
        private bool swipeStarted;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.zero;
        private Joystick joystick;

        public HumanServe(PlayerController playerController) : base(playerController)
        {
            ID = HumanActions.SERVE;
            serveController = new ServeController(playerController);
            humanPlayerController = playerController as HumanPlayerController;
            joystick = humanPlayerController.joystick;
            //Reset
            humanPlayerController.serveHitDir = Vector3.zero;
        }

        //Human Players can serve directly,they are not even forced to do so,don't need to wait
        public override System.Enum checkTransitions()
        {
            if (serveController.BallServed)
            {
                //Activate the Power Button again and return to the default non-serving state
                switch (ControlSettings.Instance.controlType)
                {
                    case ControlSettings.ControlType.SWIPE:
                        // Each branch shows the power button parent for the current control type;
                        // other control types change nothing.
                        humanPlayerController.SwipePadPowerButton.gameObject.transform.parent.gameObject.SetActive(true);
                        break;

                    case ControlSettings.ControlType.GAMEPAD:
                        humanPlayerController.GamePadPowerButton.gameObject.transform.parent.gameObject.SetActive(true);
                        break;

                    default:
                        break;
                }
                SquashMatchParams.Instance.setHumanServeStatus(false);
                return HumanActions.DEFEND_READY_AFTER_SERVE;
            }
            return ID;
        } 

        public override void enter()
        {
            base.enter();
            serveController.init();
            // Clearing swipeStarted on entry makes each serve begin a new swipe.
            swipeStarted = false;
        }

        public override void Update()
        {
            switch (ControlSettings.Instance.controlType)
            {
                case ControlSettings.ControlType.SWIPE:
                    // The first frame with horizontal movement records startPos, and later frames
                    // update endPos. When movement stops, the direction from start to end is
                    // written to serveHitDir. swipeStarted stays set, so further movement extends
                    // the same swipe from its first start point.
                    if (!swipeStarted && InputUtils.GetHorizontalMouseMovement() != 0)
                    {
                        swipeStarted = true;
                        startPos = Input.mousePosition;
                    }
                    else
                    {
                        if (swipeStarted)
                        {
                            endPos = Input.mousePosition;
                            //The user has stopped the swipe movement,ready?
                            if (InputUtils.GetHorizontalMouseMovement() == 0)
                            {
                                humanPlayerController.serveHitDir = PhysicUtils.Get3DDirection(startPos, endPos);
                            }
                        }
                    }
                    break;
                case ControlSettings.ControlType.GAMEPAD:
                    // The joystick reading replaces serveHitDir on every frame.
                    humanPlayerController.serveHitDir = InputUtils.GetMovementSpeed(joystick);
                    break;
            }
        }

        /// <summary>
        /// Allow later changes to the serve
        /// </summary>
        public override void LateUpdate()
        {
            serveController.Adjust();
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            serveController.setAnimationParams(AnimatorComponent);
            // The ball deactivated in HumanIdleBeforeServe.enter becomes active once the serve
            // animation parameters are set.
            playerController.Ball.gameObject.SetActive(true);
        }

        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            serveController.resetAnimationParams(AnimatorComponent);
        }

        public override void exit()
        {
            base.exit();
            serveController.reset();
        }
    }
}
