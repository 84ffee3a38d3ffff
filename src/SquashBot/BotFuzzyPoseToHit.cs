/*
 * Bot version of the pose-to-hit state. The constructor passes both arguments to the base, and
 * enter adds nothing beyond the base behaviour.
 */
using UnityEngine;
using SquashAICommon;
using SquashGenerics;
using AssemblyCSharp;

namespace SquashBot
{
    public class BotFuzzyPoseToHit : FuzzyPoseToHit
    {



        public BotFuzzyPoseToHit(PlayerController playerController, bool IsTriggerable)
            : base(playerController , IsTriggerable)
        {
        }

        public override void enter()
        {
            base.enter();
        

            
           
            
        }


    }
}
