using UnityEngine;
using SquashUtils;
using SquashGenerics;
using AssemblyCSharp;

/// <summary>
/// <para>
/// This class is attached to a PlayerReturnVolumeCuboid asset. The asset acts as a collider which encompasses the part of the 
/// court in which a bot (or player) can return a volley played by a player (or bot), and lose the point or stay in the rally.
/// </para>
/// </summary>
public class SquashPlayerCanTryToReturnDetector : MonoBehaviour
{
	/// <summary>
	/// <para>
	/// Called by Unity. 
	/// Adds a listener for the Ball_Hit_Wall event; the OnCollisionWithBall method is the routine that is run when the event
	/// is raised.
	/// </para>
	/// </summary>
	void OnEnable() {
        // Every wall hit reaches this listener, and only front-wall hits are passed on.
        EventRouter.Instance.AddListener<SquashEvents.Ball_Hit_Wall>(OnCollisionWithBall);
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// <para>
    /// Responds to the Ball_Hit_Wall event.
    /// If the wall that was hit is the front wall, raises the Ball_Hit_FrontWall event.
    /// </para>
    /// <param name="hitEvent">An event containing data about the contact that occurred between the ball and wall.</param>
    /// </summary>
    private void OnCollisionWithBall(SquashEvents.Ball_Hit_Wall hitEvent)
    {
        // Unity's Vector3 == allows only a very small tolerance. The hit normal must therefore
        // match N_FRONTWALL almost exactly, or no front-wall event is raised.
        if (hitEvent.hit.normal == GameConstants.N_FRONTWALL)
        {
            // The contact volumes listen for this event to switch themselves off.
            EventRouter.Instance.Raise(new SquashEvents.Ball_Hit_FrontWall());
        }
    }

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Does some clean up.
    /// Removes the Ball_Hit_Wall event listener.
    /// </para>
    /// </summary>
    void OnDisable() {
        // Mirrors the AddListener in OnEnable.
        EventRouter.Instance.RemoveListener<SquashEvents.Ball_Hit_Wall>(OnCollisionWithBall);
    }
}
