using System;
using AssemblyCSharp;
using SquashAICommon;
using UnityEngine;
using SquashGenerics;
using SquashUtils;
using SquashHumanPlayer;
using UnityEngine.UI;

/// <summary>
/// Shared player base: caches ball and trajectory data, tracks instant and overall energy in 0 to
/// 100, and applies racquet hits through the ball solver.
/// </summary>
public abstract class PlayerController : MonoBehaviour
{
    //inspector variables
    public GameObject Ball;
    public GameObject BouncePointIndicator;
    public AudioSource AudioSourceRef;
    public AudioClip BallImpactSound;
    public AudioSource Forward_Run_Foot_Hit_Ground_Audio;
    //initial values used for initially computing time to leaveFrontWall and time to leaveLastWall getting updated only after fsm switches to ChaseBall states
    public float timeToLeaveFrontWall;
    public float timeToLeaveLastWall;
    public int anticipatedWallHits;
    protected BallChaseStrategy currentPlayer_BallChaseStrategy;

    public float timeToFloorBounce;//the estimated time after which the current flight ends at floor

    //cached variables
    protected Rigidbody kinematicRigidBody;
    protected Animator anim;

    //This variable indicates whether controlled player is in right service box at start of game or not in terms of realtive position, since match is played on one end of court
    public bool bStandingInRightServiceBox;
    public BallPhysicsSolver solverScript;
    public Image OverallEnergyMeter;
    public Image InstantEnergyMeter;
    private float lookWeight;
    public Material[] materials;
    public GameObject PlayerHitRange;
    public GameObject ShotEffectEmitter;
    #region Abstract methods
    //Methods must be implemented by any subclass
    public abstract void prepareToHitTheBall(Vector3 shotDirection, float shotPower);
    public abstract System.Enum initChase();
    public abstract void GetOpponentInfo(ref Vector2 opponentPos, ref Vector2 opponentInterceptPos, ref Vector2 v);
    #endregion

    //position/speed of ball after next step
    public Vector3 futurePos = Vector3.zero;
    //velocity of ball after next step
    public Vector3 futureVelocity = Vector3.zero;
    //velocity of ball after next floor bounce
    public Vector3 ballVelocityAfterNextFloorBounce = Vector3.zero;

    /// <summary>
    /// Set by prepareToHitTheBall and applied to the ball by hitTheBall, so the two must be called
    /// in that order.
    /// </summary>
    protected Vector3 VelocitySetInResponseToRacquetHit = Vector3.zero;

    public ChaseInitializer chaseInitializer = new ChaseInitializer();

    protected PlayerCharacteristics playerCharacteristics = new PlayerCharacteristics();

    //The energy of the character in percentage (between 0 and 100).
    private float overallEnergy = 100f;
    private float instantEnergy = 100f; // Full instant energy at match start
    
    public Vector2 runToPoint = Vector2.zero;
 
    //Returns the rigidbody attached to this player
    public Rigidbody KinematicRigidBody { get { return kinematicRigidBody; } }

    public Animator AnimatorComponent { get { return anim; } }

    public PlayerCharacteristics PlayerStats { get { return playerCharacteristics; } }

    //Returns the overall energy left (after match started) of the player, varies between 0 and 100
    public float OverallEnergy { get { return overallEnergy; } }
    //Returns the energy currently available with the player, this is used while deciding whether or not a player can run with a speed to reach a point in given time
    //varies between 0 and 100
    public float InstantEnergy { get { return instantEnergy; } }

    //Returns the BallChaseStrategy for this player currently
    public BallChaseStrategy CurrentPlayer_BallChaseStrategy { get { return currentPlayer_BallChaseStrategy; } }


    //A value between 0 (for minimal torso bending) and 1 (when the torso will bend to the bounce point to chase the ball) to enhance the ball chasing
    public float LookWeight
    {
        get{ return lookWeight; }
        set{ lookWeight = value; }
    }

    void Start()
    {
        doInit();
    }

    protected void doInit()
    {
        solverScript = Ball.GetComponent<BallPhysicsSolver>();
    }

    public void SetTimeToFloorBounce(float tF1,float tF2)
    {
        // Total time to the floor is the sum of both flight segments.
        timeToFloorBounce = tF1 + tF2;
    }

    public void SetOtherMiscBallTrajectoryParams(float tFFrontWall, float tF1, Vector3 FPos, Vector3 futureVelocity, int anticipatedWallHits)
    {
        timeToLeaveFrontWall = tFFrontWall;
        timeToLeaveLastWall = tF1;
        futurePos = FPos;
        this.futureVelocity = futureVelocity;
        this.anticipatedWallHits = anticipatedWallHits;
    }

