using UnityEngine;

namespace SquashHumanPlayer
{
    /// <summary>
    /// The human player runs into a direction set by the user
    /// </summary>
    public class HumanRunToPointAfterServe : HumanRunToPoint
    {
        /// <summary>
        /// Except from init all other methods are defined in the parent state of this state.
        /// Init needs to be repeated here because we're overwriting the ballHitResponseController
        /// </summary>
        public HumanRunToPointAfterServe(PlayerController playerController) : base(playerController, new BallHitAfterServeResponseController(playerController))
        {
            // Same as HumanRunToPoint but uses the after-serve response controller.
            ID = HumanActions.RUN_TO_POINT_AFTER_SERVE;
        }
    }
}
