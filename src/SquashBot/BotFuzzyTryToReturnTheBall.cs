/*
 * Decides and plays the bot's return shot. On awake it listens for the ball entering and leaving
 * hit range and for the release moment, and it picks a shot at once. Fuzzy modules turn positions,
 * energy and difficulty into a target bounce point, five shot-type modules score desirability, and
 * the winner's hit velocity is stored. The stored velocity is played early for a volley
 * intercepted past the court centre, or else when release comes with the ball in range. After the
 * hit the state moves to DEFEND_READY; a rally win or loss moves it to WON or LOST.
 */
using System;
using SquashGenerics;
using FuzzyLogic;
using UnityEngine;
using SquashEvents;
using SquashAICommon;
using SquashUtils;
using AssemblyCSharp;
using System.Linq;

namespace SquashBot
{
    public class BotFuzzyTryToReturnTheBall : FuzzyTryToReturnTheBall
    {
        /// <summary>
        /// Built in init with only the win and loss callbacks, which set currentTransition.
        /// </summary>
        RallyStatusIndicatorForBot rallyStatusIndicator;

        /// <summary>
        /// Both direction modules live as long as the object and are fuzzified afresh on every
        /// selection.
        /// </summary>
        BotSquashShotXDirectionSelectionModule shotXSelector = new BotSquashShotXDirectionSelectionModule();
        BotSquashShotZDirectionSelectionModule shotZSelector = new BotSquashShotZDirectionSelectionModule();
        /// <summary>
        /// The order matters because DoShotSelection maps the index of the best score to a hit.
        /// Index 0 is a straight front-wall hit, 1 and 2 are side-wall boasts, and 3 and 4 are
        /// indirect hits via side wall 1 or 2. The loop covers GameConstants.SupportedShotTypes
        /// entries, so that constant can't exceed five.
        /// </summary>
        BotSquashShotTypeSelectionModule[] shotTypes = 
        {
          new BotSquashFrontWallDirectHitSelectionModule(),
          new BotSquashSideWall1BoastSelectionModule(),
          new BotSquashSideWall2BoastSelectionModule(),
          new BotSquashIndirectSideWall1HitSelectionModule(),
          new BotSquashIndirectSideWall2HitSelectionModule()
        };

        /// <summary>
        /// Set by DoShotSelection and used later by ReturnTheBall, so the shot is fixed before the
        /// ball arrives.
        /// </summary>
        Vector3 ballReturnVelocity = Vector3.zero;

        public BotFuzzyTryToReturnTheBall(PlayerController playerController)
            : base(playerController, false)
        {
        }

        public override void init()
        {
            rallyStatusIndicator = new RallyStatusIndicatorForBot(null, OnRallyWon, OnRallyLost); 
        }

        public override void enter()
        {
            base.enter();
            rallyStatusIndicator.init();
        }

        public override void Update()
        {
        }

