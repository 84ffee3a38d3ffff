using UnityEngine;
using AssemblyCSharp;

namespace SquashUtils
{
    public static partial class AIUtils
    {
        // Guards the look-ahead loop; a real flight meets far fewer walls before it lands.
        private const int MaxWallHitsBeforeFloorBounce = 10;

        /*
         * Follows the ball from FPos with velocity VFBall through every wall it meets before its next floor bounce.
         * On return:
         * - FPos is the point of the last wall contact (unchanged if the floor comes first)
         * - VFBall is the velocity leaving that wall
         * - tF1 has grown by the time to leave that wall
         * - tFFrontWall is the time to leave the front wall the first time (left as it was if the front wall is not met)
         * Returns the number of wall contacts, which the ball itself raises as Ball_Hit_Wall events.
         */
        public static int LookAheadVelocity_BeforeFloorBounce(ref Vector3 VFBall, ref Vector3 FPos, ref float tFFrontWall, ref float tF1)
        {
            int anticipatedWallHits = 0;
            while (anticipatedWallHits < MaxWallHitsBeforeFloorBounce &&
                   FindVelocityAfterUnknownWallBounceIfAny(ref VFBall, ref FPos, ref tFFrontWall, ref tF1, ref anticipatedWallHits))
            {
            }
            return anticipatedWallHits;
        }

        /*
         * hit - the wall found in the path of the ball's horizontal velocity
         * Flies the ball to that wall's plane and bounces it off, as BallPhysicsSolver and BouncyWallPhysicsSolver do.
         * */
        private static void FindVelocityAfterWallBounce(ref Vector3 VFBall,
                                                        ref Vector3 FPos,
                                                        ref float tFFrontWall,
                                                        ref float tF1,
                                                        ref int anticipatedWallHits,
                                                        RaycastHit hit)
        {
            float t = TimeToReachHitPlane(VFBall, FPos, hit);
            MoveBallInFlight(ref VFBall, ref FPos, t);
            VFBall = PhysicUtils.BounceFromPlane(VFBall, hit.normal);

            tF1 += t;
            anticipatedWallHits++;
            if (hit.normal == GameConstants.N_FRONTWALL && tFFrontWall == 0.0f)
                tFFrontWall = tF1;
        }

        /// <summary>
        /// The ball's flight model, shared by the prediction and BallPhysicsSolver: gravity only, no drag.
        /// Moves FPos along the parabola for t seconds and turns VFBall into the velocity at that moment.
        /// </summary>
        public static void MoveBallInFlight(ref Vector3 VFBall, ref Vector3 FPos, float t)
        {
            FPos += VFBall * t;
            FPos.y -= GameConstants.GBy2 * t * t;
            VFBall.y -= GameConstants.G * t;
        }

        /// <summary>
        /// Time for a ball at FPos with velocity VFBall to reach the plane of hit (a wall, or the floor).
        /// Walls are upright, so only the straight horizontal motion carries the ball to them; the floor is met at the
        /// later root of h + vy*t - g*t^2/2 = 0.
        /// </summary>
        public static float TimeToReachHitPlane(Vector3 VFBall, Vector3 FPos, RaycastHit hit)
        {
            if (hit.normal.y == 0.0f)
                return Vector3.Dot(hit.point - FPos, hit.normal) / Vector3.Dot(VFBall, hit.normal);

            float h = FPos.y - hit.point.y;
            return (VFBall.y + Mathf.Sqrt(VFBall.y * VFBall.y + 2.0f * GameConstants.G * h)) / GameConstants.G;
        }
    }
}
