/*
 * Ball-prediction helpers test whether the predicted floor bounce lies outside the court
 * rectangle, and then pass the ball state by ref to a wall-bounce step so the caller's values
 * change in place. Hit solvers return the racquet velocity that carries the ball from a hit point
 * to a landing point by a straight front-wall shot, a side-wall boast or an indirect route; each
 * non-straight solver falls back to the straight one when its checks fail. Avoidance helpers pick
 * run targets that keep the player's circle clear of the moving opponent, and ChaseInitializer
 * turns an interception estimate into run speed and swing timing.
 */
using UnityEngine;
using AssemblyCSharp;

namespace SquashUtils
{
    public static partial class AIUtils
    {
        /*
         * prerequisites: 
         * - t of unknown wall bounce as tFFrontWall 
         * - t of floor bounce as t1
         * - anticipatedWallHits count so far
         */
        private static bool FindVelocityAfterUnknownWallBounceIfAny(ref Vector3 VFBall,
                                                                                   ref Vector3 FPos,
                                                                                   ref float tFFrontWall,
                                                                                   ref float tF1,
                                                                                   ref int anticipatedWallHits)
        {
            // Returns false and leaves every ref argument untouched when the predicted floor
            // bounce lands inside CourtRect; otherwise the wall-bounce step gets the same refs, so
            // its updates reach the caller, and the method returns true.
            Vector3 pf2 = PhysicUtils.CalculateFloorBouncePoint(VFBall, FPos); // candidate so far for the floor-bounce position
            // CourtRect is a 2D rectangle, so world z goes into the Vector2's y slot and height is
            // ignored.
            Vector2 xzd = new Vector2(pf2.x, pf2.z);
            // inside the court ... no side/front wall bounce
            if (GameConstants.CourtRect.Contains(xzd))
                return false;
            // side- or front-wall bounce after floor bounce
            FindVelocityAfterWallBounceByDroppingVelocityY(ref VFBall, ref FPos, ref tFFrontWall, ref tF1, ref anticipatedWallHits);

            return true;
        }

        /*
        * hit - the collider found in the path of the ball's future velocity
        * */
        private static bool FindVelocityAfterKnownWallBounceIfAny(ref Vector3 VFBall,
                                                                                 ref Vector3 FPos,
                                                                                 ref float tFFrontWall,
                                                                                 ref float tF1,
                                                                                 ref int anticipatedWallHits,
                                                                                 RaycastHit hit)
        {
            // Same inside-the-court test as the unknown-wall variant, but the wall contact is the
            // caller's RaycastHit instead of one found by a level linecast.
            Vector3 pf2 = PhysicUtils.CalculateFloorBouncePoint(VFBall, FPos); // candidate so far for the floor-bounce position
            Vector2 xzd = new Vector2(pf2.x, pf2.z);
            // inside the court ... no side/front wall bounce
            if (GameConstants.CourtRect.Contains(xzd))
                return false;
            // side- or front-wall bounce after floor bounce
            FindVelocityAfterWallBounce(ref VFBall,
                                        ref FPos,
                                        ref tFFrontWall,
                                        ref tF1,
                                        ref anticipatedWallHits,
                                        hit);

            return true;
        }

        /// <summary>
        /// Finds the wall for the unknown case by ignoring vertical motion, then hands the cast's
        /// hit to FindVelocityAfterWallBounce with the same ref arguments.
        /// </summary>
        private static void FindVelocityAfterWallBounceByDroppingVelocityY(ref Vector3 VFBall, ref Vector3 FPos, ref float tFFrontWall, ref float tF1, ref int anticipatedWallHits)
        {
            // Dropping y makes the cast run level along the ball's horizontal heading from FPos; a
            // zero horizontal velocity normalizes to zero, giving a cast of no length.
            Vector3 Vdrop = new Vector3(VFBall.x, 0.0f, VFBall.z);
            Vector3 FPos2 = FPos + (Vdrop.normalized * GameConstants.PredictorRayLength);

            // Limits the cast to layer 13, the single bit set in this mask.
            int wallLayerMask = 8192; // 1 << 13

            RaycastHit hit;
            Physics.Linecast(FPos, FPos2, out hit, wallLayerMask);

            FindVelocityAfterWallBounce(ref VFBall, ref FPos, ref tFFrontWall, ref tF1, ref anticipatedWallHits, hit);
        }


