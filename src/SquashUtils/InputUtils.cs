/*
 * Reads player input: the raw horizontal mouse axis, a click cast onto physics layer 10, and
 * joystick axes turned into an XZ velocity.
 */
using UnityEngine;

namespace SquashUtils
{
	public static class InputUtils {
		
		public static float GetHorizontalMouseMovement()
		{
			return Input.GetAxis("Mouse X");
		
		}
		
		public static Vector2 GetTapPositionXZ()
		{
			Vector2 retVal = Vector2.zero;
			
			// Vector2.zero means no click this frame, no hit on layer 10, or a point outside
			// CourtRect.
			if ( Input.GetMouseButtonDown(0) )
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				int layerMaskCourtPlane = ( 1 << 10 );
				RaycastHit hit = new RaycastHit();
				if ( Physics.Raycast(ray, out hit, Mathf.Infinity, layerMaskCourtPlane ) )
				{
					retVal.Set(hit.point.x, hit.point.z);
					if ( !AssemblyCSharp.GameConstants.CourtRect.Contains(retVal) )
						retVal = Vector2.zero;
				}
			}
			return retVal;
		}

		public static Vector3 GetMovementSpeed(Joystick joystick)
		{
			Vector3 movement = Vector3.zero;
			float moveVertical = joystick.virtualAxes [1];
			float moveHorizontal = joystick.virtualAxes [0];
			if ((moveHorizontal != 0) || (moveVertical != 0)) {
				movement = new Vector3 (moveHorizontal, 0.0f, moveVertical);
				movement.Normalize ();
				Vector2 magnitude_xy = new Vector2 (Mathf.Abs (moveHorizontal), Mathf.Abs (moveVertical));
				// The direction is normalized, then scaled by the larger absolute axis times
				// JoystickMaxThrust, so a full diagonal (1,1) moves at thrust rather than 1.41
				// times thrust; e.g. (0.6, 0.3) gives speed 0.6 times thrust.
				movement *= (AssemblyCSharp.GameConstants.JoystickMaxThrust * ((magnitude_xy.x > magnitude_xy.y) ? magnitude_xy.x : magnitude_xy.y));
			}
			return movement;
		}
	}
}
