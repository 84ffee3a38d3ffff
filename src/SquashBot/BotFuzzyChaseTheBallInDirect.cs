/*
 * Bot version of the indirect ball chase. The constructor always passes false as the base's second
 * argument, and enter only calls the base.
 */
using UnityEngine;
using SquashAICommon;
using SquashGenerics;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotFuzzyChaseTheBallInDirect : FuzzyChaseTheBallInDirect
    {
        public BotFuzzyChaseTheBallInDirect(PlayerController playerController)
            : base(playerController , false)
        {
        }

        public override void enter()
        {
            base.enter();

        }
    }
}
