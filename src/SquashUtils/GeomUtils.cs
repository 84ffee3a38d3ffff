using UnityEngine;

namespace SquashUtils {
	public static class GeomUtils {
		//-(____0x____)-
		// Real-Time Collision Detection by Christer Ericson
		// http://www.realtimecollisiondetection.net/books/rtcd/
		// Intersection point of two line segments, if any ; and TRUE if valid intersection ;
		// and FALSE if no valid solution (may still be intersection if line segments are co-linear and overlapping)
		public static bool FastLineSegmentIntersection(Vector2 P1, Vector2 P2, Vector2 P3, Vector2 P4, ref Vector2 intersectionPoint)
		{
			bool bRetVal = true;
			Vector2 deltaP12 = P2 - P1;
			Vector2 deltaP43 = P3 - P4;
			Vector2 deltaP1P3 = P1 - P3;
			float num = deltaP43.y * deltaP1P3.x - deltaP43.x * deltaP1P3.y;
			float numa = deltaP12.x * deltaP1P3.y - deltaP12.y * deltaP1P3.x;
			float denom = deltaP12.y * deltaP43.x - deltaP12.x * deltaP43.y;
			// Parallel or collinear segments give zero here and always return false, even when
			// they overlap.
			if(denom == 0)
			{
				// Lines are parallel!
				bRetVal = false;
			}
			else
			{
				// With a positive denominator the hit parameter num/denom must lie in [0,1];
				// checking signs against denom avoids dividing before the test.
				if(denom > 0)
				{
					if(num < 0 || num > denom)
					{
						bRetVal = false;
					}
				}
				else
				{
					// A negative denominator flips the inequalities, so the same [0,1] range is
					// tested without a division.
					if(num > 0 || num < denom)
					{
						bRetVal = false;
					}
				}
				// The second segment's parameter numa/denom gets the same [0,1] test; both must
				// pass for the segments to cross.
				if(bRetVal)
				{
					if (denom > 0) {
						if(numa < 0 || numa > denom)
						{
							bRetVal = false;
						}
					}
					else
					{
						if(numa > 0 || numa < denom)
						{
							bRetVal = false;
						}
					}
				}
			}
			
			if(bRetVal)
			{
				// mua is the fraction along P1->P2, so the point lies between P1 and P2 inclusive.
				float mua = num / denom;
				intersectionPoint = P1 + mua * (P2 - P1);
			}
			return bRetVal;
		}

		public static Vector2 ClosestPtPointSegment(Vector2 C, Vector2 A, Vector2 B)
		{
			Vector2 AB = B - A;
			// A zero-length segment (A == B) divides by zero here, so callers should pass distinct
			// endpoints.
			float t = Vector2.Dot(C - A, AB) / Vector2.Dot(AB, AB);
			// Clamping t to [0,1] keeps the result on the segment; e.g. t = 1.4 returns B.
			if (t < 0.0f) t = 0.0f;
			if (t > 1.0f) t = 1.0f;
			Vector2 D = A + t * AB;
			return D;
		}

		//-(____0x____)-
		// Real-Time Collision Detection by Christer Ericson
		// http://www.realtimecollisiondetection.net/books/rtcd/
		/**
		 * <summary>
		 *  Test Intersection of two moving circles
		 *  <br></br>
		 * Sweep circle A against circle B
		 * </summary>
		 * 
		 * <param name="circleA">First Circle </param>
		 * <param name="circleB">Second Circle </param>
		 * <param name="v0">Velocity of circle A</param>
		 * <param name="v1">Velocity of circle B</param>
		 * <param name="boundingRadius">The radius when two circle collide</param>
		 * <param name="t">Time of collision of circle A and B, will be returning from this function for calculations</param>
		 */	
		public static bool TestMovingCircleCircle(Vector2 circleA, Vector2 circleB, Vector2 v0, Vector2 v1, float boundingRadius, ref float t)
		{
			Vector2 s = circleB - circleA;
			Vector2 v = v1 - v0;
			// The contact distance is twice boundingRadius, so both circles are taken to have that
			// same radius.
			float r = 2.0f * boundingRadius;
			float c = Vector2.Dot(s,s) - r*r;
			if (c < 0.0f) {
				// Already collide runs in to condition hence set time = 0.0f
				t = 0.0f;
				return true;
			}
			float a = Vector2.Dot(v,v);
			if (a < Mathf.Epsilon ) {
				// Does not move
				return false;
			}
			float b = Vector2.Dot(v,s);
			// A non-negative b means the circles are not closing in, so no future contact is
			// possible.
			if (b >= 0.0f) {
				return false;
			}
			float d = b*b - a*c;
			if (d < 0.0f) {
				return false;
			}
			// The smaller root is the first moment of contact; t is only written on a true return.
			t = (-b - Mathf.Sqrt(d))/a;
			return true;		
		}
	}
}
