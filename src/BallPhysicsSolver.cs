using UnityEngine;
using SquashUtils;
using SquashGenerics;
using AssemblyCSharp;

/// <summary>
/// <para>
/// This class is attached to the squash ball. While active it flies the ball every fixed step along the flight AIUtils
/// predicts with (gravity only, no drag), casts the step's path against the court and raises Ball_Hit_Floor or
/// Ball_Hit_Wall for a contact; BouncyFloorPhysicsSolver and BouncyWallPhysicsSolver turn those into the bounce.
/// It also raises the court-region events of each contact. The ball's Rigidbody only holds its position.
/// </para>
/// </summary>
public class BallPhysicsSolver : MonoBehaviour
{
    private const int FloorLayerMask = 1 << 10;    // the court plane
    private const int WallLayerMask = 1 << 13;     // front, back and side walls
    // A corner can put two walls and the floor into one step.
    private const int MaxContactsPerStep = 3;

    private Rigidbody ballBody;
    private Vector3 velocity = Vector3.zero;
    private bool bActive = false;

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Initializes some important references.
	/// </para>
	/// </summary>
    void Start() {
        ballBody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The ball flies from the next fixed step on, with the velocity set by setBallVelocity.
    /// </summary>
    public void Activate() {
        bActive = true;
    }

    /// <summary>
    /// The ball stops where it is.
    /// </summary>
    public void deActivate() {
        bActive = false;
        velocity = Vector3.zero;
    }

    public Vector3 getBallVelocity() {
        return velocity;
    }

    public void setBallVelocity(Vector3 newVelocity) {
        velocity = newVelocity;
    }

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Flies the ball for one step. At a contact the ball is taken to it with the velocity it has there, the event is
	/// raised (its listeners bounce the ball), and the rest of the step is flown from the new state.
	/// </para>
	/// </summary>
    void FixedUpdate() {
        float timeLeft = Time.deltaTime;
        for (int contacts = 0; bActive && timeLeft > 0.0f && contacts < MaxContactsPerStep; contacts++) {
            Vector3 start = ballBody.position;
            Vector3 end = start;
            Vector3 endVelocity = velocity;
            AIUtils.MoveBallInFlight(ref endVelocity, ref end, timeLeft);

            RaycastHit floorHit, wallHit;
            bool bHitsFloor = Physics.Linecast(start, end, out floorHit, FloorLayerMask);
            bool bHitsWall = Physics.Linecast(start, end, out wallHit, WallLayerMask);
            if (!bHitsFloor && !bHitsWall) {
                ballBody.position = end;
                velocity = endVelocity;
                return;
            }

            bool bWallFirst = bHitsWall && (!bHitsFloor || (wallHit.point - start).sqrMagnitude < (floorHit.point - start).sqrMagnitude);
            RaycastHit hit = bWallFirst ? wallHit : floorHit;
            float t = AIUtils.TimeToReachHitPlane(velocity, start, hit);
            AIUtils.MoveBallInFlight(ref velocity, ref start, t);
            ballBody.position = start;
            timeLeft -= t;

            if (bWallFirst) {
                EventRouter.Instance.Raise(new SquashEvents.Ball_Hit_Wall(hit));
                // Out line: 4.57 on the front wall, 2.13 on the back wall, sloping between them along the side walls.
                if (hit.point.y > 4.57f + 2.44f * hit.point.z / GameConstants.CourtLength)
                    EventRouter.Instance.Raise(new SquashEvents.BallHitOutArea());
            }
            else {
                EventRouter.Instance.Raise(new SquashEvents.Ball_Hit_Floor(hit));
                // The region of a floor contact follows its Ball_Hit_Floor: a back quarter, or in front of the short line.
                Vector2 xz = new Vector2(hit.point.x, hit.point.z);
                if (GameConstants.LeftCourtRect.Contains(xz))
                    EventRouter.Instance.Raise(new SquashEvents.BallHitLeftBox());
                else if (GameConstants.RightCourtRect.Contains(xz))
                    EventRouter.Instance.Raise(new SquashEvents.BallHitRightBox());
                else
                    EventRouter.Instance.Raise(new SquashEvents.BallHitFoulRegion());
            }
        }
    }
}
