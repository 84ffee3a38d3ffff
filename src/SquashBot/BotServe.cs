/*
 * Bot state that runs a serve through a ServeController. enter initialises the controller,
 * LateUpdate lets it adjust the serve each frame, and exit resets it. As soon as the controller
 * reports BallServed, checkTransitions hands over to DEFEND_READY.
 */
using System;
using UnityEngine;

using SquashUtils;
using SquashGenerics;


namespace SquashBot
{
	public class BotServe: BotAction
	{
	    private SquashAICommon.ServeController serveController;
		
		public BotServe(PlayerController playerController): base(playerController)
		{
			this.ID = BotActions.SERVE;

            this.serveController = new SquashAICommon.ServeController(playerController);
		}

		public override Enum checkTransitions()
		{
            //Since there is no change at out state-graph regarding the serve,
            //we simply switch back to the ready-to-defend action
		    if(serveController.BallServed)
		    {
		        return BotActions.DEFEND_READY;
		    }
			
            return ID;
		}

		public override void enter()
		{
		    base.enter();

		    serveController.init();
		}

		public override void Update()
		{
		}

		public override void LateUpdate()
		{
		    // Adjust runs in LateUpdate, after the frame's Update calls, so it acts on that
		    // frame's positions.
		    serveController.Adjust();
		}

	    protected override void setAnimationParams(Animator AnimatorComponent)
	    {
	        serveController.setAnimationParams(AnimatorComponent);
            // The ball object is activated together with the serve animation parameters.
            playerController.Ball.gameObject.SetActive(true);
	    }

	    protected override void resetAnimationParams(Animator AnimatorComponent)
	    {
	        serveController.resetAnimationParams(AnimatorComponent);
	    }

		public override void exit()
		{
		    base.exit();
		    serveController.reset();
		}
	}
}
