using SquashAICommon;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Human direct chase; triggerability passes through unchanged.
    /// </summary>
    public class HumanFuzzyChaseTheBallDirect : FuzzyChaseTheBallDirect
    {
        public HumanFuzzyChaseTheBallDirect(PlayerController playerController, bool IsTriggerable)
            : base(playerController, IsTriggerable)
        {
        }
    }
}
