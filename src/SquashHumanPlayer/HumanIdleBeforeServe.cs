/*
 * Waits before the human's serve: the ball is hidden, energy is gathered each physics step, and a
 * tap outside the active power button starts the serve. enter saves the original power multiplier
 * range and swaps in a serve range. OnStartServe restores the original range, hides the power
 * button's parent object and raises Human_Started_Serve, after which checkTransitions moves to
 * SERVE.
 */
using UnityEngine;
using SquashUtils;
using AssemblyCSharp;
using SquashEvents;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Player's action for the start of the game and for the opponent's serve
    /// </summary>
    public class HumanIdleBeforeServe : HumanAction
    {
        private bool bStartServe;
        private HumanPlayerController humanPlayerController;
        private float powerMultiplierMinOrig;
        private float powerMultiplierMaxOrig;
        private float powerMultiplierMinForServe;
        private float powerMultiplierMaxForServe;
        public HumanIdleBeforeServe(PlayerController playerController) : base(playerController)
        {
            ID = HumanActions.IDLE_BEFORE_SERVE;
            humanPlayerController = playerController as HumanPlayerController;
        }

        public override void enter()
        {
            base.enter();
            //Deactivate the ball until the serve
            playerController.Ball.gameObject.SetActive(false);
            // The flag is cleared on entry so a tap from an earlier visit does not carry over.
            bStartServe = false;

            powerMultiplierMinOrig = humanPlayerController.PowerMultiplierMin;
            powerMultiplierMaxOrig = humanPlayerController.PowerMultiplierMax;
            powerMultiplierMinForServe = 1f;
            // The upper serve multiplier is the ratio of max to min serve power at the player's
            // HitPower, with f = (HitPower - 1) / 10. For HitPower 1, f is 0 and the ratio is
            // MaxServeHitPower[0] / MinServeHitPower[0], while the lower bound stays 1.
            powerMultiplierMaxForServe = (GameConstants.MaxServeHitPower[0] + GameConstants.MaxServeHitPowerAdjust * ((playerController.PlayerStats.HitPower - 1f) / (10f))) / (GameConstants.MinServeHitPower[0] + GameConstants.MinServeHitPowerAdjust * ((playerController.PlayerStats.HitPower - 1f) / (10f)));
            humanPlayerController.setPowerParams(powerMultiplierMinForServe, powerMultiplierMaxForServe);
        }

        public override System.Enum checkTransitions()
        {
            //serve?
            if (bStartServe)
            {
                return HumanActions.SERVE;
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
            switch (ControlSettings.Instance.controlType)
            {
                case ControlSettings.ControlType.SWIPE:
                    // A tap counts only on the frame the mouse button goes down and only while the
                    // power button for the current control type is not held, so pressing that
                    // button does not also start the serve.
                    if (!humanPlayerController.SwipePadPowerButton.Pressed && Input.GetMouseButtonDown(0))
                    {
                        bStartServe = true;
                        OnStartServe();
                    }
                    break;

                case ControlSettings.ControlType.GAMEPAD:
                    if (!humanPlayerController.GamePadPowerButton.Pressed && Input.GetMouseButtonDown(0))
                    {
                        bStartServe = true;
                        OnStartServe();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// When Serve really begins
        /// </summary>
        public void OnStartServe()
        {
            //IMPORTANT:CHANGE THE POWERBUTTON AS WELL!!!!!!!!
            humanPlayerController.setPowerParams(powerMultiplierMinOrig, powerMultiplierMaxOrig);
            // The power button's parent object is hidden for the serve, and
            // HumanServe.checkTransitions shows it again once the ball has been served.
            switch (ControlSettings.Instance.controlType)
            {
                case ControlSettings.ControlType.SWIPE:
                    humanPlayerController.SwipePadPowerButton.gameObject.transform.parent.gameObject.SetActive(false);
                    break;

                case ControlSettings.ControlType.GAMEPAD:
                    humanPlayerController.GamePadPowerButton.gameObject.transform.parent.gameObject.SetActive(false);
                    break;

                default:
                    break;
            }

            //Play the serving hit sound immediately
            EventRouter.Instance.Raise(new Human_Started_Serve());
        }

        //Just to parametrize this state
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
