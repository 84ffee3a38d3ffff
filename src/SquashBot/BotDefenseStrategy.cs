/*
 * Picks the point the bot runs to when defending and starts that run. init first asks the shared
 * prediction controller for an interception point. If that returns Vector2.zero, it falls back to
 * a fixed hop point chosen by which side of the court centre the bounce indicator is on. It then
 * registers for avoidance events and hands the target to the run controller.
 */
using System;
using UnityEngine;
using SquashAICommon;
using SquashGenerics;
using AssemblyCSharp;


namespace SquashBot
{
    public class BotDefenseStrategy : DefaultPlayerDefenseStrategy
    {



        public BotDefenseStrategy(PlayerController playerController, AnimationParamController animParamController):base(playerController, animParamController)
        {
           
        }

        public override void init()
        {
            runTarget = SequentialPredictionController.Instance.GetAnticipatedInterceptionPoint();
            
            // A bounce indicator exactly on the centre line takes the else branch and the right
            // hop point.
            if (playerController.BouncePointIndicator.transform.position.x > GameConstants.CourtCenterX)
            {
                // Vector2.zero is taken to mean no prediction, so only then is the hop point used.
                if (runTarget.Equals(Vector2.zero)){
                // The hop point's x and z go into the 2D target's x and y.
                runTarget.Set(GameConstants.LeftHopPoint.x,GameConstants.LeftHopPoint.z);
                
                }
            }
            else
            {
                if (runTarget.Equals(Vector2.zero))
                {
                    runTarget.Set(GameConstants.RightHopPoint.x, GameConstants.RightHopPoint.z);
                }
            }

            EventRouter.Instance.AddListener<SquashEvents.Do_Avoidance>(onDoAvoidance);
            bTriggerGetOutOfTheWayOfOpponent = true;

            runToPointController.setupRun(runTarget, GameConstants.PlayerRunToPointSpeed);
            // This runs after setupRun, so any change it makes applies to a run already set up
            // with runTarget.
            resetRunTargetIfRequired();
        }
    }
}
