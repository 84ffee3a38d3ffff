/*
 * Ballistic and steering helpers for the squash ball and players. Ball flight is treated as a
 * projectile under gravity GameConstants.G: ground position follows p + v t and height follows y +
 * vy t − (G/2) t², and several methods solve that for the time a given height is reached.
 * GetRunSpeedAndInterceptionPoint decides, partly at random, between a volley and a shot after the
 * floor bounce, handing the latter to its private overload. Results come back through ref
 * parameters, which paths that skip them leave untouched. InterceptTheBall solves a quadratic for
 * when a maximum-speed run plus reach meets the ball.
 */
using UnityEngine;
using AssemblyCSharp;

namespace SquashUtils {
	public static class PhysicUtils {

		/// <summary>
		/// Scales the incoming velocity by Bounce_Damping before mirroring it about FaceNormal, so
		/// each bounce keeps that fraction of speed; Vector3.Reflect expects FaceNormal to be unit
		/// length.
		/// </summary>
		public static Vector3 BounceFromPlane( Vector3 InitialVelocity, Vector3 FaceNormal )
		{
			return Vector3.Reflect( InitialVelocity*GameConstants.Bounce_Damping, FaceNormal );
		}

		public static Vector3 CalculateFloorBouncePoint( Vector3 VFBall, Vector3 FPos )
		{
			float h		=	FPos.y;
			// Positive root of h + vy t − (G/2) t² = 0, the moment the ball reaches y = 0; e.g. G
			// = 10, h = 5, vy = 0 gives t = sqrt(100)/10 = 1.
			float t	=	( VFBall.y + Mathf.Sqrt(VFBall.y * VFBall.y + 2.0f * GameConstants.G * h) ) / GameConstants.G;
			float Tx	=	FPos.x + VFBall.x * t;
			float Tz	=	FPos.z + VFBall.z * t;
			
			return new Vector3( Tx, 0.0f, Tz );
		}

		public static Vector3 Get3DDirection(Vector3 startPos, Vector3 endPos)
		{
			Vector3 d = endPos-startPos;		
			// Yaw angle in radians whose tangent is the x offset over the start height; the z
			// offset does not enter.
			float alpha = Mathf.Atan(d.x/(startPos.y));
			Vector3 dir = Vector3.forward;
			dir = Quaternion.AngleAxis((alpha * GameConstants.RadiansToDegreesMultiplier), Vector3.up) * dir;
			return dir;
		}

		// Lower height interception will have higher chance of getting away
		public static Vector3 AdjustYHitDirection(Vector3 hitDir, float heightAtIntercept)
		{
			// Linear interpolation: height 0 gives the max angle and MaxBallHitHeight gives the
			// min angle, with no clamp. With max 30, min 10 and max height 2, a hit at height 1
			// gives 20 degrees.
			float angleOffsetY = GameConstants.HumanPlayerMaxHitAngleY - ((GameConstants.HumanPlayerMaxHitAngleY - GameConstants.HumanPlayerMinHitAngleY) * (heightAtIntercept / GameConstants.MaxBallHitHeight ));
			// A negative angle about world right tilts a forward-pointing vector upward.
			hitDir = Quaternion.AngleAxis(-angleOffsetY, Vector3.right) * hitDir;
			return hitDir;
		}

		// Lower height interception will have higher chance of getting away
		public static Vector3 AdjustYServeHitDirection(Vector3 hitDir, float heightAtIntercept)
		{
			// Same interpolation as AdjustYHitDirection, using the serve angle range and serve
			// height limit.
			float angleOffsetY = GameConstants.HumanPlayerMaxServeHitAngleY - ((GameConstants.HumanPlayerMaxServeHitAngleY - GameConstants.HumanPlayerMinServeHitAngleY) * (heightAtIntercept / GameConstants.MaxBallServeHitHeight ));
			hitDir = Quaternion.AngleAxis(-angleOffsetY, Vector3.right) * hitDir;
			return hitDir;
		}