        /// <summary>
        /// Straight shot: vx and vz are chosen so that after t1 the ball has moved x_range_to_front
        /// along x and reached z = 0, the next leg's time t2 follows from Bounce_Damping, and vy
        /// lifts the ball to heightAt_t1 at t1. When that height is outside the low or high
        /// threshold, the result is replaced by a recursive re-solve with a randomly scaled t1.
        /// </summary>
        public static Vector3 DetermineHitVelocity_For_StraightFrontWallHit(Vector3 HitPos, float t1, Vector3 FinalLandingPos)
        {
            // Example: HitPos.x 2, HitPos.z 1, FinalLandingPos.x 6, FinalLandingPos.z 3 gives (12
            // - 2 + 6) / 4 = 4; when both z values are equal the result is just FinalLandingPos.x.
            // HitPos.z + FinalLandingPos.z must not be zero.
            float x_floor_front = (2.0f * HitPos.z * FinalLandingPos.x - HitPos.z * HitPos.x + FinalLandingPos.z * HitPos.x) / (HitPos.z + FinalLandingPos.z);
            // Midpoint of HitPos.x and x_floor_front; continuing the example, (2 + 4) / 2 = 3, so
            // x_range_to_front is 1 and x_range_to_back is 6 - 3 = 3.
            float x_float_back = (HitPos.x + x_floor_front) / 2.0f;
            float x_range_to_front = x_float_back - HitPos.x;
            float x_range_to_back = FinalLandingPos.x - x_float_back;
            // The remaining x range divided by the first leg's x speed (x_range_to_front / t1)
            // scaled by Bounce_Damping; with ranges 1 and 3, t2 = 3 * t1 / Bounce_Damping.
            float t2 = x_range_to_back * t1 / (x_range_to_front * GameConstants.Bounce_Damping);

            float startHeight = HitPos.y;
            float gT2 = GameConstants.G * t2;
            float rangeRatio = x_range_to_back / x_range_to_front;
            // Closed-form height at t1 built from startHeight, G, t1, t2 and Bounce_Damping; with
            // rangeRatio 3 the startHeight term contributes 6h / 8 = 0.75h.
            float heightAt_t1 = (gT2 * t2 + gT2 * t1 * GameConstants.Bounce_Damping + 2.0f * startHeight * rangeRatio) / (2.0f * (rangeRatio + 1.0f));

            float zrange_to_back = -HitPos.z;
            float vx = x_range_to_front / t1;
            float vz = zrange_to_back / t1;
            float heightGain = heightAt_t1 - HitPos.y;
            // From y(t1) = y0 + vy*t1 - G*t1*t1/2 solved for vy, with G positive downward; e.g.
            // heightGain 1, G 9.8, t1 0.5 gives vy = (2 + 2.45) / 1 = 4.45.
            float vy = (2.0f * heightGain + GameConstants.G * t1 * t1) / (2.0f * t1);
            Vector3 velocity = Vector3.zero;
            velocity.Set(vx, vy, vz);

            // A low contact height triggers a full re-solve with t1 multiplied by a random factor
            // from FrontWallLowHitTimeCorrection, and whatever that call returns is returned, so
            // it may recurse again.
            if (heightAt_t1 < GameConstants.FrontWallLowHitHeightCorrectionThreshold) // hitting low - velocity readjustment to increase point height is needed
            {
                velocity = DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1 * UnityEngine.Random.Range(GameConstants.FrontWallLowHitTimeCorrection[0], GameConstants.FrontWallLowHitTimeCorrection[1]), FinalLandingPos);
                return velocity;
            }
            if (heightAt_t1 > GameConstants.FrontWallHighHitHeightCorrectionThreshold) // need to hit high - velocity readjustment to reduce point height from being very high is needed
            {
                // Too high a contact height scales t1 by a random factor from
                // FrontWallHighHitTimeCorrection; a non-positive scaled time keeps the uncorrected
                // velocity instead of re-solving.
                var t1AdjustFactor = t1 * UnityEngine.Random.Range(GameConstants.FrontWallHighHitTimeCorrection[0], GameConstants.FrontWallHighHitTimeCorrection[1]);
                if (t1AdjustFactor > 0.0f)
                    velocity = DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1AdjustFactor, FinalLandingPos);

                return velocity;
            }

