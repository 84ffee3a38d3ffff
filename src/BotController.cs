/*
 * Drives the computer-controlled squash player through one master state machine that is built and
 * started in Start and then receives every Unity update callback and animator IK call. Some states
 * of that machine are themselves fuzzy sub-machines for chasing the ball directly or indirectly,
 * each holding its own instances of the chase, return and pose-to-hit states. States call back
 * into the controller: initChase picks the next chase action from the ball's timing,
 * prepareToHitTheBall turns a chosen shot into a ball velocity and raises the bot-returned-ball
 * event, and GetOpponentInfo reads the human's position and run from the shared player parameters.
 */
using UnityEngine;
using System;
using AssemblyCSharp;
using SquashGenerics;
using SquashBot;
using SquashUtils;

public class BotController : PlayerController
{


    /// <summary>
    /// The single master machine; it is filled with states in Start, and the Unity callbacks below
    /// forward to it so the current state runs in each phase.
    /// </summary>
    BotMasterFSM BotFSM = new BotMasterFSM();

    // Use this for initialization
    void Start()
    {
        doInit();


        // The bot takes the service box opposite the human's: when the human starts in the right
        // box, the bot starts outside it.
        bStandingInRightServiceBox = !SquashMatchParams.Instance.HumanIsInTheRightServiceBoxAtMatchStart;
        kinematicRigidBody = PlayersParams.Instance.BotKinematicRigidBody;
        anim = PlayersParams.Instance.BotAnimatorComponent;



        // Hit power and rating come from the configured bot characteristics, while speed and
        // stamina are fixed here at 9 and 7 whatever is configured.
        playerCharacteristics.HitPower = PlayersParams.Instance.BotCharacteristics.HitPower;
        playerCharacteristics.Speed = 9;
        playerCharacteristics.Stamina = 7;
        playerCharacteristics.Rating = PlayersParams.Instance.BotCharacteristics.Rating;






        //----Add States------

        IState BotIdleBeforeServe = new BotIdleBeforeServe(this);
        IState BotServe = new BotServe(this);

        IState BotIdle = new BotIdle(this);
        IState BotReadyIdle = new BotReadyIdle(this);
        IState BotFollowTheBall = new BotFollowTheBall(this);



        // The direct-chase sub-machine holds three fuzzy states and is later added to the master
        // machine as one state.
        BotFuzzyChaseTheBallDirectFUSM BotChaseTheBallDirectFUSM = new BotFuzzyChaseTheBallDirectFUSM(this);
        FuSMState BotFuzzyChaseTheBallDecideDirect = new BotFuzzyChaseTheBallDirect(this, false);
        FuSMState BotFuzzyTryToReturnTheBallFromFuzzyTransition = new BotFuzzyTryToReturnTheBall(this);
        FuSMState BotFuzzyPoseToHitTheBallFromFuzzyTransition = new BotFuzzyPoseToHit(this, true);

        BotChaseTheBallDirectFUSM.addState(BotFuzzyChaseTheBallDecideDirect);
        BotChaseTheBallDirectFUSM.addState(BotFuzzyTryToReturnTheBallFromFuzzyTransition);
        BotChaseTheBallDirectFUSM.addState(BotFuzzyPoseToHitTheBallFromFuzzyTransition);



        // The indirect-chase sub-machine has four states, with a direct-chase state built with
        // true rather than false and its own return and pose instances, so no state object is
        // shared with the direct sub-machine.
        BotFuzzyChaseTheBallInDirectFUSM BotChaseTheBallIndirectFUSM = new BotFuzzyChaseTheBallInDirectFUSM(this);
        FuSMState BotFuzzyChaseTheBallIndirectDecide = new BotFuzzyChaseTheBallInDirect(this);
        FuSMState BotFuzzyChaseTheBallDecide = new BotFuzzyChaseTheBallDirect(this, true);
        FuSMState BotFuzzyTryToReturnTheBallAfterChaseIndirect = new BotFuzzyTryToReturnTheBall(this);
        FuSMState BotFuzzyPoseToHitTheBallAfterChaseIndirect = new BotFuzzyPoseToHit(this, true);

        BotChaseTheBallIndirectFUSM.addState(BotFuzzyChaseTheBallIndirectDecide);
        BotChaseTheBallIndirectFUSM.addState(BotFuzzyChaseTheBallDecide);
        BotChaseTheBallIndirectFUSM.addState(BotFuzzyTryToReturnTheBallAfterChaseIndirect);
        BotChaseTheBallIndirectFUSM.addState(BotFuzzyPoseToHitTheBallAfterChaseIndirect);




        IState BotIndirectChaseTheBall = BotChaseTheBallIndirectFUSM;


        IState BotDefend = new BotDefend(this);
        IState BotDefendReady = new BotDefendReady(this);
        IState BotRunToPoint = new BotRunToPoint(this);


        IState BotWon = new BotWon(this);
        IState BotLost = new BotLost(this);


        //---Add States------

        BotFSM.addState(BotIdleBeforeServe);
        BotFSM.addState(BotServe);
        BotFSM.addState(BotIdle);
        BotFSM.addState(BotReadyIdle);
        BotFSM.addState(BotFollowTheBall);

        BotFSM.addState(BotChaseTheBallDirectFUSM);

        BotFSM.addState(BotIndirectChaseTheBall);

        BotFSM.addState(BotDefend);
        BotFSM.addState(BotDefendReady);
        BotFSM.addState(BotRunToPoint);
        BotFSM.addState(BotWon);
        BotFSM.addState(BotLost);

       


        //----Set Initial State-----

        if (SquashMatchParams.Instance.BotServesAtMatchStart)
        {
            // The start state follows the match parameters: wait to serve if the bot serves first,
            // otherwise plain idle; it is set before the machine is started.
            BotFSM.setStartState(BotIdleBeforeServe);
        }
        else
        {
            BotFSM.setStartState(BotIdle);

        }


        BotFSM.startMachine();

    }