		// Straight hits will have more predictable, early hits, but will it will arrive far away from bot
		public static float AdjustHitPowerForStraightHit(float timeToFirstWall)
		{
			float difficulty = (GameDifficultySettings.Instance.GameDifficulty/100.0f);
			// GameDifficulty/100 blends from element [1] at 0 to element [0] at 1; e.g. {0.8, 1.2}
			// at difficulty 50 gives 1.2 − 0.4·0.5 = 1.0.
			float multiplier =  GameConstants.FrontWallHitTimeAdjustment[1] - (GameConstants.FrontWallHitTimeAdjustment[1] - GameConstants.FrontWallHitTimeAdjustment[0])*difficulty;
			return timeToFirstWall * multiplier;
		}

		public static float AdjustHitPowerForIndirectHit(float timeToFirstWall)
		{
			float difficulty = (GameDifficultySettings.Instance.GameDifficulty/100.0f);
			float multiplier =  GameConstants.FirstWallHitTimeAdjustment[1] - (GameConstants.FirstWallHitTimeAdjustment[1] - GameConstants.FirstWallHitTimeAdjustment[0])*difficulty;
			return timeToFirstWall * multiplier;
		}

		public static float AdjustHitPowerForServe(float timeToFirstWall)
		{
			// A uniform random weight in [0, 1] replaces difficulty, so serve timing varies
			// between the two adjustment ends.
			float awkwardHitProb = UnityEngine.Random.Range(0.0f,1.0f);
			float multiplier =  GameConstants.FrontWallServeHitTimeAdjustment[1] - (GameConstants.FrontWallServeHitTimeAdjustment[1] - GameConstants.FrontWallServeHitTimeAdjustment[0])*awkwardHitProb;
			return timeToFirstWall * multiplier;
		}

		public static Vector3 GetRandomLandingPos(Rect targetRect){
			// Rect x and y map to world x and z; the position lies on the floor at y = 0.
			float _randomX = UnityEngine.Random.Range( targetRect.xMin, targetRect.xMax );
			float _randomZ = UnityEngine.Random.Range( targetRect.yMin, targetRect.yMax );
			return new Vector3( _randomX, 0.0f, _randomZ );
		}

		public static Vector3 GetRandomStandingPosition(Rect standingRect){
			// Shrinks the rect by NonServerStandingRectThreshold on every side, keeping the chosen
			// point that far from its edges.
			return GetRandomLandingPos (new Rect (){ xMin = standingRect.xMin + GameConstants.NonServerStandingRectThreshold, xMax = standingRect.xMax - GameConstants.NonServerStandingRectThreshold, yMin = standingRect.yMin + GameConstants.NonServerStandingRectThreshold, yMax = standingRect.yMax - GameConstants.NonServerStandingRectThreshold});
		}

		/// <summary>
		/// Spring-damper steering toward newPosition on the XZ plane; it adds force on each call
		/// rather than setting position, so it converges only when called repeatedly.
		/// </summary>
		public static void MovePlayerTo ( Rigidbody rigidbody, Vector2 newPosition)
		{
			Vector2 currentPosition = new Vector2(rigidbody.position.x, rigidbody.position.z);
			Vector2 desiredDirection = currentPosition - newPosition;
			//--- Seek ---
			Vector2 force = -GameConstants.SpringConstant * desiredDirection;
			//--- Damping force ---
			float r = 2 * Mathf.Sqrt(rigidbody.mass*GameConstants.SpringConstant);
			// The coefficient 2·sqrt(m·k) is the critical damping value for a mass-spring, so the
			// body settles without oscillating; only horizontal velocity is damped.
			Vector2 velocity  = new Vector2(rigidbody.velocity.x, rigidbody.velocity.z);
			Vector2 dampingForce = -r * velocity;

			Vector2 acceleration =  force + dampingForce;
			rigidbody.AddForce(acceleration.x, 0.0f, acceleration.y);
		}