    public void DetermineVelocityAfterNextFloorBounce(Vector3 VFBall, Vector3 FPos, float tF)
    {
        // Applies gravity over tF to the vertical speed only, then reflects off the floor plane
        // with normal up.
        Vector3 tmpVector = new Vector3(VFBall.x, VFBall.y - GameConstants.G * tF, VFBall.z);
        ballVelocityAfterNextFloorBounce = PhysicUtils.BounceFromPlane(tmpVector, GameConstants.N_FLOOR);
    }

    public void hitTheBall()
    {
        solverScript.Activate();
        solverScript.setBallVelocity(VelocitySetInResponseToRacquetHit);
    }

    //Serve the ball
    public virtual void serveTheBall()
    {
        ShotEffectEmitter.transform.position = Ball.GetComponent<Rigidbody>().position;
        ShotEffectEmitter.GetComponent<ParticleSystem>().Play();

        Vector3 serveDir = Vector3.zero;

        if (bStandingInRightServiceBox)
        {
            serveDir = AIUtils.EasyServe(Ball.GetComponent<Rigidbody>().position, GameConstants.LeftCourtRect);
        }
        else
        {
            serveDir = AIUtils.EasyServe(Ball.GetComponent<Rigidbody>().position, GameConstants.RightCourtRect);
        }
        // Direction and magnitude are split so prepareToHitTheBall receives a unit direction and
        // the power separately.
        prepareToHitTheBall (serveDir.normalized, serveDir.magnitude);
        hitTheBall();
    }

    public void expendEnergy(float runSpeed)
    {
        //Expend Energy
        float instantEnergyConsumed = (GameConstants.MinIELoss + ((playerCharacteristics.Speed - playerCharacteristics.Stamina) * runSpeed / (playerCharacteristics.Speed * GameConstants.MaxPlayerRunSpeed / 10f))) * Time.deltaTime;
        float newInstantEnergy = instantEnergy - instantEnergyConsumed;
        // Overall energy drains at a sixth of the instant rate.
        float newOverallEnergy = overallEnergy - (instantEnergyConsumed / 6);

        setEnergy(newInstantEnergy, newOverallEnergy);
    }

    //For lower % of energy the BotPlayer/HumanPlayer moves at a reduced speed
    public float adjustEnergyAsPerLimitingPercentage()
    {
        // Full speed is 0.65 times the Speed stat; below 50 instant energy it scales linearly,
        // e.g. 25 energy halves it and 0 energy stops the player.
        float speed = GameConstants.MaxPlayerRunSpeed * playerCharacteristics.Speed / 10.0f;
        if (instantEnergy < GameConstants.InstantEnergyLimitingPercentage)
        {
            float per = instantEnergy / GameConstants.InstantEnergyLimitingPercentage;

            speed = speed * per;
        }
        return speed;
    }

    public void gatherEnergy()
    {
        //Gather Energy
        float instantEnergyGathered = (playerCharacteristics.Stamina) * Time.deltaTime;
        float newInstantEnergy = instantEnergy + instantEnergyGathered;
        float newOverallEnergy = overallEnergy + (instantEnergyGathered / 6);

        setEnergy(newInstantEnergy, newOverallEnergy);
    }

    public void setEnergy(float newIE, float newOE)
    {
        // Both energies are clamped to 0 to 100 and mirrored onto the meters as fractions 0 to 1.
        if (newIE < 0.0f)
            newIE = 0.0f;
        if (newIE > 100.0f)
            newIE = 100.0f;

        instantEnergy = newIE;
        InstantEnergyMeter.fillAmount = newIE / 100.0f;

        if (newOE < 0.0f)
            newOE = 0.0f;
        if (newOE > 100.0f)
            newOE = 100.0f;

        overallEnergy = newOE;
        OverallEnergyMeter.fillAmount = newOE / 100.0f;
    }

    public void PlayerisStationary()
    {
        // materials must hold at least three entries: stationary, running and can-hit.
        PlayerHitRange.GetComponent<Renderer>().material = materials[0];
    }

    public void PlayerisRunning()
    {
        PlayerHitRange.GetComponent<Renderer>().material = materials[1];
    }
    public void PlayercanHitTheBall()
    {
        PlayerHitRange.GetComponent<Renderer>().material = materials[2];
    }

    public enum BallChaseStrategy
    {
        DEFAULT, AFTER_FRONTWALL_LEAVE, AFTER_LASTWALL_LEAVE
    }
}
