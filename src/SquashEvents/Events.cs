/*
 * Event types sent through EventRouter. Each class is a message whose type alone picks the
 * listeners, and the few with fields carry data the raiser fills in. EventRouter keys listeners by
 * the exact type argument passed to Raise, so a listener for the abstract Player_Returned_Ball
 * hears neither Human_Returned_Ball nor Bot_Returned_Ball. BouncePointPredictor therefore
 * subscribes to both concrete return types and handles them through their shared base.
 */
using UnityEngine;

namespace SquashEvents{

	/// <summary>
	/// Base of every event sent through SquashGenerics.EventRouter.
	/// </summary>
	public abstract class GameEvent{
	}

	// Notification/Status from ball

	public class Ball_Hit_Floor : GameEvent{
		/// <summary>
		/// The floor contact of the ball.
		/// </summary>
		public RaycastHit hit;

		public Ball_Hit_Floor(RaycastHit hit){
			this.hit = hit;
		}
	}

	/// <summary>
	/// Raised for every wall, the front wall included.
	/// </summary>
	public class Ball_Hit_Wall : GameEvent{
		/// <summary>
		/// The contact with the wall.
		/// </summary>
		public RaycastHit hit;

		public Ball_Hit_Wall(RaycastHit hit){
			this.hit = hit;
		}
	}

	public class Ball_Hit_FrontWall : GameEvent{
	}

	public class Ball_Hit_Player : GameEvent{
	}

	public class BallHitOutArea : GameEvent{
	}

	public class BallHitLeftBox : GameEvent{
	}

	public class BallHitRightBox : GameEvent{
	}

	public class BallHitFoulRegion : GameEvent{
	}

	public class InvalidServe : GameEvent{
	}

	/// <summary>
	/// A return by either player: where and how the ball was hit, and the ball's position and
	/// velocity looked ahead past the wall contacts before the floor bounce.
	/// </summary>
	public abstract class Player_Returned_Ball : GameEvent{
		/// <summary>
		/// Where the returning player struck the ball.
		/// </summary>
		public Vector3 hitPos;
		public Vector3 hitVelocity;
		/// <summary>
		/// After LookAheadVelocity_BeforeFloorBounce this is the last wall contact, or the hit
		/// point if the floor comes first. BouncePointPredictor flies the ball from here to the
		/// floor.
		/// </summary>
		public Vector3 futurePos;
		/// <summary>
		/// The velocity leaving that last wall contact.
		/// </summary>
		public Vector3 futureVelocity;
		/// <summary>
		/// Time to leave the front wall the first time. The look-ahead sets it only while it is
		/// still 0.0, so a value of zero means the front wall was not met.
		/// </summary>
		public float tFFrontWall;
		/// <summary>
		/// Grows by each wall flight the look-ahead adds.
		/// </summary>
		public float tF1;
		public float tF2;
		/// <summary>
		/// Number of wall contacts the look-ahead followed; the loop stops at 10.
		/// </summary>
		public int anticipatedWallHits;

		public Player_Returned_Ball(Vector3 hitPos, Vector3 hitVelocity, Vector3 futurePos, Vector3 futureVelocity,
		                            float tFFrontWall, float tF1, float tF2, int anticipatedWallHits){
			this.hitPos = hitPos;
			this.hitVelocity = hitVelocity;
			this.futurePos = futurePos;
			this.futureVelocity = futureVelocity;
			this.tFFrontWall = tFFrontWall;
			this.tF1 = tF1;
			this.tF2 = tF2;
			this.anticipatedWallHits = anticipatedWallHits;
		}
	}

	/// <summary>
	/// playerController is the server for a serve and may be null for other returns.
	/// </summary>
	public class Human_Returned_Ball : Player_Returned_Ball{
		public PlayerController playerController;
		/// <summary>
		/// Marks the return as a serve, in which case playerController is the server.
		/// </summary>
		public bool bServe;

		public Human_Returned_Ball(Vector3 hitPos, Vector3 hitVelocity, Vector3 futurePos, Vector3 futureVelocity,
		                           float tFFrontWall, float tF1, float tF2, int anticipatedWallHits,
		                           PlayerController playerController, bool bServe)
			: base(hitPos, hitVelocity, futurePos, futureVelocity, tFFrontWall, tF1, tF2, anticipatedWallHits){
			this.playerController = playerController;
			this.bServe = bServe;
		}
	}

	public class Bot_Returned_Ball : Player_Returned_Ball{
		public Bot_Returned_Ball(Vector3 hitPos, Vector3 hitVelocity, Vector3 futurePos, Vector3 futureVelocity,
		                         float tFFrontWall, float tF1, float tF2, int anticipatedWallHits)
			: base(hitPos, hitVelocity, futurePos, futureVelocity, tFFrontWall, tF1, tF2, anticipatedWallHits){
		}
	}

	public class Human_Started_Serve : GameEvent{
	}

	public class Bot_Started_Serve : GameEvent{
	}

	public class Human_Won_Rally : GameEvent{
	}

	public class Human_Lost_Rally : GameEvent{
	}

	public class Human_To_Serve_Next : GameEvent{
		/// <summary>
		/// Selects the right service box when true.
		/// </summary>
		public bool bServeFromTheRighServiceBox;

		public Human_To_Serve_Next(bool bServeFromTheRighServiceBox){
			this.bServeFromTheRighServiceBox = bServeFromTheRighServiceBox;
		}
	}

	public class Bot_To_Serve_Next : GameEvent{
		public bool bServeFromTheRighServiceBox;

		public Bot_To_Serve_Next(bool bServeFromTheRighServiceBox){
			this.bServeFromTheRighServiceBox = bServeFromTheRighServiceBox;
		}
	}

	// Notification/Status from the players

	public class Ball_InRangeOf_Bot : GameEvent{
	}

	public class Ball_OutOfRangeOf_Bot : GameEvent{
	}

	public class Ball_InRangeOf_Human : GameEvent{
	}

	public class Ball_OutOfRangeOf_Human : GameEvent{
	}

	public class Time_To_Release_The_Ball : GameEvent{
	}

	public class Forward_Run_Foot_Hit_Ground : GameEvent{
	}

	public class Trigger_Direct_Chase : GameEvent{
	}

	public class Trigger_Hit_Pose : GameEvent{
	}

	public class Do_Avoidance : GameEvent{
	}

	public class Players_Collided : GameEvent{
	}

	public class InterceptionPoint_ForHuman_Calculated : GameEvent{
		/// <summary>
		/// A court point (x, z); SequentialPredictionController sorts it into a region by comparing
		/// it with CourtCenterX and CourtCenterZ.
		/// </summary>
		public Vector2 interceptionPoint;

		public InterceptionPoint_ForHuman_Calculated(Vector2 interceptionPoint){
			this.interceptionPoint = interceptionPoint;
		}
	}

	// GameUI Notifications

	public class Screen_Fade_In_Complete : GameEvent{
	}

	public class Screen_Fade_Out_Complete : GameEvent{
	}

	public class Star1Done : GameEvent{
	}

	public class Star2Done : GameEvent{
	}

	public class Star3Done : GameEvent{
	}

	public class Move_To_StadiumSelect_View_Done : GameEvent{
	}

	public class Rewarded_Ad_Complete : GameEvent{
	}

}
