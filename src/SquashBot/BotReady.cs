/*
 * Bot states that wait for the human's shot. BotReady holds the shared waiting logic, BotReadyIdle
 * stands and watches the opponent, and BotRunToPoint moves the bot to a point and then returns to
 * READYIDLE. BotReady listens for Human_Returned_Ball only between enter and exit, and its handler
 * sets a flag that checkTransitions turns into a chase through initChase. The rally status from
 * RallyStatusIndicatorForBot is checked first and overrides everything else. After a Do_Avoidance
 * event, BotReadyIdle switches to RUN_TO_POINT when AIUtils finds a point, leaving it in
 * playerController.runToPoint for BotRunToPoint.enter to read.
 */
using System;
using UnityEngine;

using AssemblyCSharp;
using SquashUtils;
using SquashGenerics;


namespace SquashBot
{
	public abstract class BotReady : BotAction
	{
		/// <summary>
		/// Set by onOpponentReturn, cleared on every enter, and read by checkTransitions to start
		/// the chase.
		/// </summary>
		protected bool bHumanPlayerReturnedTheBall = false;

		private RallyStatusIndicatorForBot rallyStatusIndicator;
		public BotReady(PlayerController playerController): base(playerController)
		{
		}

		public override void init()
		{
			// The indicator is built once in init, and then initialised on each enter and reset on
			// each exit.
			rallyStatusIndicator = new RallyStatusIndicatorForBot(ID, null, null);
		}

		public override void enter()
		{
			base.enter();

			bHumanPlayerReturnedTheBall = false;
			
			EventRouter.Instance.AddListener<SquashEvents.Human_Returned_Ball>(onOpponentReturn);
	      
			// Faces the bot along world +z whenever a waiting state starts.
			playerController.KinematicRigidBody.transform.forward = Vector3.forward;
			rallyStatusIndicator.init();

            playerController.PlayerisStationary();
		}

		public override Enum checkTransitions()
		{
			// A rally change wins over a returned ball, so a finished rally is never followed by a
			// chase.
			Enum rallyStatus = rallyStatusIndicator.checkTransitions();
			if(!rallyStatus.Equals(ID))
			{
				return rallyStatus;
			}

			if(bHumanPlayerReturnedTheBall)
			{
				return this.playerController.initChase();
			}

			return ID;
		}

		public override void FixedUpdate ()
		{
			base.FixedUpdate ();

			playerController.gatherEnergy ();
		}

		public override void Update()
		{
		}

		/// <summary>
		/// For a serve, the landing point is extrapolated linearly in x and z from futurePos over
		/// tF2. For example, futurePos.x 2, futureVelocity.x 1.5 and tF2 0.4 give xb = 2.6.
		/// </summary>
		private void onOpponentReturn(SquashEvents.Human_Returned_Ball returnEvent)
		{
			if(returnEvent.bServe)
			{
				float xb = returnEvent.futurePos.x + returnEvent.futureVelocity.x * returnEvent.tF2;
				float zb = returnEvent.futurePos.z + returnEvent.futureVelocity.z * returnEvent.tF2;
				Vector2 pb = new Vector2(xb, zb);

				//Check if the ball will land in the half-court meaning this is a cross-court serve
				//So, do not recognize the serve
				if(returnEvent.playerController.bStandingInRightServiceBox && GameConstants.RightCourtRect.Contains(pb))
				{
					return;
				}

				// This is the mirror of the check above, for a server who is not in the right
				// service box.
				if(!returnEvent.playerController.bStandingInRightServiceBox && GameConstants.LeftCourtRect.Contains(pb))
				{
					return;
				}
			}

			// Non-serve returns always reach this line; serves reach it only if neither court
			// rectangle rejected them.
			bHumanPlayerReturnedTheBall = true;

            // Copies the return data into the player controller before the next transition calls
            // initChase.
            GameUtils.Set_Player_Info(playerController, returnEvent);
		}

		public override void exit()
		{
		    base.exit();
		    
		    EventRouter.Instance.RemoveListener<SquashEvents.Human_Returned_Ball>(onOpponentReturn);
		    rallyStatusIndicator.reset();
		}
	}

	public class BotReadyIdle: BotReady
	{
		private bool exitToAvoidCollisionWithOpponent;

