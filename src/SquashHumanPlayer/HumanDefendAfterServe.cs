/*
 * Defend state used after a human serve; it hands HumanDefend an after-serve ball-hit responder
 * and takes the DEFEND_AFTER_SERVE id.
 */
namespace SquashHumanPlayer
{
    public class HumanDefendAfterServe : HumanDefend
    {
        public HumanDefendAfterServe(PlayerController playerController)
         : base(playerController, new BallHitAfterServeResponseController(playerController))
        {
            ID = HumanActions.DEFEND_AFTER_SERVE;
        }
    }
}
