using UnityEngine;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Idle run towards the front part of the playing field and wait for the ball to be returned by the opponent
    /// </summary>
    public class HumanRunAfterServe : HumanRun
    {
        /// <summary>
        /// Except from init all other methods are defined in the parent state of this state.
        /// Init needs to be repeated here because we're overwriting the ballHitResponseController
        /// </summary>
        public HumanRunAfterServe(PlayerController playerController) : base(playerController, new BallHitAfterServeResponseController(playerController))
        {
            // Same as HumanRun but uses the after-serve response controller.
            ID = HumanActions.RUN_AFTER_SERVE;
        }
    }
}