    void FixedUpdate()
    {

        BotFSM.FixedUpdate();

    }



    void Update()
    {
        BotFSM.Update();

    }


    void LateUpdate()
    {
        BotFSM.LateUpdate();

    }


    /// <summary>
    /// Public and not a Unity message, so it runs only when other code passes the animator IK call
    /// on; the layer index goes through unchanged.
    /// </summary>
    public void OnAnimatorIKCallback(int layerIndex)
    {
        BotFSM.OnAnimatorIKCallback(layerIndex);

    }




    public override void prepareToHitTheBall(Vector3 shotDirection, float shotPower)
    {

        // The direction is not normalised here, so its length scales the result: direction (0,
        // 0.2, 1) with power 20 gives velocity (0, 4, 20).
        VelocitySetInResponseToRacquetHit = shotPower * shotDirection;
        // The event carries the ball's current rigidbody position as the hit point and is tagged
        // as a bot return.
        SquashUtils.GameUtils.Raise_Player_Returned_Ball_Event(VelocitySetInResponseToRacquetHit, Ball.GetComponent<Rigidbody>().position, SquashEvents.GameEvents.BOT_RETURNED_BALL);

        AudioSourceRef.PlayOneShot(BallImpactSound);

    }







    /// <summary>
    /// The human's court position (x, z), the point its current chase runs to, and that run's
    /// velocity.
    /// </summary>
    public override void GetOpponentInfo(ref Vector2 opponentPos, ref Vector2 opponentInterceptPos, ref Vector2 v)
    {
        // Only x and z are kept; the human's height is dropped to give a court-plane position.
        opponentPos.Set(PlayersParams.Instance.HumanKinematicRigidBody.position.x, PlayersParams.Instance.HumanKinematicRigidBody.position.z);
        opponentInterceptPos = PlayersParams.Instance.HumanInterceptionPoint;
        v = PlayersParams.Instance.HumanRunVelocity;
    }

    public override Enum initChase()
    {

        // Classifies the coming chase from the time to the floor bounce; the behaviour and
        // TimeToMoveHandsToHit read below come from this call.
        chaseInitializer.init(this, timeToFloorBounce, ChaseInitializer.BallChaseBehaviour.NOT_DETERMINED, true);

        switch (chaseInitializer.currentBallChaseBehaviour)
        {



            case ChaseInitializer.BallChaseBehaviour.DIRECT:

                // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and
                // waiting is a 50% choice.
                bool bWaitForWallLeave = Convert.ToBoolean(UnityEngine.Random.Range(0, 2));
                if (bWaitForWallLeave)
                {

                    // If the hands need less time than the ball takes to leave the last wall, try
                    // the front wall instead: hands 0.4 with last wall 0.6 and front wall 0.5 ends
                    // in a default direct chase, while front wall 0.3 means waiting for the
                    // front-wall leave.
                    if ((chaseInitializer.TimeToMoveHandsToHit - timeToLeaveLastWall) < 0)
                    {

                        if ((chaseInitializer.TimeToMoveHandsToHit - timeToLeaveFrontWall) < 0)
                        {
                            currentPlayer_BallChaseStrategy = BallChaseStrategy.DEFAULT;
                            return BotActions.CHASE_THE_BALL_DIRECT;
                        }

                        currentPlayer_BallChaseStrategy = BallChaseStrategy.AFTER_FRONTWALL_LEAVE;

                    }
                    else
                    {

                        currentPlayer_BallChaseStrategy = BallChaseStrategy.AFTER_LASTWALL_LEAVE;
                    }




                    // Both waiting strategies first follow the ball rather than chasing it.
                    return BotActions.FOLLOW_THE_BALL;


                }
                else
                {
                    currentPlayer_BallChaseStrategy = BallChaseStrategy.DEFAULT;
                    return BotActions.CHASE_THE_BALL_DIRECT;
                }

            case ChaseInitializer.BallChaseBehaviour.INDIRECT:

                currentPlayer_BallChaseStrategy = BallChaseStrategy.DEFAULT;
                return BotActions.CHASE_THE_BALL_INDIRECT;


            default:

                // NOT_DETERMINED and any other value chase directly but leave
                // currentPlayer_BallChaseStrategy as it was from the last chase.
                return BotActions.CHASE_THE_BALL_DIRECT;
        }

    }




}
