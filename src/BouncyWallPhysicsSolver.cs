using UnityEngine;
using SquashUtils;
using SquashGenerics;

/// <summary>
/// <para>
/// This class is attached to a BouncyWall asset. The asset is an (infinite) plane that represents a wall of the squash
/// court. This class listens for a Ball_Hit_Wall event and solves the event (which includes calculating the velocity of the ball
/// after bouncing, and playing an audio clip corresponding to the impact). Normally, a raycast hit will be be evaluated against 
/// this wall. Therefore, an infinite plane will still allow us to get the position on the wall where the ball hits it.
/// </para>
/// </summary>
public class BouncyWallPhysicsSolver : MonoBehaviour
{
    /// <summary>
    /// Must be set before Start, which reads the ball's BallPhysicsSolver.
    /// </summary>
    public GameObject Ball;		// a pointer to the squash ball object
    
    //important component references
    private BallPhysicsSolver solverScript;   // a reference to the ball's solver script
    
	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Does some necessary intialization.
	/// Adds a listener for the Ball_Hit_Wall event; the OnCollisionWithBall method is the routine that is run when the event
	/// is raised.
	/// </para>
	/// </summary>
	void OnEnable() {
        // Wall hits are handled only between OnEnable and OnDisable.
        EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_Wall>(OnCollisionWithBall);
    }

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Initializes some important references.
	/// </para>
	/// </summary>
    void Start () {
        solverScript = Ball.GetComponent<BallPhysicsSolver>();
	}
	
	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// </para>
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// <para>
	/// Responds to the Ball_Hit_Wall event.
	/// </para>
	/// <param name="hitEvent">An event containing data about the contact that occurred between the ball and wall.</param>
	/// </summary>
	private void OnCollisionWithBall(SquashEvents.Ball_Hit_Wall hitEvent) {
        // decompose the ball into normal and tangent components (with respect to the impact plane)
        Vector3 velocity = solverScript.getBallVelocity();
        // Unlike the floor, a wall bounce has no minimum speed and no height offset. The ball is
        // placed exactly on the hit point, keeps the new velocity, and every hit plays the sound.
        Vector3 postBounceVelocity = PhysicUtils.BounceFromPlane(velocity, hitEvent.hit.normal);

        // tell the ball's rigidbody where to go
        Ball.GetComponent<Rigidbody>().position = hitEvent.hit.point;

        // Update the rigidbody of the ball and the ball solver script.
        solverScript.setBallVelocity(postBounceVelocity);

        // Play the sound
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Does some clean up.
    /// Removes the Ball_Hit_Wall event listener.
    /// </para>
    /// </summary>
    void OnDisable() {
        // Mirrors the AddListener in OnEnable, which keeps the pair balanced across enable and
        // disable cycles.
        EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_Wall>(OnCollisionWithBall);
    }
}