		/// <summary>
		/// Prefers a volley only when allowed, kept by a random draw, airborne long enough, peaking
		/// high enough and intercepted within the allowed court depth. Every other path falls back
		/// to the bounce-based overload, which leaves willPlayVolley unchanged.
		/// </summary>
		public static void GetRunSpeedAndInterceptionPoint(Rigidbody rigidbody, Vector3 bounceLocation, float timeToFloorBounce, bool timeToFloorBounceIsTotal, float timeToLeaveLastWall, Vector3 futurePos, Vector3 futureVelocity, Vector3 ballVelocityAfterNextFloorBounce, bool canPlayVolley, ref float DesiredRunSpeed, ref float TimeToReach, ref Vector2 Pb_at_tIntercept, ref float height_at_tIntercept, ref bool willPlayVolley)
		{
			// See if we can play volley, in that case we can take advantage of future bounces
			// but just do it about two thirds of the times
			if( canPlayVolley )
			{
				// The integer Random.Range excludes its upper bound, giving 0, 1 or 2; the even
				// results 0 and 2 keep the volley, two chances in three.
				int coinTossResult = UnityEngine.Random.Range(0, 3);
				if( coinTossResult%2 == 0 )
					canPlayVolley = true;
				else
					canPlayVolley = false;
			}

			if( canPlayVolley )
			{
				float currentOnBoardTimeToBounce = 0.0f;
				// When timeToFloorBounce includes wall travel, subtracting timeToLeaveLastWall
				// leaves only the flight starting at futurePos.
				if(timeToFloorBounceIsTotal)
					currentOnBoardTimeToBounce = timeToFloorBounce - timeToLeaveLastWall;
				else
					currentOnBoardTimeToBounce = timeToFloorBounce;

				Vector2 stageCoordinates = Vector2.zero; stageCoordinates.Set (rigidbody.position.x, rigidbody.position.z);
				if(	currentOnBoardTimeToBounce >= GameConstants.InAirTimeThresholdForVolleyHit )
				{
					float timeToMaxY = futureVelocity.y / GameConstants.G; // Y = Vsin(Theta)t - 0.5*g*t*t ; YDot = 0 => t = Sin(Theta)/g
					// Peak height equals y + vy²/(2G); e.g. y = 1, vy = 4, G = 10 gives 1.8.
					float yMaxHeight = futurePos.y + futureVelocity.y*timeToMaxY - GameConstants.GBy2*timeToMaxY*timeToMaxY ;
					// A ball peaking below the lower threshold is too low to volley, so the bounce
					// path is used.
					if( yMaxHeight > GameConstants.InAirHeightThresholdForVolleyHit[0] )
					{
						float tBall = 0.0f;
						// Above the upper threshold the ball passes through the whole band, so a
						// time is drawn between its two descent crossings.
						if( yMaxHeight > GameConstants.InAirHeightThresholdForVolleyHit[1] )
						{
							// We can check between heights 
							// If we are near Tin-Line height 0.45 we will wait for other bounce, 
							// If we are near Front Court height 1.6 we will play volley right-away
							float volleyTimeFor1_6f = (futureVelocity.y + Mathf.Sqrt( futureVelocity.y*futureVelocity.y + 2.0f*GameConstants.G*(futurePos.y - GameConstants.InAirHeightThresholdForVolleyHit[0]) ))/GameConstants.G;
							// Each time is the later root of y + vy t − (G/2) t² = h, when the
							// falling ball passes h; the higher threshold [1] is crossed first, so
							// it bounds the draw from below.
							float volleyTimeFor0_45f = (futureVelocity.y + Mathf.Sqrt( futureVelocity.y*futureVelocity.y + 2.0f*GameConstants.G*(futurePos.y - GameConstants.InAirHeightThresholdForVolleyHit[1]) ))/GameConstants.G;
							tBall = UnityEngine.Random.Range( volleyTimeFor0_45f, volleyTimeFor1_6f );
						}
						else
						{
							// We are in-between, so play volley hit directly
							float volleyTimeFor1_6f = (futureVelocity.y + Mathf.Sqrt( futureVelocity.y*futureVelocity.y + 2.0f*GameConstants.G*(futurePos.y - GameConstants.InAirHeightThresholdForVolleyHit[0]) ))/GameConstants.G;
							// The peak lies between the thresholds, so the moment the ball falls
							// back through the lower threshold is used.
							tBall = volleyTimeFor1_6f;
						}

						// TimeToReach shares timeToFloorBounce's origin, so wall travel is added
						// back when that time was total.
						if ( timeToFloorBounceIsTotal )
							TimeToReach = timeToLeaveLastWall + tBall;
						else
							TimeToReach = tBall;
						
						Pb_at_tIntercept.Set( futurePos.x + futureVelocity.x*tBall, futurePos.z + futureVelocity.z*tBall );
						// The y of this Vector2 holds world z; interceptions beyond CourtCenterZ
						// times ValidFrontWallDistancePercentage are refused for a volley.
						if( Pb_at_tIntercept.y > GameConstants.CourtCenterZ * GameConstants.ValidFrontWallDistancePercentage )
						{
							GetRunSpeedAndInterceptionPoint( rigidbody, bounceLocation, timeToFloorBounce, ballVelocityAfterNextFloorBounce, ref DesiredRunSpeed, ref TimeToReach, ref Pb_at_tIntercept, ref height_at_tIntercept );
						}
						else
						{
							Vector2 dist = Pb_at_tIntercept - stageCoordinates;
							DesiredRunSpeed = dist.magnitude / TimeToReach;
							height_at_tIntercept = futurePos.y + futureVelocity.y*tBall - GameConstants.GBy2*tBall*tBall ;
							willPlayVolley = true;
						}
					}
					else
					{
						GetRunSpeedAndInterceptionPoint( rigidbody, bounceLocation, timeToFloorBounce, ballVelocityAfterNextFloorBounce, ref DesiredRunSpeed, ref TimeToReach, ref Pb_at_tIntercept, ref height_at_tIntercept );
					}
				}
				else
				{
					GetRunSpeedAndInterceptionPoint( rigidbody, bounceLocation, timeToFloorBounce, ballVelocityAfterNextFloorBounce, ref DesiredRunSpeed, ref TimeToReach, ref Pb_at_tIntercept, ref height_at_tIntercept );
				}
			}
			else
			{
				GetRunSpeedAndInterceptionPoint( rigidbody, bounceLocation, timeToFloorBounce, ballVelocityAfterNextFloorBounce, ref DesiredRunSpeed, ref TimeToReach, ref Pb_at_tIntercept, ref height_at_tIntercept );
			}
		}

