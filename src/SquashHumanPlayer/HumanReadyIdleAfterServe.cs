using UnityEngine;

namespace SquashHumanPlayer
{
    /// <summary>
    /// The human player waits for something to happen and also stands still if he is in waiting position
    /// while having the loses the rally
    /// </summary>
    public class HumanReadyIdleAfterServe : HumanReadyIdle
    {
        /// <summary>
        /// Except from init all other methods are defined in the parent state of this state.
        /// Init needs to be repeated here because we're overwriting the ballHitResponseController
        /// </summary>
        public HumanReadyIdleAfterServe(PlayerController playerController) : base(playerController, new BallHitAfterServeResponseController(playerController))
        {
            // Uses the after-serve response controller, so hits after a serve lead to the
            // after-serve states.
            ID = HumanActions.READYIDLE_AFTER_SERVE;
        }
    } 
}
