/*
 * Holds the game's tuning values in one class that cannot be instantiated: gravity, court
 * geometry, player movement and hit timing, camera poses, difficulty bands, scoring and UI layout.
 * Almost every member is const or static readonly and is read through the type name. t1 and t2 are
 * the exception: they are plain mutable statics shared by any code that writes them. Several
 * values are derived from others, such as the court centres, the mirrored serve and hop points and
 * the power spreads, so editing a base value moves its dependents. Static readonly fields are
 * initialised in declaration order, which matters for fields that read arrays declared above them.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public sealed class GameConstants
    {    
		//---gravity constants---
		public const float G = 9.81f;
        /// <summary>
        /// This is G / 2 (9.81 / 2 = 4.905) written as a literal rather than computed, so changing
        /// G means updating it by hand.
        /// </summary>
        public const float GBy2 = 4.905f;
		
		//---world constants---
		public const float Bounce_Damping = 0.6f;
        public const float Sleep_Velocity = 1.5f;
        public const float CourtLength = 9.754f; //z
        public const float CourtWidth = 6.402f; //x
        public const float CourtHeight = 7.25f; //y
        /// <summary>
        /// Rect.MinMaxRect takes (xMin, yMin, xMax, yMax). The Rect's y axis stands for world z
        /// here, so the court spans x 0..6.402 and z -9.754..0, and containment tests must pass (x,
        /// z).
        /// </summary>
        public readonly static Rect CourtRect = Rect.MinMaxRect(0, -CourtLength, CourtWidth, 0);
        /// <summary>
        /// The left half spans x 0..3.201 and z -9.754..-5.494, and the right half x 3.201..6.402
        /// over the same z. The two halves share the edge x = CourtCenterX.
        /// </summary>
        public readonly static Rect LeftCourtRect = Rect.MinMaxRect(0, -CourtLength, CourtCenterX, CourtCenterZ);
        public readonly static Rect RightCourtRect = Rect.MinMaxRect(CourtCenterX, -CourtLength, CourtWidth, CourtCenterZ);
        /// <summary>
        /// 6.402 / 2 = 3.201. Because it is a compile-time const, the static rects above can use it
        /// even though it is declared after them.
        /// </summary>
        public const float CourtCenterX = CourtWidth / 2f;
        /// <summary>
        /// Set directly instead of being derived from CourtLength, so it differs from the z
        /// midpoint (-9.754 / 2 = -4.877).
        /// </summary>
        public const float CourtCenterZ = -5.494f;
        /// <summary>
        /// 3.201 / 2 = 1.6005, and -5.494 / 2 = -2.747.
        /// </summary>
        public const float CourtCenterXBy2 = CourtCenterX / 2f;
        public const float CourtCenterZBy2 = CourtCenterZ / 2f;
        /// <summary>
        /// Two points per side. The right side mirrors the left across CourtCenterX with x' =
        /// CourtWidth − x: 6.402 − 2 = 4.402 and 6.402 − 1 = 5.402, with the same z. Editing one
        /// side needs the matching edit on the other.
        /// </summary>
        public readonly static Vector3[] LeftServePoint =
                new Vector3[] { new Vector3(2f, 0, -6.5f), new Vector3(1f, 0, -8.5f) };
        public readonly static Vector3[] RightServePoint =
                new Vector3[] { new Vector3(4.402f, 0, -6.5f), new Vector3(5.402f, 0, -8.5f) };

        //---player constants---
        public const float MaxPlayerRunSpeed = 6.5f;
        public const float MaxPlayerRunToPointSpeed = 8f;
        public const float PlayerHitLength = 0.7f;
        public const float SpringConstant = 100f;
        /// <summary>
        /// ThirdPersonCamera adds this to its target's position but keeps only the resulting z, so
        /// only the -5 takes effect there.
        /// </summary>
        public readonly static Vector3 CameraFollowOffset = new Vector3(0, 2, -5);
        public const float PredictorRayLength = 220f;
        public const float PlayerRunToPointSpeed = 2f;
        public const float TargetRadius = 0.1f;
        public const float SlowingRadiusTweaker = 0.3f;
        /// <summary>
        /// 180 / π ≈ 57.2958. Mathf.PI is a float const, so this also stays a compile-time const.
        /// </summary>
        public const float RadiansToDegreesMultiplier = 180 / Mathf.PI;
		/// <summary>
		/// Opposite surfaces get opposite unit axes: ±x for the side walls, ±y for the floor and
		/// ceiling, ±z for the back and front walls.
		/// </summary>
		public readonly static Vector3 N_SIDEWALL1 = Vector3.right;
        public readonly static Vector3 N_SIDEWALL2 = Vector3.left;
        public readonly static Vector3 N_FLOOR = Vector3.up;
        public readonly static Vector3 N_CEILING = Vector3.down;
        public readonly static Vector3 N_BACKWALL = Vector3.forward;
		public readonly static Vector3 N_FRONTWALL = Vector3.back;
        /// <summary>
        /// Each pair is {start, end}. Together the six bands cover the whole circle with no gaps:
        /// 65–115, 115–195, 195–255, 255–285, 285–345 and 345–65, with neighbouring bands sharing
        /// their end values.
        /// </summary>
        public readonly static float[] ForwardRunRange = new float[] { 65, 115 };
        public readonly static float[] BackwardRunRange = new float[] { 255, 285 };
        public readonly static float[] LeftHopRange = new float[] { 115, 195 };
        /// <summary>
        /// This band wraps: its start (345) exceeds its end (65). A test must treat it as 345..360
        /// plus 0..65 rather than as a plain min/max check.
        /// </summary>
        public readonly static float[] RightHopRange = new float[] { 345, 65 };
        public readonly static float[] LeftBackHopRange = new float[] { 195, 255 };
        public readonly static float[] RightBackHopRange = new float[] { 285, 345 };
        /// <summary>
        /// Mirrored across CourtCenterX the same way as the serve points: 6.402 − 2 = 4.402.
        /// </summary>
        public readonly static Vector3 LeftHopPoint = new Vector3(2f, 0, -9);
        public readonly static Vector3 RightHopPoint = new Vector3(4.402f, 0, -9);
        /// <summary>
        /// Resolves to (3.201, 0, -5.494).
        /// </summary>
        public readonly static Vector3 HumanPlayerSelectionStandingPoint = new Vector3(CourtCenterX, 0, CourtCenterZ);
        public const float CenterXZFuzzyLimit = 0.5f;
        public const float TurnSmoothing = 3f;
        public const float T_MediumHeightForehand = 0.375f;
        public const float T_MediumHeightBackhand = 0.33f;
        public const float T_FrontHookForehand = 0.18f;
        public const float T_FrontHookBackhand = 0.5f;
		public const float T_StandingPoseMediumHeightForehand01 = 1.16f;
        public const float T_StandingPoseMediumHeightBackhand01 = 1.25f;
        public const float T_StandingPoseMediumHeightForehand02 = 0.5f;
        public const float T_StandingPoseMediumHeightBackhand02 = 0.5416f;
        public const float T_StandingPoseMediumHeightForehand03 = 0.5f;
        public const float T_StandingPoseMediumHeightBackhand03 = 0.5f;
        public const float T_StandingHitMediumHeightForehand01 = 0.14f; 
        public const float T_StandingHitMediumHeightBackhand01 = 0.22f;
        public const float T_StandingHitMediumHeightForehand02 = 0.125f;
        public const float T_StandingHitMediumHeightBackhand02 = 0.083f;
        public const float T_StandingHitMediumHeightForehand03 = 0.625f;
        public const float T_StandingHitMediumHeightBackhand03 = 0.5416f;
		public const float HumanPlayerMinHitAngleY = 5f;
        public const float HumanPlayerMaxHitAngleY = 18f;
        public const float HumanPlayerMinServeHitAngleY = 0f;
        public const float HumanPlayerMaxServeHitAngleY = 20f;
        public const float TimeToHitFrontWallInCaseOfDirectHit = 0.2f;
        public const float TimeToHitFrontWallInCaseOfInDirectHit = 0.3f;
        public const float TimeToHitSideWallInCaseOfBoastHit = 0.2f;
        public const float TimeToHitFirstWallForServe = 0.5f;
        public const float TimeToHitFirstWallDecreaseThreshold = 8f;
        public const float MaxSideWallBoastHitHeight = 2.13f;
        public const float MaxIndirectHitHeight = 3.57f;
        public const float TimeToServe = 1.5f;
        public const float TimeToHop = 0.6f;
        public const float ServeStartPositionDelta = 1f;
        public const float ServeTargetRectThreshold = 1f;
        public const float JoystickMaxThrust = 3f;
		public const float MinIELoss = 5.0f;
        public const float OverallEnergyUpdateInterval = 6.0f;
        public const float InstantEnergyLimitingPercentage = 50.0f;
        public const float PowerMeterDefault = 0.5f;
        public const float PowerMeterMax = 1f;
        public const float PowerIncrement = 0.7f;
        public const float SafeDistance = 1;
        public const float TimeToRestartRally = 2.5f;
		public const int TOTAL_CHARACTERS = 16;
		/// <summary>
		/// The explicit values let ints 0 and 1 be cast straight to these members.
		/// </summary>
		public enum MenuType { MAIN_MENU = 0, PLAYER_SELECTION = 1 }
		public const float MainMenuScreenCamFOV = 70f;
        public const float PlayerSelectionScreenCamFOV = 40f; 
		/// <summary>
		/// A value type, so reading an element of DifficultySelectionRanges gives a copy, and
		/// changing that copy leaves the array unchanged.
		/// </summary>
		public struct DifficultyAdjust
        {
            public float min, max, secondsToBecomeInsane, secondsToStayInsane;
        }
        public readonly static Vector3 MainMenuScreenCamPos = new Vector3(-5, 3, -15);
        public readonly static Vector3 MainMenuScreenCamOrientation = new Vector3(0, 45, 0);
        public readonly static Vector3 PlayerSelectionScreenCamPos = new Vector3(CourtCenterX, 1.7f, -10f);
        public readonly static Vector3 PlayerSelectionScreenCamOrientation = new Vector3(10, 0, 0);
        public readonly static Vector3 GameStartMainCamPos = new Vector3(CourtCenterX, 2, -10f);
        public readonly static Vector3 GameStartMainCamOrientation = new Vector3(8.721344f, 0, 0);
        public readonly static Vector3 GameOverMainCamPos = new Vector3(14.25162f, 1.761404f, -6.456645f);
        public readonly static Vector3 GameOverMainCamOrientation = new Vector3(0, 270, 0);
        /// <summary>
        /// Must equal StadiumNames.Length (5). Nothing in the code ties the two together.
        /// </summary>
        public const int TotalStadiums = 5;
        public readonly static string[] StadiumNames = new string[]
                        { "Location 1", "Location 2", "Location 3", "Location 4", "Location 5" };
        public const float ActualPlayerBaseBoundingCircleRadius = 0.6f;
        public const float PlayerBaseBoundingCircleRadius = 1f;
        /// <summary>
        /// These three derive from PlayerBaseBoundingCircleRadius (1), giving 2, 3 and 3.
        /// ActualPlayerBaseBoundingCircleRadius does not feed into them.
        /// </summary>
        public const float PreventCollisionRunDistance = PlayerBaseBoundingCircleRadius * 2;
        public const float SafeXDistance = PlayerBaseBoundingCircleRadius * 3f;
        public const float SafeZDistance = PlayerBaseBoundingCircleRadius * 3f;
        /// <summary>
        /// Five contiguous bands: each min equals the previous max, and the last max is
        /// float.MaxValue, so every value from 0 upward lands in some band. Going up the bands,
        /// secondsToBecomeInsane drops by 5 (25 to 5) and secondsToStayInsane rises by 5 (10 to
        /// 30). Boundary values such as 40000 sit in two bands, and which one applies depends on
        /// the caller's comparison.
        /// </summary>
        public readonly static DifficultyAdjust[] DifficultySelectionRanges = new DifficultyAdjust[]
            {
                new DifficultyAdjust(){min = 0, max = 40000, secondsToBecomeInsane = 25f, secondsToStayInsane=10f},
                new DifficultyAdjust(){min = 40000, max = 80000, secondsToBecomeInsane = 20f, secondsToStayInsane=15f},
                new DifficultyAdjust(){min = 80000, max = 120000, secondsToBecomeInsane = 15f, secondsToStayInsane=20f},
                new DifficultyAdjust(){min = 120000, max = 160000, secondsToBecomeInsane = 10f, secondsToStayInsane=25f},
                new DifficultyAdjust(){min = 160000, max = float.MaxValue, secondsToBecomeInsane = 5f, secondsToStayInsane=30f}
            };
		public const int MaxMatchPoints = 11;
        public const int DecisiveMatchPointScore = 2;
        public const float TimeGapForStarsRender = 0.3f;
        public const int ScoreandBonusRenderIncrement = 10;
        public const int RewardScoreRenderIncrement = 2;
        public const int SupportedShotTypes = 5;
        public const float CenterXJoystickAnchor = 0.125f;
        public const float CenterYJoystickAnchor = 0.1875f;
        public const float JoystickFrameWidth = 0.2f;
        public const int GameControlsUnusedAlpha = 30;
		/// <summary>
		/// An alias of ServeTargetRectThreshold (1), so it changes whenever that value does.
		/// </summary>
		public const float NonServerStandingRectThreshold = ServeTargetRectThreshold;
		public const float LookAtSmooth = 2f;
		/// <summary>
		/// Uses the same {start, end} form as the run bands. 70..110 lies inside ForwardRunRange
		/// (65..115).
		/// </summary>
		public readonly static float[] ForwardBallPickRange = new float[] { 70, 110 };
		public const float InAirTimeThresholdForVolleyHit = 0.45f;
		public readonly static float[] InAirHeightThresholdForVolleyHit = new float[] { 0.45f, 1.2f };
		public const float BallColliderRadius = 0.05f;
		public const float FrontWallLowHitHeightCorrectionThreshold = 0.9133f;
		public const float FrontWallHighHitHeightCorrectionThreshold = 3.64f;
		/// <summary>
		/// These are {low, high} pairs, and each Adjust field below is high − low: 18 − 15 = 3 and
		/// 28 − 25 = 3 for hits, 19 − 17 = 2 and 22 − 20 = 2 for serves.
		/// </summary>
		public readonly static float[] MinHitPower = new float[] { 15, 18 };
        public readonly static float[] MaxHitPower = new float[] { 25, 28 };
        /// <summary>
        /// Static initialisers run top to bottom. These fields read the arrays above, so the arrays
        /// must stay declared first; otherwise they would still be null and type initialisation
        /// would throw.
        /// </summary>
        public readonly static float MinHitPowerAdjust = (MinHitPower[1] - MinHitPower[0]);
        public readonly static float MaxHitPowerAdjust = (MaxHitPower[1] - MaxHitPower[0]);
        public readonly static float[] MinServeHitPower = new float[] { 17, 19 };
        public readonly static float[] MaxServeHitPower = new float[] { 20, 22 };
        public readonly static float MinServeHitPowerAdjust = (MinServeHitPower[1] - MinServeHitPower[0]);
        public readonly static float MaxServeHitPowerAdjust = (MaxServeHitPower[1] - MaxServeHitPower[0]);
		
		public readonly static float[] FrontWallLowHitTimeCorrection = new float[] { 1.1f, 1.3f };
		public readonly static float[] FrontWallHighHitTimeCorrection = new float[] { 0.1f, 0.3f };
		public readonly static float[] FrontWallHitTimeAdjustment = new float[] { 0.3f, 1f };
		public readonly static float[] FirstWallHitTimeAdjustment = new float[] { 0.7f, 1f };
		public readonly static float[] FrontWallServeHitTimeAdjustment = new float[] { 0.75f, 1f };
		public const float TimeGapForScorePlay = 0.5f;
		public const float TimeGapForWinLoseAudioPlay = 0.5f;
		public const float TimeGapForServeAudioPlay = 0.5f;
		public const int OnLoseRewardForVideoAd = 150;
		public const int OnWinRewardMultiplierForVideoAd = 2;
		public const float TimeOutForLogoScene = 1.5f;
		/// <summary>
		/// Neither const nor readonly, so these are global state that starts at 0 and can be
		/// changed from anywhere.
		/// </summary>
		public static float t1 = 0;
		public static float t2 = 0;
		public const float MinBallHitHeight = 0.0f;
		public const float MaxBallHitHeight = 1.6f;
		public const float MinBallServeHitHeight = 0.0f;
		public const float MaxBallServeHitHeight = 4.0f;
		public const float ValidFrontWallDistancePercentage = 1.2f;
		public const float AutoServeAngle = 20f;
		public const float FinalLandingPosRadiusAdjust = 1.0f;
		public const int NormalRewardForVideoAd = 150;
		public const int MaxNormalVideoAdRewardsPerSession = 5;

		/// <summary>
		/// The only constructor is private, so no instances can be created outside the class.
		/// </summary>
		private GameConstants()
		{
		}
    }   
}