		public BotReadyIdle(PlayerController playerController): base(playerController)
		{
			this.ID = BotActions.READYIDLE;
		}

		public override void enter()
		{
		    base.enter();
			
	        exitToAvoidCollisionWithOpponent = false;
	        EventRouter.Instance.AddListener<SquashEvents.Do_Avoidance>(onDoAvoidance);
		}

		public override Enum checkTransitions()
		{
			Enum readyStatus = base.checkTransitions();
			if(!readyStatus.Equals(ID))
			{
				return readyStatus;
			}

            // Set only by a Do_Avoidance event. AIUtils decides whether a move is really needed
            // and fills point through ref.
            if(exitToAvoidCollisionWithOpponent)
            {
                Vector2 point = Vector2.zero;
                if(AIUtils.IsAvoidanceRequired(playerController, ref point))
                {
                    playerController.runToPoint = point;
				    return BotActions.RUN_TO_POINT;
                }

            	// Cleared so that a single event does not keep triggering checks after avoidance
            	// proves unnecessary.
            	exitToAvoidCollisionWithOpponent = false;
            }

            return ID;
		}

		private void onDoAvoidance(SquashEvents.Do_Avoidance evt)
		{
		    exitToAvoidCollisionWithOpponent = true;
		}

	    protected override void setAnimationParams(Animator AnimatorComponent)
	    {
	        AnimatorComponent.SetBool("GetReady", true);
	    }

	    protected override void resetAnimationParams(Animator AnimatorComponent)
	    {
	        AnimatorComponent.SetBool("GetReady", false);
	    }

	    public override void OnAnimatorIKCallback(int layerIndex)
	    {
	        Vector3 point = PlayersParams.Instance.HumanKinematicRigidBody.transform.position;
	        // Looks at the human's position lifted to height 1, not at the feet.
	        point.y = 1;

	        playerController.AnimatorComponent.SetLookAtPosition(point);
	        // Eases the weight toward 1 each frame. For example, from 0 with Time.deltaTime *
	        // LookAtSmooth = 0.1 it becomes 0.1, then 0.19. exit resets it to 0.
	        playerController.LookWeight = Mathf.Lerp(playerController.LookWeight, 1, Time.deltaTime * GameConstants.LookAtSmooth);

	        playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
	    }

		public override void exit()
		{
		    base.exit();
		    
		    EventRouter.Instance.RemoveListener<SquashEvents.Do_Avoidance>(onDoAvoidance);

            playerController.LookWeight = 0;
		}
	}

	/// <summary>
	/// Inherits the ready checks, so a rally change or a human return interrupts the run. Otherwise
	/// the state goes back to READYIDLE when the target is reached.
	/// </summary>
	public class BotRunToPoint: BotReady
	{
		private SquashAICommon.RunToPointController runToPointController;
		public BotRunToPoint(PlayerController playerController): base(playerController)
		{
			this.ID = BotActions.RUN_TO_POINT;

			this.runToPointController = new SquashAICommon.RunToPointController(playerController);
		}

		public override void enter()
		{
		    base.enter();

			// This is the point BotReadyIdle stored before switching here.
			Vector2 point = playerController.runToPoint;

		    runToPointController.setupRun(point, GameConstants.PlayerRunToPointSpeed);
		}

		public override Enum checkTransitions()
		{
			Enum runToPointStatus = base.checkTransitions();
			if(!runToPointStatus.Equals(ID))
			{
				return runToPointStatus;
			}

		    if(runToPointController.reachedTargetPoint())
		    {
				return BotActions.READYIDLE;
		    }

			return ID;
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();

		 	// Steps the movement after base.FixedUpdate has gathered energy.
		 	runToPointController.Execute(); 
		}

		public override void Update()
		{
		}

	    protected override void setAnimationParams(Animator AnimatorComponent)
	    {
	        runToPointController.setAnimationParams(AnimatorComponent);
	    }

	    protected override void resetAnimationParams(Animator AnimatorComponent)
	    {
	        runToPointController.resetAnimationParams(AnimatorComponent);
	    }

	    public override void exit()
	    {
		    base.exit();

		    runToPointController.reset();
	    }
	}
}