            return velocity;
        }


        // calculates for Player 1 target landing points on court ... i.e. z &gt; 0
        public static  Vector3 DetermineHitVelocity_For_SideWall1BoastHit(Vector3 HitPos, float t1, Vector3 FinalLandingPos)
        {
            // Boast whose first leg drives x to 0 in t1 (vx = -HitPos.x / t1). It is used only
            // when x_sideWall_intersection lies strictly between HitPos.z and 0 and heightAt_t1
            // stays below MaxSideWallBoastHitHeight; if either check fails, the straight solver is
            // called with the same arguments.
            float a = HitPos.x * FinalLandingPos.z;
            float b = FinalLandingPos.x * HitPos.z;
            // Example: HitPos x 2, z -3 and FinalLandingPos x 6, z 1 give a = 2, b = -18 and (-2 -
            // 18) / 8 = -2.5, which passes the check below since -3 < -2.5 < 0.
            float x_sideWall_intersection = (-a + b) / (HitPos.x + FinalLandingPos.x);
            if (x_sideWall_intersection < 0.0f && x_sideWall_intersection > HitPos.z)
            {
                // side wall hit point
                float z_sideWall_intersection = (a + FinalLandingPos.x * x_sideWall_intersection - b) / (x_sideWall_intersection - HitPos.z);


                float dHitPos_front_floor_range = -HitPos.x;
                float dHitPos_side_floor_range = z_sideWall_intersection;
                float dbounce_side_floor_range = FinalLandingPos.x - z_sideWall_intersection;


                // Leg times chain as in the straight solver: each range divided by the previous
                // leg's speed scaled by Bounce_Damping, with a minus sign on the damping for t2.
                float t2 = dHitPos_side_floor_range * t1 / (dHitPos_front_floor_range * -GameConstants.Bounce_Damping);
                float t3 = dbounce_side_floor_range * t2 / (dHitPos_side_floor_range * GameConstants.Bounce_Damping);

                float startHeight = HitPos.y;
                float rangeTerm = 2.0f * (dHitPos_front_floor_range - dHitPos_side_floor_range);
                float sideRatio = dbounce_side_floor_range / dHitPos_side_floor_range;
                float gT3 = GameConstants.G * t3;
                float gT2 = GameConstants.G * t2;
                // Closed-form height at t1 from the three leg times, the ranges and startHeight;
                // it both decides between this boast and the straight fallback and feeds vy.
                float heightAt_t1 = ((gT3 * t3 + gT2 * t3 * GameConstants.Bounce_Damping) * dHitPos_front_floor_range
                                     + (gT2 * t2 * dHitPos_front_floor_range + gT2 * GameConstants.Bounce_Damping * t1 * dHitPos_front_floor_range - 2.0f * startHeight * dHitPos_side_floor_range) * (sideRatio + 1.0f))
                                    / (rangeTerm - 2.0f * sideRatio * dHitPos_side_floor_range);

                if (heightAt_t1 < GameConstants.MaxSideWallBoastHitHeight)
                {
                    // vz moves z from HitPos.z to x_sideWall_intersection over t1 while vx brings
                    // x to 0; vy uses the same ballistic formula as the straight solver.
                    float dHitPos_side_range = x_sideWall_intersection - HitPos.z;
                    float vx = dHitPos_front_floor_range / t1;
                    float vz = dHitPos_side_range / t1;
                    float heightGain = heightAt_t1 - HitPos.y;
                    float vy = (2.0f * heightGain + GameConstants.G * t1 * t1) / (2.0f * t1);
                    Vector3 velocity = Vector3.zero;
                    velocity.Set(vx, vy, vz);
                    return velocity;
                }
                else
                    return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
            }
            // Reached when the intersection is not strictly between HitPos.z and 0.
            return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
        }


        // calculates for Player 2 target landing points on court ... i.e. z &lt; 0
        public static Vector3 DetermineHitVelocity_For_SideWall2BoastHit(Vector3 HitPos, float t1, Vector3 FinalLandingPos)
        {
            // Mirror of the first boast solver against x = CourtWidth: vx = (CourtWidth -
            // HitPos.x) / t1, with the same window on x_sideWall_intersection, the same height cap
            // and the straight solver as fallback.
            float temp1 = HitPos.x * FinalLandingPos.z, temp2 = GameConstants.CourtWidth * FinalLandingPos.z;
            float temp3 = FinalLandingPos.x * HitPos.z, temp4 = GameConstants.CourtWidth * HitPos.z, temp5 = (2 * GameConstants.CourtWidth - HitPos.x - FinalLandingPos.x);
            float x_sideWall_intersection = (temp1 - temp2 - temp3 + temp4) / (temp5);

            if (x_sideWall_intersection < 0.0f && x_sideWall_intersection > HitPos.z)
            {
                // side wall hit point
                float dHitPos_front_floor_range = GameConstants.CourtWidth - HitPos.x;
                float dHitPos_side_floor_range = x_sideWall_intersection - HitPos.z;
                // The window check keeps dHitPos_side_floor_range non-zero, so this division is
                // defined; adding FinalLandingPos.x gives z_sideWall_intersection.
                float messedUp = -(dHitPos_front_floor_range * FinalLandingPos.z) / dHitPos_side_floor_range ;
                float z_sideWall_intersection = messedUp + FinalLandingPos.x;


                float dbounce_side_floor_range = z_sideWall_intersection - GameConstants.CourtWidth;
                float dbounce_front_floor_range = FinalLandingPos.x - z_sideWall_intersection;

                // Same chaining of leg times as the first boast solver, here using the bounce
                // ranges measured from CourtWidth.
                float t2 = dbounce_side_floor_range * t1 / (dHitPos_front_floor_range * -GameConstants.Bounce_Damping);
                float t3 = dbounce_front_floor_range * t2 / (dbounce_side_floor_range * GameConstants.Bounce_Damping);

                float startHeight = HitPos.y;
                float rangeTerm = 2.0f * (dHitPos_front_floor_range - dbounce_side_floor_range);
                float bounceRatio = dbounce_front_floor_range / dbounce_side_floor_range;
                float gT3 = GameConstants.G * t3;
                float gT2 = GameConstants.G * t2;
                float heightAt_t1 = ((gT3 * t3 + gT2 * t3 * GameConstants.Bounce_Damping) * dHitPos_front_floor_range
                                     + (gT2 * t2 * dHitPos_front_floor_range + gT2 * GameConstants.Bounce_Damping * t1 * dHitPos_front_floor_range - 2.0f * startHeight * dbounce_side_floor_range) * (bounceRatio + 1.0f))
                                    / (rangeTerm - 2.0f * bounceRatio * dbounce_side_floor_range);

                if (heightAt_t1 < GameConstants.MaxSideWallBoastHitHeight)
                {
                    // vx brings x to CourtWidth at t1 and vz moves z by dHitPos_side_floor_range,
                    // so z ends at x_sideWall_intersection.
                    float vx = dHitPos_front_floor_range / t1;
                    float vz = dHitPos_side_floor_range / t1;
                    float heightGain = heightAt_t1 - HitPos.y;
                    float vy = (2.0f * heightGain + GameConstants.G * t1 * t1) / (2.0f * t1);
                    Vector3 velocity = Vector3.zero;
                    velocity.Set(vx, vy, vz);
                    return velocity;
                }
                else
                    return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
            }
            return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
        }

        
        // calculates for Player 1 target landing points on court ... i.e. z &gt; 0
        public static Vector3 DetermineHitVelocity_For_IndirectFrontWallHitViaSideWall1(Vector3 HitPos, float t1, Vector3 FinalLandingPos)
        {
            // Indirect route whose first leg takes x to x_floor_back and z to 0 in t1. Used only
            // when x_floor_back lies strictly inside (0, CourtWidth) and heightAt_t1 stays below
            // MaxIndirectHitHeight; otherwise the straight solver is used.
            float a = HitPos.x * FinalLandingPos.z;
            float b = FinalLandingPos.x * HitPos.z;
            // Example: HitPos x 4, z 1 and FinalLandingPos x 2, z 3 give a = 12, b = 2 and (12 -
            // 2) / 4 = 2.5, accepted when CourtWidth exceeds 2.5; HitPos x 2, z 1 with
            // FinalLandingPos x 6, z 3 gives 0 and is rejected.
            float x_floor_back = (a - b) / (HitPos.z + FinalLandingPos.z);

            if (x_floor_back > 0.0f && x_floor_back < GameConstants.CourtWidth)
            {
                // front wall bounce point
                float dHitPos_floor_front = x_floor_back - HitPos.x;
                float dHitPos_floor_side = (b / dHitPos_floor_front) + FinalLandingPos.z;
                float dbounce_floor_side = -x_floor_back;
                float dbounce_floor_front = FinalLandingPos.x;


                // Leg times chain as in the other solvers, with the minus sign on the damping in
                // the t3 step instead of t2.
                float t2 = dbounce_floor_side * t1 / (dHitPos_floor_front * GameConstants.Bounce_Damping);
                float t3 = dbounce_floor_front * t2 / (dbounce_floor_side * -GameConstants.Bounce_Damping);

                float startHeight = HitPos.y;
                // Continuing the example, dbounce_floor_side is -2.5 and dbounce_floor_front is 2,
                // so bounceRatio = 1 - 2 / -2.5 = 1.8.
                float bounceRatio = 1.0f - dbounce_floor_front / dbounce_floor_side;
                float rangeTerm = 2.0f * (dHitPos_floor_front + dbounce_floor_side);
                float gT3Front = GameConstants.G * t3 * dHitPos_floor_front;
                float gT2Front = GameConstants.G * t2 * dHitPos_floor_front;
                float heightAt_t1 = (gT3Front * t3 + gT3Front * t2 * GameConstants.Bounce_Damping + gT2Front * bounceRatio * t2 + gT2Front * bounceRatio * GameConstants.Bounce_Damping * t1 + bounceRatio * 2.0f * startHeight * dbounce_floor_side)
                                    / (rangeTerm * bounceRatio + 2.0f * (1.0f - bounceRatio) * dHitPos_floor_front);

                // The cap here is MaxIndirectHitHeight, not the boast limit.
                if (heightAt_t1 < GameConstants.MaxIndirectHitHeight)
                {
                    // vz brings z to 0 at t1 while vx carries x to x_floor_back.
                    float zrange = -HitPos.z;
                    float vx = dHitPos_floor_front / t1;
                    float vz = zrange / t1;
                    float heightGain = heightAt_t1 - HitPos.y;
                    float vy = (2.0f * heightGain + GameConstants.G * t1 * t1) / (2.0f * t1);
                    Vector3 velocity = Vector3.zero;
                    velocity.Set(vx, vy, vz);
                    return velocity;
                }
                else
                {
                    return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
                }
            }
            return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
        }


        // calculates for Player 2 target landing points on court ... i.e. z &lt; 0
        public static Vector3 DetermineHitVelocity_For_IndirectFrontWallHitViaSideWall2(Vector3 HitPos, float t1, Vector3 FinalLandingPos)
        {
            float temp1 = HitPos.x * FinalLandingPos.z, temp2 = FinalLandingPos.x * HitPos.z, temp3 = HitPos.z * GameConstants.CourtWidth, temp4 = HitPos.z + FinalLandingPos.z;
            // Same construction as the first indirect solver, mirrored about CourtWidth, which
            // enters x_floor_back, dbounce_floor_front and dbounce_floor_side.
            float x_floor_back = (temp1 - temp2 + 2.0f * temp3) / (temp4);

            if (x_floor_back > 0.0f && x_floor_back < GameConstants.CourtWidth)
            { 

                float dHitPos_floor_front = x_floor_back - HitPos.x;
                float dbounce_floor_front = FinalLandingPos.x - GameConstants.CourtWidth;
                float messedUp = (HitPos.z * dbounce_floor_front) / dHitPos_floor_front;
                float dHitPos_floor_side = messedUp + FinalLandingPos.z;


                // Distance from x_floor_back to CourtWidth, positive inside the accepted window.
                float dbounce_floor_side = GameConstants.CourtWidth - x_floor_back;
                float t2 = dbounce_floor_side * t1 / (dHitPos_floor_front * GameConstants.Bounce_Damping);
                float t3 = dbounce_floor_front * t2 / (dbounce_floor_side * -GameConstants.Bounce_Damping);

                float startHeight = HitPos.y;
                float bounceRatio = 1.0f - dbounce_floor_front / dbounce_floor_side;
                float rangeTerm = 2.0f * (dHitPos_floor_front + dbounce_floor_side);
                float gT3Front = GameConstants.G * t3 * dHitPos_floor_front;
                float gT2Front = GameConstants.G * t2 * dHitPos_floor_front;
                float heightAt_t1 = (gT3Front * t3 + gT3Front * t2 * GameConstants.Bounce_Damping + gT2Front * bounceRatio * t2 + gT2Front * bounceRatio * GameConstants.Bounce_Damping * t1 + bounceRatio * 2.0f * startHeight * dbounce_floor_side)
                                    / (rangeTerm * bounceRatio + 2.0f * (1.0f - bounceRatio) * dHitPos_floor_front);

                // Same height cap and straight-shot fallback as the first indirect solver.
                if (heightAt_t1 < GameConstants.MaxIndirectHitHeight)
                {
                    float zrange = -HitPos.z;
                    float vx = dHitPos_floor_front / t1;
                    float vz = zrange / t1;
                    float heightGain = heightAt_t1 - HitPos.y;
                    float vy = (2.0f * heightGain + GameConstants.G * t1 * t1) / (2.0f * t1);
                    Vector3 velocity = Vector3.zero;
                    velocity.Set(vx, vy, vz);
                    return velocity;
                }
                else
                {
                    return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
                }
            }
            return DetermineHitVelocity_For_StraightFrontWallHit(HitPos, t1, FinalLandingPos);
        }


        //===========================================Easy functions for DropAndLift Behaviour============================
        public static Vector3 EasyServe(Vector3 ballHitPos, Rect opponentRect)
        {
            // The target area keeps the opponent rect's x span minus ServeTargetRectThreshold on
            // each side, and in y runs from the threshold past the midpoint to the threshold short
            // of yMax, so only the half toward yMax is used; e.g. y 0..10 with threshold 1 gives
            // 6..9.
            Vector3 target = PhysicUtils.GetRandomLandingPos(new Rect()
            {
                xMin = opponentRect.xMin + GameConstants.ServeTargetRectThreshold,
                xMax = opponentRect.xMax - GameConstants.ServeTargetRectThreshold,
                yMin = (opponentRect.yMin + opponentRect.yMax) / 2.0f + GameConstants.ServeTargetRectThreshold,
                yMax = opponentRect.yMax - GameConstants.ServeTargetRectThreshold
            });
            // Flight time to the first wall comes from the serve constant via
            // AdjustHitPowerForServe, then the straight solver produces the velocity.
            float t1 = PhysicUtils.AdjustHitPowerForServe(GameConstants.TimeToHitFirstWallForServe);
            return AIUtils.DetermineHitVelocity_For_StraightFrontWallHit(ballHitPos, t1, target);
        }

        //========== Below helper functions used to drive Bot away from the path of moving oppoenet in Squash=======================================
        // Helper for SetupAvoidance() function, and for determining vaoidance run point in general
        private static Vector2 GetAvoidanceRunPoint(Vector2 playerPos, Vector2 opponentPos, Vector2 opponentInterceptPos, Vector2 v1, Vector2 probableCollisionPoint)
        {
            // Tries up to six candidate points 2 units from the player, each along u1 turned about
            // the vertical axis. The first candidate inside CourtRect whose straight run doesn't
            // meet the opponent's moving circle is returned; if all six fail, Vector2.zero comes
            // back, which callers read as no point found.
            Vector2 avoidancePoint = Vector2.zero;
            // u1 points from the opponent's intercept position back to its current position; if
            // both coincide it is zero and every candidate equals playerPos.
            Vector2 u1 = (opponentPos - opponentInterceptPos).normalized;
            Vector3 u1_ = new Vector3(u1.x, 0.0f, u1.y);
            float[] rotationAngles = null;

            // determine whether probableCollisionPoint is located on the left or the right of the target point
            if (probableCollisionPoint.x > GameConstants.CourtCenterX) // >>> Opponent point is on the recever's right side
                rotationAngles = new float[] { 135.0f, 225.0f, 315.0f, 45.0f, 270.0f, 90.0f };
            else // >>> Opponent point is on the recever's left side
                rotationAngles = new float[] { 45.0f, 315.0f, 225.0f, 135.0f, 270.0f, 90.0f };


            // The Vector2 is lifted into the xz plane so a rotation about Vector3.up can turn it,
            // and the result is read back from x and z.
            Vector3 res = Quaternion.AngleAxis(rotationAngles[0], Vector3.up) * u1_;
            Vector2 tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            // Run velocity of speed 2 toward the candidate, the same as its distance, so each
            // candidate is reached after one time unit in the collision test.
            Vector2 v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            float t_ = 0.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            res = Quaternion.AngleAxis(rotationAngles[1], Vector3.up) * u1_;
            tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            res = Quaternion.AngleAxis(rotationAngles[2], Vector3.up) * u1_;
            tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            res = Quaternion.AngleAxis(rotationAngles[3], Vector3.up) * u1_;
            tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            res = Quaternion.AngleAxis(rotationAngles[4], Vector3.up) * u1_;
            tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            res = Quaternion.AngleAxis(rotationAngles[5], Vector3.up) * u1_;
            tmp = new Vector2(res.x, res.z);
            avoidancePoint = playerPos + tmp.normalized * 2.0f;
            v2_tmp = (avoidancePoint - playerPos).normalized * 2.0f;
            if (GameConstants.CourtRect.Contains(avoidancePoint) &&
                !GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v2_tmp, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                return avoidancePoint;
            }

            // Reached when all six candidates fail.
            return Vector2.zero;
        }

        /// <summary>
        /// When the player stands just ahead of the opponent's c_old position in z and close to it
        /// in x, target becomes a hop point on the side opposite c_old relative to CourtCenterX.
        /// Returns true only when it sets target; otherwise target is left as passed.
        /// </summary>
        public static bool RunToSafePoint(PlayerController playerController, ref Vector2 target)
        {
            Vector2 Ptemp = Vector2.zero;
            Ptemp.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);

            Vector2 c = Vector2.zero;
            Vector2 c_old = Vector2.zero;
            Vector2 v1 = Vector2.zero;

            playerController.GetOpponentInfo(ref c, ref c_old, ref v1);

            // All three must hold: player z greater than c_old z (kept in .y), and both gaps under
            // SafeZDistance and SafeXDistance.
            if ((Ptemp.y > c_old.y) && (Mathf.Abs(Ptemp.y - c_old.y) < GameConstants.SafeZDistance) && (Mathf.Abs(Ptemp.x - c_old.x) < GameConstants.SafeXDistance))
            {
                if (c_old.x > GameConstants.CourtCenterX)
                {
                    //run to a side(left side in this case) to let the ball coming from the other side pass by
                    int s = UnityEngine.Random.Range(0, 2);

                    // Integer Random.Range(0, 2) yields 0 or 1: either the hop point itself, or
                    // its x with the player's current z so the depth is kept.
                    switch (s)
                    {
                        case 0:
                            target.Set(GameConstants.LeftHopPoint.x, GameConstants.LeftHopPoint.z);
                            break;
                        case 1:
                            target.Set(GameConstants.LeftHopPoint.x, Ptemp.y);
                            break;
                    }
                }
                else
                {
                    // Mirror case: c_old.x at or below CourtCenterX sends the player to
                    // RightHopPoint with the same two choices.
                    int s = UnityEngine.Random.Range(0, 2);

                    switch (s)
                    {
                        case 0:
                            target.Set(GameConstants.RightHopPoint.x, GameConstants.RightHopPoint.z);
                            break;
                        case 1:
                            target.Set(GameConstants.RightHopPoint.x, Ptemp.y);
                            break;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Treats the player as standing still and the opponent as moving at refVelocity; if their
        /// circles meet no later than the opponent needs to reach pOpponentTemp_, a run point is
        /// sought around the predicted contact point. Returns true only for a non-zero point, but
        /// target is overwritten whenever a point is sought, even with Vector2.zero.
        /// </summary>
        public static bool IsAvoidanceRequired(PlayerController playerController, ref Vector2 target)
        {
            Vector2 pTemp = Vector2.zero;
            pTemp.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);

            Vector2 pOpponentTemp = Vector2.zero;
            Vector2 pOpponentTemp_ = Vector2.zero;
            Vector2 refVelocity = Vector2.zero;

            playerController.GetOpponentInfo(ref pOpponentTemp, ref pOpponentTemp_, ref refVelocity);
            //--------------------------------this part handles avoidance algorithm when opp move towards player
            float t = 0.0f;

            bool collisionDetected =
                GeomUtils.TestMovingCircleCircle(pTemp, pOpponentTemp, Vector2.zero, refVelocity, GameConstants.ActualPlayerBaseBoundingCircleRadius, ref t);

            if (collisionDetected)
            {
                // Time for the opponent to reach pOpponentTemp_; e.g. 3 units at speed 1.5 gives
                // 2, so only contacts within the next 2 time units count.
                float dt = (pOpponentTemp_ - pOpponentTemp).magnitude / refVelocity.magnitude;

                if (t <= dt)
                {
                    // Contact point is the opponent's position advanced by refVelocity for the
                    // collision time t.
                    target = AIUtils.GetAvoidanceRunPoint(pTemp, pOpponentTemp, pOpponentTemp_, refVelocity, pOpponentTemp + refVelocity * t);

                    if (!target.Equals(Vector2.zero))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the point to run to. If the standing player would be hit before dt, runTarget is
        /// kept unless standing at runTarget would also be hit before dt; then an avoidance point
        /// replaces it, or runTarget again if none is found. In every other case the run toward
        /// runTarget is tested against the opponent and may be shortened by
        /// AdjustRunTargetIfRequired.
        /// </summary>
        public static Vector2 SetupAvoidance(PlayerController playerController, Vector2 runTarget)
        {
            Vector2 runSafePoint = runTarget;
            Vector2 pTemp = Vector2.zero;
            pTemp.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);

            Vector2 pOpponentTemp = Vector2.zero;
            Vector2 pOpponentTemp_ = Vector2.zero;
            // Planned run velocity toward runTarget at speed 2, the same speed
            // GetAvoidanceRunPoint assumes.
            Vector2 u2 = (runTarget - pTemp).normalized;
            Vector2 v2 = u2 * 2.0f;

            Vector2 refVelocity = Vector2.zero; 
            playerController.GetOpponentInfo(ref pOpponentTemp, ref pOpponentTemp_, ref refVelocity);

            float t = 0.0f;

            bool collisionDetected = GeomUtils.TestMovingCircleCircle(pTemp, pOpponentTemp, Vector2.zero, refVelocity, GameConstants.ActualPlayerBaseBoundingCircleRadius, ref t);

            if (collisionDetected)
            {
                float dt = (pOpponentTemp_ - pOpponentTemp).magnitude / refVelocity.magnitude;

                if (t <= dt)
                {
                    // Re-tests with the player standing at runTarget; this overwrites t, so the dt
                    // check and contact point below use the new time.
                    if (GeomUtils.TestMovingCircleCircle(runTarget, pOpponentTemp, Vector2.zero, refVelocity, GameConstants.ActualPlayerBaseBoundingCircleRadius, ref t))
                    {
                        if (t <= dt)
                        {
                            runSafePoint =
                                AIUtils.GetAvoidanceRunPoint(pTemp, pOpponentTemp, pOpponentTemp_, refVelocity,
                                                         pOpponentTemp + refVelocity * t);
                            if (!runSafePoint.Equals(Vector2.zero))
                                return runSafePoint;
                            else
                                return runTarget; // if Vector2.zero, no great solution, wander somewhat before runTarget
                        }
                        else
                            return runSafePoint;
                    }

                    return runSafePoint;
                }
                else
                    AdjustRunTargetIfRequired(pTemp, pOpponentTemp, v2, refVelocity, ref runSafePoint);

                return runSafePoint;
            }
            else
                AdjustRunTargetIfRequired(pTemp, pOpponentTemp, v2, refVelocity, ref runSafePoint);

            return runSafePoint;
        }
    
        /// <summary>
        /// If the player moving at v0 and the opponent moving at v1 would touch at time t_,
        /// runTarget is pulled back to the player's position at half that time; e.g. t_ 1 and v0
        /// (2, 0) put it 1 unit ahead in x. A collision time of exactly 0 leaves runTarget
        /// unchanged. Uses PlayerBaseBoundingCircleRadius rather than the Actual radius of the
        /// callers' first tests.
        /// </summary>
        private static void AdjustRunTargetIfRequired(Vector2 playerPos, Vector2 opponentPos, Vector2 v0, Vector2 v1, ref Vector2 runTarget)
        {
            float t_ = 0.0f;

            if (GeomUtils.TestMovingCircleCircle(playerPos, opponentPos, v0, v1, GameConstants.PlayerBaseBoundingCircleRadius, ref t_))
            {
                if (t_ != 0.0f)
                    runTarget.Set(playerPos.x + (t_ / 2) * v0.x, playerPos.y + (t_ / 2) * v0.y);
            }
        }

    }

    /// <summary>
    /// Holds one chase plan: init fills run speed, time to reach, the ball's intercept point and
    /// height, chase behaviour and swing timing, and the getters expose them; timeToReach and
    /// hitForehand can also be set from outside.
    /// </summary>
    public sealed class ChaseInitializer
    {
        private float desiredRunSpeed = 0.0f;
        private float timeToReach = 0.0f;
        /// <summary>
        /// x holds world x and y holds world z of the intercept point.
        /// </summary>
        private Vector2 pb_at_tIntercept = Vector2.zero;
        private float height_at_tIntercept = 0.0f;
        private bool hitForehand = false;
        private float timeToMoveHandsToHit = 0.0f;
        /// <summary>
        /// Set to GameConstants.PlayerHitLength on every init.
        /// </summary>
        private float suitableApproachDistance = 0.0f;
        private BallChaseBehaviour ballChaseBehaviour = BallChaseBehaviour.NOT_DETERMINED;
        /// <summary>
        /// Written only for INDIRECT chases; a DIRECT init leaves the previous deltaX and deltaZ in
        /// place.
        /// </summary>
        private float deltaX = 0.0f;
        private float deltaZ = 0.0f;
        private bool executeAStandingShot = false;
        /// <summary>
        /// Pose index 0 to 2, chosen in isAStandingHitPossible.
        /// </summary>
        private int executeAStandingShotInPoseN = 0;
        private bool performFrontHook = false;
        private bool willPlayVolley = false;

        public float DesiredRunSpeed                     { get { return desiredRunSpeed; } }
        public float TimeToReach                         { get { return timeToReach; } set { timeToReach = value; } }
        public Vector2 Pb_at_tIntercept                  { get { return pb_at_tIntercept; } }
        public float Height_at_tIntercept                { get { return height_at_tIntercept; } }
        public bool HitForehand                          { get { return hitForehand; } set { hitForehand = value; } }
        public float TimeToMoveHandsToHit                { get { return timeToMoveHandsToHit; } }
        public float SuitableApproachDistance            { get { return suitableApproachDistance; } }
        public bool ExecuteAStandingShot                 { get { return executeAStandingShot; } }
        public int ExecuteAStandingShotInPoseN           { get { return executeAStandingShotInPoseN; } }
        public BallChaseBehaviour currentBallChaseBehaviour { get { return ballChaseBehaviour; } }
        public float dX { get { return deltaX; } }
        public float dZ { get { return deltaZ; } }
        public bool FrontHook                            { get { return performFrontHook; } }
        public bool WillPlayVolley { get { return willPlayVolley; } }

        public enum BallChaseBehaviour
        {
            NOT_DETERMINED,
            DIRECT,
            INDIRECT
        };

        /// <summary>
        /// Order matters: the interception call fills the plan fields, behaviour and deltas are
        /// derived from them, and only then does computeHitParams read them all. Passing
        /// NOT_DETERMINED also sets the interception call's flag and lets behaviour be chosen from
        /// positions.
        /// </summary>
        public void init(PlayerController playerController, float timeToFloorBounce, BallChaseBehaviour chaseBehaviour, bool canPlayVolley)
        {
            willPlayVolley = false;

            PhysicUtils.GetRunSpeedAndInterceptionPoint(playerController.KinematicRigidBody, 
                playerController.BouncePointIndicator.transform.position, timeToFloorBounce, 
                chaseBehaviour == BallChaseBehaviour.NOT_DETERMINED, 
                playerController.timeToLeaveLastWall, playerController.futurePos, 
                playerController.futureVelocity, playerController.ballVelocityAfterNextFloorBounce,
                canPlayVolley,
                ref desiredRunSpeed, ref timeToReach, ref pb_at_tIntercept, ref height_at_tIntercept, ref willPlayVolley);

            suitableApproachDistance = GameConstants.PlayerHitLength;

            if (chaseBehaviour == BallChaseBehaviour.NOT_DETERMINED)
            {
                // Intercept further along z than the player gives DIRECT; equal or smaller z gives
                // INDIRECT.
                if (pb_at_tIntercept.y > (playerController.KinematicRigidBody.position).z)
                {
                    ballChaseBehaviour = BallChaseBehaviour.DIRECT;
                }
                else
                {
                    ballChaseBehaviour = BallChaseBehaviour.INDIRECT;
                }
            }
            else
            {
                ballChaseBehaviour = chaseBehaviour;
            }

            switch (ballChaseBehaviour)
            {
                case BallChaseBehaviour.INDIRECT:
                    {
                        // deltaX ends up as how far the x gap differs from the approach distance;
                        // e.g. x gap 1 with PlayerHitLength 0.8 gives 0.2.
                        deltaX = Mathf.Abs(playerController.KinematicRigidBody.position.x - pb_at_tIntercept.x);
                        deltaX = Mathf.Abs(suitableApproachDistance-deltaX);
                        deltaZ =Mathf.Abs( playerController.KinematicRigidBody.position.z - pb_at_tIntercept.y);
                        
                    }
                    break;
            }

            // computeHitParams fails only for a volley whose swing would have to start in the
            // past; init then reruns with canPlayVolley false and the same chaseBehaviour
            // argument.
            if (!computeHitParams(playerController))
            {
                init(playerController, timeToFloorBounce, chaseBehaviour, false);
                return;
            }
        }

        /// <summary>
        /// Chooses forehand when the intercept lies at larger x than the player, then sets
        /// timeToMoveHandsToHit as intercept time minus the chosen stroke's lead constant. A
        /// standing shot is preferred; otherwise a running stroke, possibly a front hook, is timed.
        /// Returns false only for a running volley with a negative swing start.
        /// </summary>
        private bool computeHitParams(PlayerController playerController)
        {
            hitForehand = pb_at_tIntercept.x > playerController.KinematicRigidBody.position.x;

            // Captured before isAStandingHitPossible, which rewrites timeToReach when it succeeds,
            // so the standing-shot lead counts from the intercept time computed in init.
            float interceptTime = timeToReach;

            if (isAStandingHitPossible(playerController, hitForehand))
            {
                executeAStandingShot = true;
                // start moving Hands when player current State is playing in one of the last player poses
                if (hitForehand)
                {
                    switch (executeAStandingShotInPoseN)
                    {
                        case 0:
                            // Each pose has its own lead constant, subtracted from the intercept
                            // time.
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightForehand01; 
                            break;
                        case 1:
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightForehand02;
                            break;
                        case 2:
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightForehand03;
                            break;
                    }
                }
                else
                {
                    switch (executeAStandingShotInPoseN)
                    {
                        case 0:
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightBackhand01; 
                            break;
                        case 1:
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightBackhand02;
                            break;
                        case 2:
                            timeToMoveHandsToHit = interceptTime - GameConstants.T_StandingHitMediumHeightBackhand03; 
                            break;
                    }
                }
            }
            else // No standing hit is determined, now you can run to hit after some number of poses
            {

                executeAStandingShot = false;

                // Front hooks are possible only on DIRECT chases; see isAFrontHookNeeded.
                performFrontHook = isAFrontHookNeeded(playerController);


                if (hitForehand)  //forehand
                {
                    if (!performFrontHook)
                        timeToMoveHandsToHit = timeToReach - GameConstants.T_MediumHeightForehand;
                    else
                        timeToMoveHandsToHit = timeToReach - GameConstants.T_FrontHookForehand;
                }
                else // backhand
                {
                    if (!performFrontHook)
                        timeToMoveHandsToHit = timeToReach - GameConstants.T_MediumHeightBackhand;
                    else
                    {
                        timeToMoveHandsToHit = timeToReach - GameConstants.T_FrontHookBackhand;

                        // A backhand front hook that would need the swing to start before now
                        // falls back to the medium-height backhand and clears performFrontHook.
                        if (timeToMoveHandsToHit < 0.0f)
                        {
                            timeToMoveHandsToHit = timeToReach - GameConstants.T_MediumHeightBackhand;
                            performFrontHook = false;
                        }
                    }
                }

                // Only volleys fail here; a late non-volley swing keeps its negative start time.
                if (timeToMoveHandsToHit < 0.0f && willPlayVolley)
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Only DIRECT chases qualify. Returns true when the angle between +x and the direction
        /// from player to intercept, 0 to 180 degrees, lies in [ForwardBallPickRange[0],
        /// ForwardBallPickRange[1]).
        /// </summary>
        private bool isAFrontHookNeeded(PlayerController playerController)
        {
            if (ballChaseBehaviour != BallChaseBehaviour.DIRECT)
                return false;

            Vector2 r = Vector2.zero;
            r.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);

            Vector2 v_r_b = (pb_at_tIntercept - r).normalized;


            Vector2 b = Vector2.zero;
            b.Set(1.0f, 0.0f);


            float dot_r_b = Vector2.Dot(b, v_r_b);
            float angle_r_b = 0.0f;
            // Example: a direction of (0, 1) gives dot 0 and 90 degrees; an intercept at the
            // player's own position normalizes to zero and also gives 90.
            angle_r_b = Mathf.Acos(dot_r_b) * Mathf.Rad2Deg;

            if (angle_r_b >= GameConstants.ForwardBallPickRange[0] && angle_r_b < GameConstants.ForwardBallPickRange[1])
                return true;

            return false;
        }

        /// <summary>
        /// Tries the three ready-for-hit poses once each, starting at a random one and wrapping
        /// around. A pose qualifies when timeToReach covers its state time and the required pace
        /// fits under the player's energy limit; the first such pose sets desiredRunSpeed,
        /// timeToReach and executeAStandingShotInPoseN and returns true.
        /// </summary>
        private bool isAStandingHitPossible(PlayerController playerController, bool hitForeHand)
        {
            int jPose = 0;
            float[] stateTime = new float[3];

            // Integer Random.Range(0, 3) returns 0, 1 or 2.
            executeAStandingShotInPoseN = UnityEngine.Random.Range(0, 3); // 3 poses for readyForHit pose
         
            // So, for standing hit, start with a random pose between 0 to 2       
            if (hitForehand)
            {
                // Per-pose state times, picked by the hitForehand field.
                stateTime[0] = 1.3f;
                stateTime[1] = 0.625f;
                stateTime[2] = 1.125f;
            }
            else
            {
                stateTime[0] = 1.47f;
                stateTime[1] = 0.6246f;
                stateTime[2] = 1.0416f;
            }

            jPose = executeAStandingShotInPoseN;

            for (int i = 0; i < 3; jPose = (jPose + 1) % 3, i++)
            {
                if (timeToReach >= stateTime[jPose])
                {
                    float totalDisp = 0.0f;

                    // ballChaseBehaviour is always DIRECT or INDIRECT here, since init resolves
                    // NOT_DETERMINED before computeHitParams runs.
                    switch (ballChaseBehaviour)
                    {
                        case BallChaseBehaviour.DIRECT:
                            Vector2 targetPos_ = Vector2.zero;
                            targetPos_.Set(playerController.KinematicRigidBody.position.x,playerController.KinematicRigidBody.position.z);
                            totalDisp = (targetPos_ - pb_at_tIntercept).magnitude;
                            break;
                        case BallChaseBehaviour.INDIRECT:
                            totalDisp = deltaX + deltaZ;
                            break;
                    }

                    float stateDisplacement = (totalDisp - 0.1f) * 0.3f;
                    // Adds 30% to the distance beyond 0.1 and divides by the time left after the
                    // pose; e.g. totalDisp 2.1, timeToReach 2.3, state time 1.3 gives 1.3 * 2 / 1
                    // = 2.6.
                    float percentageDisp = ((totalDisp - 0.1f) + stateDisplacement) / (timeToReach - stateTime[jPose]);
                    float maxEnergyPercentage = playerController.adjustEnergyAsPerLimitingPercentage();

                    if (percentageDisp > maxEnergyPercentage)
                    {
                        continue;
                    }

                    // Speed is the midpoint of required pace and energy limit; with 2.6 and 3.0
                    // that is 2.8, and timeToReach becomes 2.1 / 2.8 = 0.75.
                    desiredRunSpeed = (percentageDisp + maxEnergyPercentage) / 2.0f;
                    timeToReach = totalDisp / desiredRunSpeed;
                    executeAStandingShotInPoseN = jPose;
                    return true;
                }
            }

            // No pose fits; executeAStandingShotInPoseN keeps its random start and the run fields
            // are unchanged.
            return false;
        }
    }
}
