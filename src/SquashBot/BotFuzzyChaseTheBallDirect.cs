/*
 * Bot version of the direct ball chase. The constructor passes both arguments to the base, and
 * enter only calls the base.
 */
using UnityEngine;
using SquashAICommon;
using SquashGenerics;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotFuzzyChaseTheBallDirect : FuzzyChaseTheBallDirect
    {
        public BotFuzzyChaseTheBallDirect(PlayerController playerController, bool IsTriggerable)
            : base(playerController , IsTriggerable)
        {
        }

        public override void enter()
        {
            base.enter();

        }
    }
}
