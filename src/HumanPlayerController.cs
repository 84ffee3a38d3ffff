/*
 * Controls the human squash player. Each frame it turns a held on-screen power button into a
 * shot-power multiplier, then hands control to a master state machine. Start builds that machine
 * from serve, idle, defend, run and win/lose states plus two fuzzy chase sub-machines, and gives
 * every state this controller. Unity's FixedUpdate, Update, LateUpdate and IK callbacks are passed
 * on to the machine. A shot is made by storing a velocity, raising a returned-ball event and
 * calling the base class hitTheBall, which pushes that velocity into the ball solver.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using SquashAICommon;
using UnityEngine.UI;
using SquashGenerics;
using SquashUtils;
using SquashEvents;
using SquashHumanPlayer;

public class HumanPlayerController : PlayerController
{
    //input variables
    public Joystick joystick;

    //Power Array
    public CustomButton GamePadPowerButton;
    public CustomButton SwipePadPowerButton;
    public Image GamePadPowerMeter;
    public Image SwipePadPowerMeter;

    //FSM
    HumanSquashPlayerMasterFSM HumanFSM = new HumanSquashPlayerMasterFSM();
    /// <summary>
    /// Multiplier applied to serve power. It rests at 1 and moves between powerMultiplierMin and
    /// powerMultiplierMax while a power button is held. resetHitPower sets it back to 1.
    /// </summary>
    private float powerMultiplier=1f;
    private float powerMultiplierMin;
    private float powerMultiplierMax;
    public float PowerMultiplier { get { return powerMultiplier; } }
    public float PowerMultiplierMin { get { return powerMultiplierMin; } }
    public float PowerMultiplierMax { get { return powerMultiplierMax; } }
    /// <summary>
    /// Serve aim that serveTheBall rewrites on every serve. Left at zero, it makes the serve go
    /// straight forward and then angle toward the far side.
    /// </summary>
    public Vector3 serveHitDir = Vector3.zero;
    /// <summary>
    /// When the hit-range x scale reaches this value, increasePlayerRange collapses the range.
    /// </summary>
    public float maxHitRangeLimit;
    private void Start()
    {
        // Runs first so solverScript is taken from the Ball before any state can call hitTheBall.
        doInit();
        bStandingInRightServiceBox = SquashMatchParams.Instance.HumanIsInTheRightServiceBoxAtMatchStart;

        kinematicRigidBody = PlayersParams.Instance.HumanKinematicRigidBody;
        anim = PlayersParams.Instance.HumanAnimatorComponent;

        playerCharacteristics.HitPower = PlayersParams.Instance.HumanCharacteristics.HitPower;
        playerCharacteristics.Speed = PlayersParams.Instance.HumanCharacteristics.Speed;
        playerCharacteristics.Stamina = PlayersParams.Instance.HumanCharacteristics.Stamina;
        playerCharacteristics.Rating = PlayersParams.Instance.HumanCharacteristics.Rating;

        powerMultiplierMin = 1;
        // Ratio of the max to min hit power for this player's HitPower stat, so the multiplier
        // scales the minimum power up to the maximum.
        powerMultiplierMax = (GameConstants.MaxHitPower[0] + GameConstants.MaxHitPowerAdjust * ((playerCharacteristics.HitPower - 1) / 10)) / (GameConstants.MinHitPower[0] + GameConstants.MinHitPowerAdjust * ((playerCharacteristics.HitPower - 1) / 10));
        //HumanFSM states preparation stage start
        HumanFuzzyChaseTheBallDirectFUSM hfuzzyChaseBallDirectFUSM = new HumanFuzzyChaseTheBallDirectFUSM(this);
        FuSMState hfuzzyChaseBallDirect = new HumanFuzzyChaseTheBallDirect(this, false);
        FuSMState hfuzzyTryToReturnBallDirect =  new HumanFuzzyTryToReturnTheBall(this);
        FuSMState hfuzzyPoseToHitDirect = new HumanFuzzyPoseToHit(this, true);
        // The direct-chase sub-machine holds three fuzzy states. The indirect one below adds a
        // second direct chaser, created with its flag set to true, next to the indirect chaser.
        hfuzzyChaseBallDirectFUSM.addState(hfuzzyChaseBallDirect);
        hfuzzyChaseBallDirectFUSM.addState(hfuzzyTryToReturnBallDirect);
        hfuzzyChaseBallDirectFUSM.addState(hfuzzyPoseToHitDirect);

        HumanFuzzyChaseTheBallInDirectFUSM hfuzzyChaseBallInDirectFUSM = new HumanFuzzyChaseTheBallInDirectFUSM(this);
        FuSMState hfuzzyChaseBallInDirect = new HumanFuzzyChaseTheBallInDirect(this);
        FuSMState hfuzzyChaseBallPseudoDirect = new HumanFuzzyChaseTheBallDirect(this, true);
        FuSMState hfuzzyTryToReturnBallInDirect = new HumanFuzzyTryToReturnTheBall(this);
        FuSMState hfuzzyPoseToHitInDirect = new HumanFuzzyPoseToHit(this, true);
        hfuzzyChaseBallInDirectFUSM.addState(hfuzzyChaseBallInDirect);
        hfuzzyChaseBallInDirectFUSM.addState(hfuzzyChaseBallPseudoDirect);
        hfuzzyChaseBallInDirectFUSM.addState(hfuzzyTryToReturnBallInDirect);
        hfuzzyChaseBallInDirectFUSM.addState(hfuzzyPoseToHitInDirect);

        IState humanIdleBeforeServeState = new HumanIdleBeforeServe(this);
        IState humanServeState = new HumanServe(this);
        IState humanReadyIdleState = new HumanReadyIdle(this);
        IState humanReadyIdleAfterServeState = new HumanReadyIdleAfterServe(this);
        IState humanIdleState = new HumanIdle(this);
        // The two fuzzy sub-machines are added to the master machine as ordinary states.
        IState humanFuzzyChaseBallState = hfuzzyChaseBallDirectFUSM;
        IState humanFuzzyChaseBallInDirectState = hfuzzyChaseBallInDirectFUSM;
        IState humanDefendState = new HumanDefend(this);
        IState humanDefendReadyState = new HumanDefendReady(this);
        IState humanDefendAfterServeState = new HumanDefendAfterServe(this);
        IState humanDefendReadyAfterServeState = new HumanDefendReadyAfterServe(this);
        IState humanRunToPointState = new HumanRunToPoint(this);
        IState humanRunState = new HumanRun(this);
        IState humanRunToPointAfterServeState = new HumanRunToPointAfterServe(this);
        IState humanRunAfterServeState = new HumanRunAfterServe(this);
        IState humanWonState = new HumanWon(this);
        IState humanLostState = new HumanLost(this);
        HumanFSM.addState(humanIdleBeforeServeState);
        HumanFSM.addState(humanServeState);
        HumanFSM.addState(humanReadyIdleState);
        HumanFSM.addState(humanReadyIdleAfterServeState);
        HumanFSM.addState(humanIdleState);
        HumanFSM.addState(humanFuzzyChaseBallState);
        HumanFSM.addState(humanFuzzyChaseBallInDirectState);
        HumanFSM.addState(humanDefendState);
        HumanFSM.addState(humanDefendReadyState);
        HumanFSM.addState(humanDefendAfterServeState);
        HumanFSM.addState(humanDefendReadyAfterServeState);
        HumanFSM.addState(humanRunToPointState);
        HumanFSM.addState(humanRunState);
        HumanFSM.addState(humanRunToPointAfterServeState);
        HumanFSM.addState(humanRunAfterServeState);
        HumanFSM.addState(humanWonState);
        HumanFSM.addState(humanLostState);

        // If the bot serves first, the human waits in plain idle. Otherwise the human starts in
        // the pre-serve idle.
        if (SquashMatchParams.Instance.BotServesAtMatchStart)
            HumanFSM.setStartState(humanIdleState);
        else
            HumanFSM.setStartState(humanIdleBeforeServeState);

        // Called only after every state is added, so the machine starts with its full state set.
        HumanFSM.startMachine();
        //HumanFSM states preparation stage end
    }

    private void FixedUpdate()
    {
        HumanFSM.FixedUpdate();
    }

    private void Update()
    {
        // Only the meter for the active control scheme charges. The other meter stays at its
        // current fill.
        switch (ControlSettings.Instance.controlType)
        {
            case ControlSettings.ControlType.SWIPE:
                if (SwipePadPowerButton.Pressed)
                {
                    SwipePadPowerMeter.fillAmount = SwipePadPowerMeter.fillAmount + GameConstants.PowerIncrement * Time.deltaTime;
                    // Maps fill 0.5..1 to 0..1. For example, fill 0.75 gives per 0.5, and with min
                    // 1 and max 2 the multiplier is 1.5. A fill below 0.5 gives a negative per, so
                    // the multiplier falls below the minimum.
                    float per = (SwipePadPowerMeter.fillAmount - 0.5f) / 0.5f;

                    // When the meter hits its maximum, it wraps back to the default. per was
                    // already taken from the full meter, so this frame still uses full power.
                    if (SwipePadPowerMeter.fillAmount == GameConstants.PowerMeterMax)
                    {
                        SwipePadPowerMeter.fillAmount = GameConstants.PowerMeterDefault;
                    }
                    powerMultiplier = powerMultiplierMin + (powerMultiplierMax - powerMultiplierMin) * per;
                }
                break;
            case ControlSettings.ControlType.GAMEPAD:
                if (GamePadPowerButton.Pressed)
                {
                    GamePadPowerMeter.fillAmount = GamePadPowerMeter.fillAmount + GameConstants.PowerIncrement * Time.deltaTime;
                    float per = (GamePadPowerMeter.fillAmount - 0.5f) / 0.5f;

                    if (GamePadPowerMeter.fillAmount == GameConstants.PowerMeterMax)
                    {
                        GamePadPowerMeter.fillAmount = GameConstants.PowerMeterDefault;
                    }
                    powerMultiplier = powerMultiplierMin + (powerMultiplierMax - powerMultiplierMin) * per;
                }
                break;
        }

   
        // Runs after the power update, so states see this frame's multiplier.
        HumanFSM.Update();
    }

    private void LateUpdate()
    {
        HumanFSM.LateUpdate();
    }

    /// <summary>
    /// Passes the IK layer index to the state machine so the current state can set IK targets.
    /// </summary>
    public void OnAnimatorIKCallback(int layerIndex)
    {
        HumanFSM.OnAnimatorIKCallback(layerIndex);
    }

    /// <summary>
    /// Grows the hit-range marker in x and z by speed on each call. For example, with speed 0.1 and
    /// limit 2, a marker at scale 1 reaches 2 after ten calls and is then collapsed. An x scale of
    /// 0 marks the range as disabled, so further calls do nothing until resetPlayerRange runs.
    /// </summary>
    public void increasePlayerRange(float speed)
    {
        if (PlayerHitRange.transform.localScale.x != 0)
        {
            Vector3 r = Vector3.zero;
            r.Set(speed, 0, speed);
            PlayerHitRange.transform.localScale += r;
            if (PlayerHitRange.transform.localScale.x >= maxHitRangeLimit)
            {
                disablePlayerRange();
            }
        }
    }
    public void resetPlayerRange()
    {
        Vector3 r = Vector3.zero;
        r.Set(1, 1, 1);
        PlayerHitRange.transform.localScale = r;
    }

    /// <summary>
    /// A zero x scale is the disabled marker that increasePlayerRange checks for.
    /// </summary>
    public void disablePlayerRange()
    {
        Vector3 r = Vector3.zero;
        r.Set(0, 1, 0);
        PlayerHitRange.transform.localScale = r;
    }
    public override void prepareToHitTheBall(Vector3 shotDirection, float shotPower)
    {
       

        // Only stores the shot velocity and announces it, with no sender and the serve flag false.
        // The ball's velocity changes only when hitTheBall runs afterwards.
        VelocitySetInResponseToRacquetHit = shotPower * shotDirection;

        GameUtils.Raise_Player_Returned_Ball_Event(VelocitySetInResponseToRacquetHit, Ball.GetComponent<Rigidbody>().position, GameEvents.HUMAN_RETURNED_BALL, null, false);

        AudioSourceRef.PlayOneShot(BallImpactSound);
    }

    /// <summary>
    /// Aims the serve from the player's side of the court, adjusts its height for the ball's
    /// current y, then strikes it with the charged power.
    /// </summary>
    public override void serveTheBall()
    {
        Vector3 servePos = Ball.GetComponent<Rigidbody>().position;

        // With no aim given, the serve goes forward and is turned by AutoServeAngle toward the
        // opposite half. It turns by the negative angle about the vertical axis when the player is
        // right of CourtCenterX.
        if (serveHitDir.Equals(Vector3.zero))
        {
            serveHitDir = Vector3.forward;

            if (kinematicRigidBody.position.x > GameConstants.CourtCenterX)
                serveHitDir = Quaternion.AngleAxis(-GameConstants.AutoServeAngle, Vector3.up) * serveHitDir;
            else
                serveHitDir = Quaternion.AngleAxis(GameConstants.AutoServeAngle, Vector3.up) * serveHitDir;
        }
        else
        {
            // An aim pointing back toward the player's own half is replaced with forward before
            // the auto angle is added. An aim toward the far half is turned a further
            // AutoServeAngle.
            if (kinematicRigidBody.position.x > GameConstants.CourtCenterX)
            {
                if (serveHitDir.x > 0)
                    serveHitDir = Vector3.forward;

                serveHitDir = Quaternion.AngleAxis(-GameConstants.AutoServeAngle, Vector3.up) * serveHitDir;
            }
            else
            {
                if (serveHitDir.x < 0)
                    serveHitDir = Vector3.forward;

                serveHitDir = Quaternion.AngleAxis(GameConstants.AutoServeAngle, Vector3.up) * serveHitDir;
            }
        }

        serveHitDir = PhysicUtils.AdjustYServeHitDirection(serveHitDir, servePos.y);

        ShotEffectEmitter.transform.position = servePos;
        ShotEffectEmitter.GetComponent<ParticleSystem>().Play();

        Vector3 shotDirection = serveHitDir.normalized;

        // Base serve power grows with HitPower: HitPower 1 gives MinServeHitPower[0] alone. The
        // held-button multiplier then scales that value.
        float shotPower = powerMultiplier * (GameConstants.MinServeHitPower[0] + GameConstants.MinServeHitPowerAdjust * (playerCharacteristics.HitPower - 1) / 10);

        VelocitySetInResponseToRacquetHit = shotPower * shotDirection;
        GameUtils.Raise_Player_Returned_Ball_Event(VelocitySetInResponseToRacquetHit, servePos, GameEvents.HUMAN_RETURNED_BALL, this, true);

        AudioSourceRef.PlayOneShot(BallImpactSound);
        // hitTheBall applies the stored velocity to the ball solver. resetHitPower then clears the
        // meters, so the next shot starts from the default charge.
        hitTheBall();
        resetHitPower();
    }

    public override Enum initChase()
    {
        // Works out how the ball will be chased from the time to its floor bounce. It then
        // publishes the volley decision and the interception point before choosing the chase
        // state.
        chaseInitializer.init(this, timeToFloorBounce, ChaseInitializer.BallChaseBehaviour.NOT_DETERMINED, true);
        PlayersParams.Instance.HumanWillPlayVolleyNext(chaseInitializer.WillPlayVolley);
        EventRouter.Instance.Raise(new InterceptionPoint_ForHuman_Calculated(chaseInitializer.Pb_at_tIntercept));

        switch (chaseInitializer.currentBallChaseBehaviour)
        {
            case ChaseInitializer.BallChaseBehaviour.DIRECT:
                return HumanActions.CHASE_THE_BALL_DIRECT;
            case ChaseInitializer.BallChaseBehaviour.INDIRECT:
                return HumanActions.CHASE_THE_BALL_INDIRECT;
            // NOT_DETERMINED and any other behaviour fall back to the direct chase.
            default:
                return HumanActions.CHASE_THE_BALL_DIRECT;
        }
    }

    /// <summary>
    /// The bot's court position (x, z), the point its current chase runs to, and that run's
    /// velocity.
    /// </summary>
    public override void GetOpponentInfo(ref Vector2 opponentPos, ref Vector2 opponentInterceptPos, ref Vector2 v)
    {
        opponentPos.Set(PlayersParams.Instance.BotKinematicRigidBody.position.x, PlayersParams.Instance.BotKinematicRigidBody.position.z);
        opponentInterceptPos = PlayersParams.Instance.BotInterceptionPoint;
        v = PlayersParams.Instance.BotRunVelocity;
    }

   
    /// <summary>
    /// Replaces the multiplier range computed in Start. If called before Start runs, Start
    /// overwrites it.
    /// </summary>
    public void setPowerParams(float powerMultiplierMin,float powerMultiplierMax)
    {
        this.powerMultiplierMin = powerMultiplierMin;
        this.powerMultiplierMax = powerMultiplierMax;
    }
    public void resetHitPower()
    {
        // Both meters and the multiplier are reset together, and only when either meter is away
        // from its default.
        if (SwipePadPowerMeter.fillAmount != GameConstants.PowerMeterDefault || GamePadPowerMeter.fillAmount != GameConstants.PowerMeterDefault)
        {
            SwipePadPowerMeter.fillAmount = GameConstants.PowerMeterDefault;
            GamePadPowerMeter.fillAmount = GameConstants.PowerMeterDefault;
            powerMultiplier = 1;
        }
    }

}
