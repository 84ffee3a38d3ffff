using UnityEngine;
using SquashAICommon;
using SquashGenerics;

/// <summary>
/// <para>
/// The PlayerPrefabCharacteristics class is the glue between the PlayerPrefab asset and the scripts attached to the 
/// PlayerController object (which is the parent of the PlayerPrefab asset). The idea is to take advantage of the event
/// callback features of Unity in certain cases. For example, the PlayerPrefab asset contains a skinned mesh with a
/// certain animation (swing the raquet). When the swing animation has just finished the player hitting the ball, we need to
/// communicate this to the BallController script (that is attached to the SquashBall asset). Furthermore, if the player 
/// missed the ball, we need to communicate this to the Ballcontroller script as well. I decided that the best way to
/// achieve these ends, was to decompose the problem so that one script is aware of the PlayerPrefab assets additional starting
/// and ending characteristics, while the other scripts are aware of the state of the ball and the player. For example,
/// if the ball is sitting idle, and the player needs to prepare him or herself to hit the ball. Or, of the ball is moving towards
/// the player, and the player is aware of it and wants to hit the ball.
/// </para>
/// <para>
/// The issue now becomes apparent in bidirectional nature of the communication between the HumanPlayerController script on the
/// one hand, and the PlayerPrefabCharacteristics script on the other hand. Ideally, to solve this particular issue, we would
/// have ALL animations as callbacks, which means that the HumanPlayerController script could just operate with the
/// PlayerPrefabCharacteristics script. For example, instead of the 
/// ball controller having to wait to receive a certain callback message from the HumanPlayerController script, the PlayerPrefabCharacteristics script
/// tells it directly when necessary, and calls from the PlayerPrefabCharacteristics script to the HumanPlayerController script are simple
/// and known at animation/code time. However, the amount of work required seems unjustifiable.
/// </para>
/// </summary>
public class PlayerPrefabCharacteristics : MonoBehaviour {
    /// <summary>
    /// This public data item is where the set of skills/characteristics of the player represented by an assembly of BotController,
    /// HumanPlayerPrefabCharacteristics, and PlayerPrefab. 
    /// </summary>
    public PlayerCharacteristics playerCharacteristics;

    // important script references for quick reference.
    private BotController botControllerScript;
    /// <summary>
    /// At most one of these is expected to be found on the parent, and the other stays null.
    /// </summary>
    private HumanPlayerController humanPlayerControllerScript;

    /// <summary>
    /// <para>
    /// Called by Unity. 
    /// Sets up important script references.
    /// </para>
    /// </summary>
    void Start () {
        // The prefab must sit under the controller object. At the scene root transform.parent is
        // null and Start throws.
        botControllerScript = transform.parent.GetComponent<BotController>();
        humanPlayerControllerScript = transform.parent.GetComponent<HumanPlayerController>();
    }

    /// <summary>
    /// <para>
    /// This is a function called as a Unity animation callback before the ball has been released by the player during his or
    /// her service action. The point at which this occurs allows the ball to "pair" with the serving player.
    /// </para>
    /// </summary>
    public void Time_To_Release_The_Ball() {
        // Called by an animation event, so the method name must match the function name stored in
        // the clip.
        EventRouter.Instance.Raise(new SquashEvents.Time_To_Release_The_Ball());
    }

    /// <summary>
    /// <para>
    /// This is a function called as a Unity animation callback when the player's forward foot hits the ground as part of the return
    /// animation.
    /// </para>
    /// </summary>
    public void Forward_Run_Foot_Hit_Ground() {
        // Called by an animation event, so renaming the method breaks the event in the clip.
        EventRouter.Instance.Raise(new SquashEvents.Forward_Run_Foot_Hit_Ground());
    }

    /// <summary>
    /// <para>Called by Unity. 
	/// Implements the IK of the player's raquet exactly when it is time to hit the ball.
    /// </para>
    /// <param name="layerIndex">does not appear to be used.</param>
    /// </summary>
    void OnAnimatorIK (int layerIndex) 
	{
        // Unity calls OnAnimatorIK only for layers with IK Pass enabled. If both controllers exist
        // on the parent, only the bot's receives the callback.
        if (botControllerScript != null)
        {
            botControllerScript.OnAnimatorIKCallback(layerIndex);
        }
        else if (humanPlayerControllerScript != null)
        {
            // With neither controller found, IK is skipped.
            humanPlayerControllerScript.OnAnimatorIKCallback(layerIndex);
        }
	}
}
