/*
 * Lets the human player return the ball in a rally by turning swipe or joystick input into a hit
 * direction and firing the shot on one of two events. While willTryToReturnTheBall is true, Update
 * keeps hitDir current. Ball_InRangeOf_Human can hit at once for a volley; otherwise
 * Time_To_Release_The_Ball hits if the ball is still in range. Both paths need a non-zero hitDir
 * and go through ReturnTheBall, which sets currentTransition to DEFEND_READY, while the rally
 * indicator's callbacks set it to WON or LOST.
 */
using UnityEngine;
using SquashAICommon;
using SquashUtils;
using AssemblyCSharp;
using SquashEvents;
using SquashGenerics;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Fuzzy State for TryToReturnTheBall-Action
    /// </summary>
    public class HumanFuzzyTryToReturnTheBall : FuzzyTryToReturnTheBall
    {
        private bool swipeStarted;
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.zero;
        /// <summary>
        /// Vector3.zero means no direction has been chosen yet, and both hit paths refuse to fire
        /// while it stays zero.
        /// </summary>
        Vector3 hitDir = Vector3.zero;
        private Joystick joystick;
        private RallyStatusIndicatorForHuman rallyStatusIndicator;

        public HumanFuzzyTryToReturnTheBall(PlayerController playerController) : base(playerController, false)
        {
            HumanPlayerController humanPlayerController = playerController as HumanPlayerController;
            joystick = humanPlayerController.joystick;
        }

        public override void init()
        {
            // The indicator gets a null ID and reports the rally result through callbacks that
            // write currentTransition.
            rallyStatusIndicator = new RallyStatusIndicatorForHuman(null, new RallyStatusIndicator.notify(OnRallyWon), new RallyStatusIndicator.notify(OnRallyLost));
        }

        public override void enter()
        {
            base.enter();
            rallyStatusIndicator.init();
        }

        public override void Update()
        {
            if (willTryToReturnTheBall)
            {
                switch (ControlSettings.Instance.controlType)
                {
                    case ControlSettings.ControlType.SWIPE:
                        // A swipe starts on the first frame with horizontal mouse movement, and
                        // later frames update endPos. Once movement drops back to zero, the
                        // direction from startPos to endPos becomes hitDir. swipeStarted stays
                        // true, so further movement extends the same swipe from its first start
                        // point.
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
                                    hitDir = PhysicUtils.Get3DDirection(startPos, endPos);
                                }
                            }
                        }
                        break;

                    case ControlSettings.ControlType.GAMEPAD:
                        // The joystick reading replaces hitDir every frame, so a zero stick
                        // reading leaves no direction and blocks the hit.
                        hitDir = InputUtils.GetMovementSpeed(joystick);
                        break;
                }
            }
        }

        protected override void onAwake()
        {
            //Register for the events
            EventRouter.Instance.AddListener<Ball_InRangeOf_Human>(onBallInHitRange);
            EventRouter.Instance.AddListener<Ball_OutOfRangeOf_Human>(onBallOutOFHitRange);
            EventRouter.Instance.AddListener<Time_To_Release_The_Ball>(OnTimeToRelease);
        }

        private void onBallInHitRange(Ball_InRangeOf_Human inRangeEvent)
        {
            onBallInHitRange();
            // A volley is taken at once only when the chase plans one, the intercept point's y
            // lies beyond GameConstants.CourtCenterZ and a direction is set. Clearing ballInRange
            // first keeps OnTimeToRelease from hitting the same ball again.
            if (canTryToReturnTheBall && playerController.chaseInitializer.WillPlayVolley)
            {
                if (playerController.chaseInitializer.Pb_at_tIntercept.y > GameConstants.CourtCenterZ && !hitDir.Equals(Vector3.zero))
                {
                    ballInRange = false;
                    ReturnTheBall();
                }
            }
        }

        private void onBallOutOFHitRange(Ball_OutOfRangeOf_Human outOfRangeEvent)
        {
            onBallOutOFHitRange();
        }

        private void OnTimeToRelease(Time_To_Release_The_Ball evt)
        {
            // Without a volley the shot waits for this event. If the ball has left the range or no
            // direction was given, canTryToReturnTheBall is cleared and the return is missed.
            if (ballInRange && !hitDir.Equals(Vector3.zero))
            {
                ReturnTheBall();
            }
            else
            {
                //Ok,didn't reach the Ball in time..
                canTryToReturnTheBall = false;
            }
        }

        private void ReturnTheBall()
        {
            //We need to do a simple correction in the height,play it perfectly
            Vector3 ballPos = playerController.Ball.GetComponent<Rigidbody>().position;
            // The ball's current rigidbody height corrects the vertical part of the direction
            // before it is normalized for the hit.
            hitDir = PhysicUtils.AdjustYHitDirection(hitDir, ballPos.y);
            playerController.ShotEffectEmitter.transform.position = ballPos;
            playerController.ShotEffectEmitter.GetComponent<ParticleSystem>().Play();

            HumanPlayerController humanPlayerController = playerController as HumanPlayerController;
            // Power is PowerMultiplier times a base that grows linearly with HitPower. HitPower 1
            // gives MinHitPower[0], HitPower 6 gives MinHitPower[0] + 0.5 * MinHitPowerAdjust, and
            // HitPower 11 adds the full adjust.
            playerController.prepareToHitTheBall(hitDir.normalized, humanPlayerController.PowerMultiplier * (GameConstants.MinHitPower[0] + GameConstants.MinHitPowerAdjust * (playerController.PlayerStats.HitPower - 1f) / (10f)));
            playerController.hitTheBall();

            //Reset the PowerButton's Power Progress properties
            humanPlayerController.resetHitPower();

            //Time To Wait
            currentTransition = HumanActions.DEFEND_READY;
        }

        private void OnRallyWon()
        {
            currentTransition = HumanActions.WON;
        }

        private void OnRallyLost()
        {
            currentTransition = HumanActions.LOST;
        }

        public override void exit()
        {
            base.exit();
            //Unregister from the events
            if (willTryToReturnTheBall)
            {
                EventRouter.Instance.RemoveListener<Ball_InRangeOf_Human>(onBallInHitRange);
                EventRouter.Instance.RemoveListener<Ball_OutOfRangeOf_Human>(onBallOutOFHitRange);
                EventRouter.Instance.RemoveListener<Time_To_Release_The_Ball>(OnTimeToRelease);
            }
            rallyStatusIndicator.reset();
        }

        public override void resetActivation()
        {
            base.resetActivation();
            // Clearing the swipe flag and hitDir keeps a direction from an earlier attempt from
            // firing the next return.
            swipeStarted = false;
            hitDir = Vector3.zero;
        }
    }
}
