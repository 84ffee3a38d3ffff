using SquashAICommon;

namespace SquashHumanPlayer
{
    /// <summary>
    /// Human indirect chase; always built non-triggerable, like the bot's.
    /// </summary>
    public class HumanFuzzyChaseTheBallInDirect : FuzzyChaseTheBallInDirect
    {
        public HumanFuzzyChaseTheBallInDirect(PlayerController playerController)
            : base(playerController, false)
        {
        }
    }
}
