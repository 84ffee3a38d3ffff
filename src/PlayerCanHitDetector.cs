using UnityEngine;
using SquashUtils;
using SquashGenerics;

/// <summary>
/// <para>
/// This class is attached to a PlayerReachVolumeSphere asset. The asset acts as a collider which encompasses the range within
/// which the player can hit the ball.
/// </para>
/// </summary>
public class PlayerCanHitDetector : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Raised for any collider entering the reach sphere, not only the ball.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        EventRouter.Instance.Raise(new SquashEvents.Ball_InRangeOf_Human());
    }

    /// <summary>
    /// Raised for any collider leaving, as the counterpart of the entry event.
    /// </summary>
    void OnTriggerExit(Collider other) {
        EventRouter.Instance.Raise(new SquashEvents.Ball_OutOfRangeOf_Human());
    }
}
