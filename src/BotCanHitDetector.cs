using UnityEngine;
using SquashUtils;
using SquashGenerics;

/// <summary>
/// <para>
/// This class is attached to a BotReachVolumeSphere asset. The asset acts as a collider which encompasses the range within
/// which the bot can hit the ball.
/// </para>
/// </summary>
public class BotCanHitDetector : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Raised for any collider that enters the reach sphere, not only the ball.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        EventRouter.Instance.Raise(new SquashEvents.Ball_InRangeOf_Bot());
    }

    /// <summary>
    /// Raised for any collider leaving, as the counterpart of the entry event.
    /// </summary>
    void OnTriggerExit(Collider other) {
        EventRouter.Instance.Raise(new SquashEvents.Ball_OutOfRangeOf_Bot());
    }
}
