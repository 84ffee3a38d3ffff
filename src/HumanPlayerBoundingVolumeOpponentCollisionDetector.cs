using UnityEngine;
using SquashUtils;
using SquashGenerics;

/// <summary>
/// <para>
/// This class is attached to a PlayerContact asset. The asset acts as a collider that surrounds the player prefab.
/// The class listens for OnTriggerEnter events and tells the players that they have collided with each other.
/// </para>
/// </summary>
public class HumanPlayerBoundingVolumeOpponentCollisionDetector : MonoBehaviour
{
    //important component references
    private MeshCollider meshCollider;

	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Initializes some important references.
	/// </para>
	/// </summary>
    void Start ()
    {
        // Unlike the ball detector, this volume is never re-armed by a front-wall listener.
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
        // Only the opponent counts; the ball and any other collider entering the volume are ignored.
        if (other.attachedRigidbody != AssemblyCSharp.PlayersParams.Instance.BotKinematicRigidBody) {
            return;
        }

        // the players have collided, so we don't need the volume any more.
        meshCollider.enabled = false; 

        EventRouter.Instance.Raise(new SquashEvents.Players_Collided());
    }
}