		/// <summary>
		/// Targets a random moment on the rising part of the post-bounce arc. If that point lies
		/// outside CourtRect, the flight is projected on with
		/// AIUtils.LookAheadVelocity_BeforeFloorBounce and the target moves to halfway through the
		/// following fall.
		/// </summary>
		private static void GetRunSpeedAndInterceptionPoint( Rigidbody rigidbody, Vector3 bounceLocation, float timeToFloorBounce, Vector3 ballVelocityAfterNextFloorBounce, ref float DesiredRunSpeed, ref float TimeToReach, ref Vector2 Pb_at_tIntercept, ref float height_at_tIntercept )
		{
			float timeToMaxY = ballVelocityAfterNextFloorBounce.y / GameConstants.G; // Y = Vsin(Theta)t - 0.5*g*t*t ; YDot = 0 => t = Sin(Theta)/g

			// The draw falls between a quarter of the time to peak and the peak itself; e.g. vy =
			// 5, G = 10 gives [0.125, 0.5].
			float tBall = UnityEngine.Random.Range( timeToMaxY/4.0f, timeToMaxY );
			float tTotal = timeToFloorBounce + tBall;
			// Guards the speed division; with a zero total, no output is written and the caller's
			// values remain.
			if (tTotal == 0)
				return;

			Vector2 Pb = Vector2.zero; Pb.Set(bounceLocation.x + ballVelocityAfterNextFloorBounce.x*tBall, bounceLocation.z + ballVelocityAfterNextFloorBounce.z*tBall);

			Vector2 Pp = Vector2.zero; Pp.Set( rigidbody.position.x, rigidbody.position.z );
			if ( GameConstants.CourtRect.Contains( Pb ) ) {
				Vector2 magnitude2d = Pb - Pp;
				DesiredRunSpeed = magnitude2d.magnitude /  tTotal;
				TimeToReach = tTotal;
				Pb_at_tIntercept = Pb;
				// Height is measured from the bounce at floor level, so no starting height is
				// added.
				height_at_tIntercept = (ballVelocityAfterNextFloorBounce.y*tBall - GameConstants.GBy2*tBall*tBall);
			}
			else
			{
				Vector3 projectedBallVelocity = ballVelocityAfterNextFloorBounce;
				Vector3 projectedBounceLocation  = bounceLocation;
				float timeToFirstHardWall = 0; float timeToLeaveLastHardWall = 0.0f;
				// Updates the projected velocity, location and wall times by reference; the rest
				// of this branch reads them.
				AIUtils.LookAheadVelocity_BeforeFloorBounce(ref projectedBallVelocity, ref projectedBounceLocation, ref timeToFirstHardWall, ref timeToLeaveLastHardWall);
				float tBall_y = projectedBounceLocation.y;

				float tBall_x = (projectedBallVelocity.y + Mathf.Sqrt( projectedBallVelocity.y * projectedBallVelocity.y + 2.0f * GameConstants.G * tBall_y ) )/GameConstants.G;
				// The fall time from the projected height to the floor is halved, so the target
				// sits mid-flight.
				tBall_x /= 2.0f;

				// The total stacks the time to the first bounce, the travel off the last wall and
				// the half flight.
				TimeToReach = timeToFloorBounce + timeToLeaveLastHardWall + tBall_x;
				Pb_at_tIntercept.Set( projectedBounceLocation.x + projectedBallVelocity.x*tBall_x, projectedBounceLocation.z + projectedBallVelocity.z*tBall_x );

			
				Vector2 magnitude2d = Pb_at_tIntercept - Pp;
				DesiredRunSpeed = magnitude2d.magnitude /  TimeToReach;
				height_at_tIntercept = tBall_y + projectedBallVelocity.y*tBall_x - GameConstants.GBy2*tBall_x*tBall_x;
			}
		}

