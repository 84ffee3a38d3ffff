using SquashAICommon;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Human hitting pose; triggerability passes through unchanged.
    /// </summary>
    public class HumanFuzzyPoseToHit : FuzzyPoseToHit
    {
        public HumanFuzzyPoseToHit(PlayerController playerController, bool IsTriggerable)
            : base(playerController, IsTriggerable)
        {
        }
    }
}
