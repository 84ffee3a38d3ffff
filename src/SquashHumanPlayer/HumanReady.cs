/*
 * Base for the human's ready states during a rally: it waits for the bot's return, watches for
 * movement input and checks the rally result. checkTransitions gives priority to a won or lost
 * rally. Next comes the bot's return, which starts a chase through playerController.initChase, and
 * last a tap or joystick move that leaves through ballHitResponseController. Update only records
 * input flags. enter resets them, registers for Bot_Returned_Ball and initialises the indicator
 * and response controller, and exit undoes this.
 */
using UnityEngine;
using SquashUtils;
using AssemblyCSharp;
using SquashEvents;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Parent-State forthe three ready stated that the human player can be in while a rally is active
    /// </summary>
    public abstract class HumanReady : HumanAction
    {
        //Ref to the human player controller
        protected HumanPlayerController humanPlayerController;
        //Ref: Bot returned
        protected bool bBotReturnedTheBall;
        protected Joystick joystick;
        private bool runToPoint;
        private bool run;
        private RallyStatusIndicatorForHuman rallyStatusIndicator;
        protected DefaultBallHitResponseController ballHitResponseController;

        public HumanReady(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController) : base(playerController)
        {
            humanPlayerController = playerController as HumanPlayerController;
            joystick = humanPlayerController.joystick;
            this.ballHitResponseController = ballHitResponseController;
        }

        public override void init()
        {
            // The indicator gets this state's ID and returns it while the rally is undecided, so
            // ID must already be set when init runs.
            rallyStatusIndicator = new RallyStatusIndicatorForHuman(ID, null, null);
        }

        public override void enter()
        {
            base.enter();
            //Reset
            bBotReturnedTheBall = false;
            //Register to events
            EventRouter.Instance.AddListener<Bot_Returned_Ball>(onOpponentReturn);
            //Reset
            runToPoint = false;
            run = false;
            //Facing towards the back wall
            playerController.KinematicRigidBody.transform.forward = Vector3.forward;
            rallyStatusIndicator.init();
            playerController.PlayerisStationary();
            ballHitResponseController.init();
        }

        public override System.Enum checkTransitions()
        {
            System.Enum nextTransition = rallyStatusIndicator.checkTransitions();
            // Any result other than ID means a won or lost rally, and it takes priority over
            // chasing or moving.
            if (!nextTransition.Equals(ID))
            {
                return nextTransition;
            }

            //Chase the ball as soon as it gets returned
            if (bBotReturnedTheBall)
            {
                return playerController.initChase();
            }

            switch (ControlSettings.Instance.controlType)
            {
                case ControlSettings.ControlType.SWIPE:
                    if (runToPoint)
                    {
                        // The flags set by Update stay true until enter resets them, so one tap or
                        // stick movement is enough to leave.
                        return ballHitResponseController.ExitToRunToPoint();
                    }
                    break;
                case ControlSettings.ControlType.GAMEPAD:
                    if (run)
                    {
                        return ballHitResponseController.ExitToRun();
                    }
                    break;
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
            Vector2 tap = Vector2.zero;
            switch (ControlSettings.Instance.controlType)
            {
                case ControlSettings.ControlType.SWIPE:
                    // Taps are ignored while the swipe power button is held, and a zero tap
                    // position is treated as no tap.
                    if (!humanPlayerController.SwipePadPowerButton.Pressed)
                    {
                        //Check if the user taps the area in front of the human player
                        tap = InputUtils.GetTapPositionXZ();
                        if (tap != Vector2.zero)
                        {
                            // The tapped XZ position is stored on playerController, so it outlives
                            // this state.
                            playerController.runToPoint = tap;
                            runToPoint = true;
                        }
                    }
                    break;

                case ControlSettings.ControlType.GAMEPAD:
                    //Check if the human player steered the gamepad
                    if (!InputUtils.GetMovementSpeed(joystick).Equals(Vector3.zero))
                    {
                        run = true;
                    }
                    break;

                default:
                    break;
            }
        }

        private void onOpponentReturn(Bot_Returned_Ball returnEvent)
        {
            // checkTransitions reads the flag next, and the event's data goes to
            // GameUtils.Set_Player_Info for this player controller.
            bBotReturnedTheBall = true;
            GameUtils.Set_Player_Info(playerController, returnEvent);
        }

        public override void exit()
        {
            base.exit();
            //Unregister from the events
            EventRouter.Instance.RemoveListener<Bot_Returned_Ball>(onOpponentReturn);
            rallyStatusIndicator.reset();
            ballHitResponseController.reset();
        }
    }
}