		/// <summary>
		/// Aims where a player running at MaxPlayerRunSpeed s with reach L meets the ball sliding
		/// from the bounce point at XZ velocity W. Squaring |V + W t| = s t + L gives (W·W − s²) t²
		/// + 2(V·W − s L) t + (V·V − L²) = 0, encoded by A, B and C. Pb_at_tIntercept is written
		/// only when a usable root lands inside CourtRect.
		/// </summary>
		public static void InterceptTheBall( Rigidbody rigidbody, Vector3 bounceLocation, Vector3 ballVelocityAfterNextFloorBounce, ref Vector2 Pb_at_tIntercept )
		{
			Vector2 Pp = new Vector2(rigidbody.position.x, rigidbody.position.z);
			Vector2 Pb0 = new Vector2( bounceLocation.x, bounceLocation.z );

			// V points from the player to the bounce point; the target is later pulled back along
			// it by the reach.
			Vector2 V = Pb0 - Pp;
			Vector2 W  = new Vector2( ballVelocityAfterNextFloorBounce.x, ballVelocityAfterNextFloorBounce.z );

			float VW = Vector2.Dot(V, W);
			float VV = Vector2.Dot(V, V);
			float WW = Vector2.Dot(W, W);

			float maxRunSpeedSquared = GameConstants.MaxPlayerRunSpeed*GameConstants.MaxPlayerRunSpeed;

			// Reach from last position
			float hitLengthSquared = GameConstants.PlayerHitLength*GameConstants.PlayerHitLength;
			float maxRunSpeedTimesHitLength = GameConstants.MaxPlayerRunSpeed*GameConstants.PlayerHitLength;

			// Calculate A as a quardratic equation factor
			float A = WW - maxRunSpeedSquared;
			// Calculate B as a quardratic equation factor
			float B = 2.0f * ( VW - maxRunSpeedTimesHitLength );
			// Calculate C as a quardratic equation factor
			float C =  VV - (hitLengthSquared);

			// Determine the discriminant: d = B^2 - 4*A*C
			// Reference: http://www.mathsisfun.com/algebra/quadratic-equation.html
			float B2 = B*B;
			float det = B2 - 4.0f * A * C;

			// Negative discriminant: the ball never comes within reach, so the output keeps its
			// prior value.
			if ( det < 0.0f )
			{
				// No intersection
			}
			else if ( det > 0.0f ) 
			{
				// Two intersections
				float t1 = (-B + Mathf.Sqrt(B2 - 4.0f * A * C)) / ( 2.0f * A );
				float t2 = (-B - Mathf.Sqrt(B2 - 4.0f * A * C)) / ( 2.0f * A );
				// Both roots positive: the time comes from a speed maxK derived from the
				// coefficients rather than from either root.
				if( t1 > 0.0f ){
					if( t2 > 0.0f ){
						// Calculate the largest value of k to get t
						float maxK = Mathf.Sqrt ( ( 4.0f * WW * C - B2 ) / (4.0f*( VV - hitLengthSquared )) );
						float maxKSquare = maxK * maxK;

						float interceptBound = GameConstants.PlayerHitLength * maxK;
						float numer = 2.0f*( VW - interceptBound );

						// Vertex time −B'/(2A') of the quadratic rebuilt with maxK in place of the
						// run speed: B' = 2(VW − L·maxK) and A' = WW − maxK².
						float t = -numer / ( 2.0f * ( WW - maxKSquare ) );
						Vector2 Pb = Pb0 + W*t;
						if ( GameConstants.CourtRect.Contains( Pb ) ) {
							// The target stands one reach length short of the ball along V, not
							// along the player-to-ball line.
							Pb_at_tIntercept = Pb - V.normalized*GameConstants.PlayerHitLength;
						}
					}
					else
					{
						// Positive value
						Vector2 Pb = Pb0 + W*t1;
						if ( GameConstants.CourtRect.Contains( Pb ) ) {
							Pb_at_tIntercept = Pb - V.normalized*GameConstants.PlayerHitLength;
						}
					}
				}
				else
				{
					// Only t2 positive: if the ball's post-bounce peak time vy/G comes later than
					// t2, that peak moment is used instead.
					if( t2 > 0.0f ){
						float tb = (ballVelocityAfterNextFloorBounce.y / GameConstants.G);
						if ( tb > t2 ) { 
							Vector2 Pb = Pb0 + W*tb;
							if ( GameConstants.CourtRect.Contains( Pb ) ) {
								Pb_at_tIntercept = Pb - V.normalized*GameConstants.PlayerHitLength;
								float maxHeightFront = ballVelocityAfterNextFloorBounce.y*tb - GameConstants.GBy2*tb*tb;
								Debug.Log("Two Roots : Interception possible at maximum ball height " + maxHeightFront  + " after floor bounce" );
							}
						}
						else{
							Vector2 Pb = Pb0 + W*t2;
							if ( GameConstants.CourtRect.Contains( Pb ) ) {
								Pb_at_tIntercept = Pb - V.normalized*GameConstants.PlayerHitLength;
							}
						}
					}
				}
			}
			else
			{ 
				// One intersection
				float t1 = -B / ( 2.0f * A );
				// Zero discriminant: the single tangent time is used only when it lies in the
				// future.
				if( t1 > 0.0f ){
					Vector2 Pb = Pb0 + W*t1;
					if ( GameConstants.CourtRect.Contains( Pb ) ) {
						Pb_at_tIntercept = Pb - V.normalized*GameConstants.PlayerHitLength;
					}
				}
			}
		}
	}
}