        void DoShotSelection()
        {
            // Z inputs are negated, so positions at negative court z reach the modules as positive
            // values.
            shotXSelector.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.BOT_LOCATION_X, playerController.KinematicRigidBody.position.x);
            shotZSelector.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.BOT_LOCATION_Z, -playerController.KinematicRigidBody.position.z);
            shotZSelector.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.BOT_ENERGY, playerController.InstantEnergy);
            shotXSelector.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_X, PlayersParams.Instance.HumanKinematicRigidBody.transform.position.x);
            shotXSelector.fuzzify(BotSquashShotXDirectionSelectionInputFLVs.DIFFICULTY_LEVEL, GameDifficultySettings.Instance.GameDifficulty);
            shotZSelector.fuzzify(BotSquashShotZDirectionSelectionInputFLVs.HUMAN_PLAYER_LOCATION_Z, -PlayersParams.Instance.HumanKinematicRigidBody.transform.position.z);

            // The centroid outputs give the target bounce point, and the z output is negated back
            // into court coordinates.
            float defuzzifiedDirectionX = (float)shotXSelector.deFuzzify(BotSquashShotXDirectionSelectionOutputFLVs.SHOT_DIRECTION_X, DefuzzifyMethod.CENTROID);
            float defuzzifiedDirectionZ = (float)(-shotZSelector.deFuzzify(BotSquashShotZDirectionSelectionOutputFLVs.SHOT_DIRECTION_Z, DefuzzifyMethod.CENTROID));

            Vector3 bounceLocation = Vector3.zero;

            float x = 0;
            float z = 0;

            // Integer Random.Range excludes its maximum, so this is 0 or 1, a coin flip for the
            // sign of the x jitter.
            bool f = Convert.ToBoolean(UnityEngine.Random.Range(0, 2));
            if (f)
            {
                x = UnityEngine.Random.Range(0f, GameConstants.FinalLandingPosRadiusAdjust);
            }
            else
            {
                x = -(UnityEngine.Random.Range(0f, GameConstants.FinalLandingPosRadiusAdjust));
            }
            f = Convert.ToBoolean(UnityEngine.Random.Range(0, 2));
            if (f)
            {
                // Jitter toward positive z is at most 0.5, while jitter toward negative z can
                // reach FinalLandingPosRadiusAdjust.
                z = UnityEngine.Random.Range(0f, 0.5f);
            }
            else
            {
                z = -(UnityEngine.Random.Range(0f, GameConstants.FinalLandingPosRadiusAdjust));
            }

            UnityEngine.Vector2 p = new UnityEngine.Vector2(defuzzifiedDirectionX + x, defuzzifiedDirectionZ + z);
            // A jittered point outside CourtRect is dropped for the un-jittered target. For
            // example, a target x of 2.9 with jitter 0.3 gives 3.2, and if that lies outside the
            // rectangle the bounce stays at 2.9.
            if (GameConstants.CourtRect.Contains(p))
            {
               bounceLocation.Set(defuzzifiedDirectionX + x, 0, defuzzifiedDirectionZ + z);
            }
            else
            {
               bounceLocation.Set(defuzzifiedDirectionX, 0, defuzzifiedDirectionZ);
            }

            Vector3 ballInterceptionLocation = Vector3.zero;
           // Pb_at_tIntercept is 2D: its x is court x and its y is court z, while the height comes
           // from Height_at_tIntercept.
           ballInterceptionLocation.Set(playerController.chaseInitializer.Pb_at_tIntercept.x, playerController.chaseInitializer.Height_at_tIntercept, playerController.chaseInitializer.Pb_at_tIntercept.y);

            double[] value = new double[GameConstants.SupportedShotTypes];
            // Every module gets the same five inputs and yields one desirability score.
            for (int i = 0; i < GameConstants.SupportedShotTypes; i++)
            {
                shotTypes[i].fuzzify(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_X, ballInterceptionLocation.x);
                shotTypes[i].fuzzify(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_Z, -ballInterceptionLocation.z);
                shotTypes[i].fuzzify(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_X, bounceLocation.x);
                shotTypes[i].fuzzify(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_Z, -bounceLocation.z);
                shotTypes[i].fuzzify(BotSquashShotTypeSelectionInputFLVs.BOT_ENERGY, playerController.InstantEnergy);
                value[i] = shotTypes[i].deFuzzify(BotSquashShotTypeSelectionOutputFLVs.SHOT_DESIRABILITY, DefuzzifyMethod.CENTROID);
            }
            double maxValue = value.Max();
            // Ties go to the lowest index, since IndexOf returns the first match. For example,
            // scores {40, 65, 65, 20, 10} pick 1, the side wall 1 boast.
            int index = Array.IndexOf(value, maxValue);
            float defuzzifiedPower = 0;

            switch (index)
            {
                case 0:
                    // The base value is scaled in proportion when -z is below the threshold. For
                    // example, a threshold of 4 with the bot at z = -2 halves it.
                    defuzzifiedPower = GameConstants.TimeToHitFrontWallInCaseOfDirectHit;

                    if (-playerController.KinematicRigidBody.position.z < GameConstants.TimeToHitFirstWallDecreaseThreshold)
                    {
                        defuzzifiedPower = -playerController.KinematicRigidBody.position.z / GameConstants.TimeToHitFirstWallDecreaseThreshold * defuzzifiedPower;
                    }
                    if (playerController.chaseInitializer.WillPlayVolley || playerController.chaseInitializer.ExecuteAStandingShot)
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForStraightHit(defuzzifiedPower);
                    }
                    else
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForStraightHit(defuzzifiedPower);
                    }
                    // AIUtils turns the interception point, the adjusted value and the bounce
                    // target into the launch velocity.
                    ballReturnVelocity = AIUtils.DetermineHitVelocity_For_StraightFrontWallHit(ballInterceptionLocation, defuzzifiedPower, bounceLocation);
                    break;
                case 1:
                    // Boasts skip the distance scaling and use the side-wall constant directly.
                    defuzzifiedPower = GameConstants.TimeToHitSideWallInCaseOfBoastHit;
                    defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    ballReturnVelocity = AIUtils.DetermineHitVelocity_For_SideWall1BoastHit(ballInterceptionLocation, defuzzifiedPower, bounceLocation);
                    break;
                case 2:
                    defuzzifiedPower = GameConstants.TimeToHitSideWallInCaseOfBoastHit;
                    defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    ballReturnVelocity = AIUtils.DetermineHitVelocity_For_SideWall2BoastHit(ballInterceptionLocation, defuzzifiedPower, bounceLocation);
                    break;
                case 3:
                    defuzzifiedPower = GameConstants.TimeToHitFrontWallInCaseOfInDirectHit;

                    if (-playerController.KinematicRigidBody.position.z < GameConstants.TimeToHitFirstWallDecreaseThreshold)
                    {
                        defuzzifiedPower = -playerController.KinematicRigidBody.position.z / GameConstants.TimeToHitFirstWallDecreaseThreshold * defuzzifiedPower;
                    }
                    if (playerController.chaseInitializer.WillPlayVolley || playerController.chaseInitializer.ExecuteAStandingShot)
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    }
                    else
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    }
                    ballReturnVelocity = AIUtils.DetermineHitVelocity_For_IndirectFrontWallHitViaSideWall1(ballInterceptionLocation, defuzzifiedPower, bounceLocation);
                    break;
                case 4:
                    defuzzifiedPower = GameConstants.TimeToHitFrontWallInCaseOfInDirectHit;
                    if (-playerController.KinematicRigidBody.position.z < GameConstants.TimeToHitFirstWallDecreaseThreshold)
                    {
                        defuzzifiedPower = -playerController.KinematicRigidBody.position.z / GameConstants.TimeToHitFirstWallDecreaseThreshold * defuzzifiedPower;
                    }
                    if (playerController.chaseInitializer.WillPlayVolley || playerController.chaseInitializer.ExecuteAStandingShot)
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    }
                    else
                    {
                        defuzzifiedPower = PhysicUtils.AdjustHitPowerForIndirectHit(defuzzifiedPower);
                    }
                    ballReturnVelocity = AIUtils.DetermineHitVelocity_For_IndirectFrontWallHitViaSideWall2(ballInterceptionLocation, defuzzifiedPower, bounceLocation);
                    break;
            }
           
        }

        /// <summary>
        /// Subscribing and selecting happen in the same call, so the velocity is computed before
        /// any range or release event can reach ReturnTheBall.
        /// </summary>
        protected override void onAwake()
        {
            EventRouter.Instance.AddListener<Ball_InRangeOf_Bot>(onBallInHitRange);
            EventRouter.Instance.AddListener<Ball_OutOfRangeOf_Bot>(onBallOutOFHitRange);
            EventRouter.Instance.AddListener<Time_To_Release_The_Ball>(OnTimeToRelease);
            DoShotSelection();
        }

        void onBallInHitRange(Ball_InRangeOf_Bot inRangeEvent)
        {
            onBallInHitRange();

            if (canTryToReturnTheBall)
            {
                // A volley is hit as soon as the ball comes into range, but only when the
                // interception lies beyond GameConstants.CourtCenterZ; other shots wait for the
                // release event.
                if(playerController.chaseInitializer.WillPlayVolley)
                {

                    if(playerController.chaseInitializer.Pb_at_tIntercept.y > GameConstants.CourtCenterZ)
                    {
                        // Clearing ballInRange first means a later release event takes the else
                        // branch instead of hitting a second time.
                        ballInRange = false;
                        ReturnTheBall();
                    }
                }
            }
        }

        void onBallOutOFHitRange(Ball_OutOfRangeOf_Bot outOfRangeEvent)
        {
            onBallOutOFHitRange();
        }

        void OnTimeToRelease(Time_To_Release_The_Ball evt)
        {
            // A ball out of range at release means the chance is lost. The volley path above also
            // checks canTryToReturnTheBall.
            if (ballInRange)
            {
                ReturnTheBall();
            }
            else
            {
                canTryToReturnTheBall = false;
            }
        }

        void ReturnTheBall()
        {
            // The shot effect is placed at the ball and played before the hit is applied.
            playerController.ShotEffectEmitter.transform.position = playerController.Ball.gameObject.GetComponent<Rigidbody>().position;
            playerController.ShotEffectEmitter.GetComponent<ParticleSystem>().Play();
            // The stored velocity is passed as a unit direction plus a speed.
            playerController.prepareToHitTheBall(ballReturnVelocity.normalized, ballReturnVelocity.magnitude);
            playerController.hitTheBall();
            currentTransition = BotActions.DEFEND_READY;
        }

        void OnRallyWon()
        {
            currentTransition = BotActions.WON;
        }

        void OnRallyLost()
        {
            currentTransition = BotActions.LOST;
        }

        public override void exit()
        {
            base.exit();
            if (willTryToReturnTheBall)
            {
                EventRouter.Instance.RemoveListener<Ball_InRangeOf_Bot>(onBallInHitRange);
                EventRouter.Instance.RemoveListener<Ball_OutOfRangeOf_Bot>(onBallOutOFHitRange);
                EventRouter.Instance.RemoveListener<Time_To_Release_The_Ball>(OnTimeToRelease);
            }

            rallyStatusIndicator.reset();
        }
    }
}
