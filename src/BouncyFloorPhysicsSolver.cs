using UnityEngine;
using SquashUtils;
using SquashGenerics;
using AssemblyCSharp;

/// <summary>
/// <para>
/// This class is attached to a BouncyFloorT2 asset. The asset is an (infinite) plane that represents the floor of the squash
/// court. This class listens for a Ball_Hit_Floor event and solves the event (which includes calculating the velocity of the ball
/// after bouncing, and playing an audio clip corresponding to the impact). Normally, a raycast hit will be be evaluated against 
/// this floor. Therefore, an infinite plane will still allow us to get the position on the floor where the ball hits it.
/// </para>
/// </summary>
public class BouncyFloorPhysicsSolver : MonoBehaviour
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
	/// Adds a listener for the Ball_Hit_Floor event; the OnCollisionWithBall method is the routine that is run when the event
	/// is raised.
	/// </para>
	/// </summary>
	void OnEnable() {
        // Floor hits are handled only between OnEnable and OnDisable.
        EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_Floor>(OnCollisionWithBall);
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
	/// Responds to the Ball_Hit_Floor event.
	/// </para>
	/// <param name="hitEvent">An event containing data about the contact that occurred between the ball and floor.</param>
	/// </summary>
	private void OnCollisionWithBall(SquashEvents.Ball_Hit_Floor hitEvent) {
        // decompose the ball into normal and tangent components (with respect to the impact plane)
        Vector3 velocity = solverScript.getBallVelocity();
        // The post-bounce velocity comes from the ball's current velocity and the contact normal.
        // The ball is then placed at the hit point, 0.05 above the floor rather than on it.
        Vector3 postBounceVelocity = PhysicUtils.BounceFromPlane(velocity, hitEvent.hit.normal);
        
        // tell the ball's rigidbody where to go; we need to do a bit of fine-tuning on the impact point we got from the physics
        // engine.
        Ball.GetComponent<Rigidbody>().position = new Vector3(hitEvent.hit.point.x, GameConstants.BallColliderRadius, hitEvent.hit.point.z);

        // Update the rigidbody of the ball and the ball solver script.
        solverScript.setBallVelocity(postBounceVelocity);
        
        // Below 1.5 the bounce counts as the ball coming to rest. For example, a post-bounce speed
        // of 1.2 stops the ball silently, while 2.0 bounces and plays the sound.
        if (postBounceVelocity.magnitude < GameConstants.Sleep_Velocity)
        {
            // Pins the ball at the impact point, 0.05 above the floor, before its solver is
            // deactivated.
            Ball.GetComponent<Rigidbody>().position = new Vector3(hitEvent.hit.point.x, GameConstants.BallColliderRadius, hitEvent.hit.point.z);
            // No impact sound is played for a bounce this slow.
            solverScript.deActivate();
        }
        else
        {
            // Play the sound
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Does some clean up.
    /// Removes the Ball_Hit_Floor event listener.
    /// </para>
    /// </summary>
    void OnDisable() {
        // Mirrors the AddListener in OnEnable, which keeps the pair balanced across enable and
        // disable cycles.
        EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_Floor>(OnCollisionWithBall);
    }
}
