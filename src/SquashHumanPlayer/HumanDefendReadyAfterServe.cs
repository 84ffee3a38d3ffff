/*
 * Ready-to-defend state used after a human serve; it passes HumanDefendReady an after-serve
 * ball-hit responder and takes the DEFEND_READY_AFTER_SERVE id.
 */
namespace SquashHumanPlayer
{
    public class HumanDefendReadyAfterServe : HumanDefendReady
    {
        public HumanDefendReadyAfterServe(PlayerController playerController)
            : base(playerController, new BallHitAfterServeResponseController(playerController))
        {
            ID = HumanActions.DEFEND_READY_AFTER_SERVE;
        }
    }
}
