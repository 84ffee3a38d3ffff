using UnityEngine;
using SquashUtils;
using SquashGenerics;

/// <summary>
/// <para>
/// This class is attached to a PlayerContact asset. The asset acts as a collider that surrounds the player prefab.
/// The class listens for OnTriggerEnter events and tells the players when the ball has hit the player.
/// </para>
/// </summary>
public class HumanPlayerBoundingVolumeBallCollisionDetector : MonoBehaviour
{
    // a reference to the squash ball object
    public GameObject Ball;

    //important component references
    private BallPhysicsSolver solverScript;    // a reference to the ball's solver script
    /// <summary>
    /// Disabled after the first ball contact or front-wall hit, so this volume stops raising
    /// trigger events until something turns it back on.
    /// </summary>
    private MeshCollider meshCollider;

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Does some necessary intialization.
	/// Adds a listener for the Ball_Hit_FrontWall event; the onBallHitFrontWall method is the routine that is run when the event
	/// is raised.
	/// </para>
	/// </summary>
	void OnEnable() {
        // Added in OnEnable and removed in OnDisable, so front-wall hits are handled only while
        // the detector is enabled.
        EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_FrontWall>(onBallHitFrontWall);
    }

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Initializes some important references.
	/// </para>
	/// </summary>
    void Start ()
    {
        // Ball must be assigned before Start runs, because its BallPhysicsSolver is read here.
        solverScript = Ball.GetComponent<BallPhysicsSolver>();
        meshCollider = GetComponent<MeshCollider>();
	}

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// </para>
    /// </summary>
    void Update ()
    {
	}
    
    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Determines if the detection volume's collider is colliding with another collider (namely a trigger collider that overlaps
    /// the detection volume's mesh collider).
    /// </para>
    /// <param name="other">The collider that is making contact with the detection volume.</param>
    /// </summary>
	void OnTriggerEnter(Collider other) {
        // Unity still sends trigger messages to a disabled behaviour, so the enabled flag is
        // checked explicitly.
        if (!enabled)
        {
            return;
        }

        // Only the ball counts, and other colliders entering the volume are ignored.
        if (other.gameObject.Equals(Ball)) {
            // we have already hit the ball, so we don't need the volume any more.
            meshCollider.enabled = false; 

            // Eliminate any x and z components of the ball's velocity
            Vector3 ballVelocity = solverScript.getBallVelocity();
            // Keeps only the vertical speed. For example, (4, -2, 7) becomes (0, -2, 0).
            solverScript.setBallVelocity(new Vector3(0f, ballVelocity.y, 0f));

            // The volume is already switched off when this is raised.
            EventRouter.Instance.Raise(new SquashEvents.Ball_Hit_Player());
        }
    }

    /// <summary>
    /// A front-wall hit retires the volume as well.
    /// </summary>
    private void onBallHitFrontWall(SquashEvents.Ball_Hit_FrontWall evt)
    {
        // we have already hit the ball, so we don't need the volume any more.
        meshCollider.enabled = false;
    }

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Does some clean up.
    /// Removes the Ball_Hit_FrontWall event listener.
    /// </para>
    /// </summary>
    void OnDisable() {
        EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_FrontWall>(onBallHitFrontWall);
    }
}
