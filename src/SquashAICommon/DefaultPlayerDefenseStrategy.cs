/*
 * Sends a player to a ready point on the side of the court away from the ball's bounce indicator,
 * and moves that point when avoidance is requested. init picks the target, subscribes to
 * Do_Avoidance and starts a RunToPointController run. Execute steps that run on each call, and
 * hasPlayerReachedReadyPoint may swap in a safe point once, on the first arrival. Every change of
 * target resets and re-inits the shared AnimationParamController so the run animation starts
 * again, and reset has to be called to remove the event listener.
 */
using System;
using UnityEngine;
using SquashGenerics;
using SquashAICommon;
using SquashUtils;
using SquashEvents;
using AssemblyCSharp;

namespace SquashAICommon
{
	public class DefaultPlayerDefenseStrategy : IPlayerDefenseStrategy
	{
		protected PlayerController playerController;

		private AnimationParamController animParamController;

		//--------------------- members required for running to the ready point --------------
		protected		 Vector2 runTarget = Vector2.zero;
		protected 		 RunToPointController runToPointController;
		private 		 bool bReachedTargetPoint;
		protected 		 bool bTriggerGetOutOfTheWayOfOpponent = true;

		public DefaultPlayerDefenseStrategy(PlayerController playerController, AnimationParamController animParamController)
		{
			this.playerController = playerController;
			this.animParamController = animParamController;
			runToPointController = new RunToPointController(playerController);
		}

		public virtual void init()
		{
			// A bounce indicator right of court center (larger x) sends the player to the left hop
			// point, otherwise to the right one; only x and z become the 2D target.
			if(playerController.BouncePointIndicator.transform.position.x > GameConstants.CourtCenterX)
			{
				runTarget.Set(GameConstants.LeftHopPoint.x,GameConstants.LeftHopPoint.z);
			}
			else
			{
				runTarget.Set(GameConstants.RightHopPoint.x,GameConstants.RightHopPoint.z);
			}

			// Matched by the RemoveListener in reset.
			EventRouter.Instance.AddListener<Do_Avoidance> (onDoAvoidance);

			bTriggerGetOutOfTheWayOfOpponent = true;
			runToPointController.setupRun(runTarget, GameConstants.PlayerRunToPointSpeed);
			// The run is set up first, so that setNewTargetToRun replaces it only when
			// SetupAvoidance returns a different point.
			resetRunTargetIfRequired();

		}

		private void setNewTargetToRun(Vector2 newTarget)
		{
			runTarget = newTarget;
			// The speed goes back to 1 in case the animator was paused. The old parameters are
			// cleared before the new run, and init comes last so the next
			// AnimationParamController.Update sets them again.
			playerController.AnimatorComponent.speed = 1.0f;
			animParamController.Reset ();
			runToPointController.setupRun(runTarget, GameConstants.PlayerRunToPointSpeed);
			animParamController.init ();
		}

		public virtual void Execute()
		{
			runToPointController.Execute();
		}
		public virtual bool hasPlayerReachedReadyPoint()
		{
			bReachedTargetPoint = runToPointController.reachedTargetPoint();

			// This runs once per init, because the trigger flag is cleared after the first arrival
			// whether or not a safe point was found. Choosing a new point returns false so the
			// caller keeps running.
			if(bReachedTargetPoint && bTriggerGetOutOfTheWayOfOpponent)
			{
				Vector2 updatedTargetPoint = Vector2.zero;
				if( AIUtils.RunToSafePoint(playerController,ref updatedTargetPoint) )
				{
					setNewTargetToRun(updatedTargetPoint);
					bReachedTargetPoint = false;
				}
				bTriggerGetOutOfTheWayOfOpponent = false;
			}

			return bReachedTargetPoint;
		}

		protected void resetRunTargetIfRequired()
		{
			Vector2 safeRunTarget = AIUtils.SetupAvoidance(playerController,runTarget);
			// Equals compares the components exactly, so any change in the returned point causes a
			// retarget.
			if(!safeRunTarget.Equals(runTarget))
			{
				setNewTargetToRun(safeRunTarget);
			}
		}

		protected void onDoAvoidance(Do_Avoidance evt)
		{
			resetRunTargetIfRequired();
		}

		public virtual void setAnimationParams(Animator AnimatorComponent)
		{
			runToPointController.setAnimationParams(AnimatorComponent);
		}

		public virtual void resetAnimationParams(Animator AnimatorComponent)
		{
			runToPointController.resetAnimationParams(AnimatorComponent);
		}
		public virtual void reset()
		{
			runToPointController.reset();
			EventRouter.Instance.RemoveListener<Do_Avoidance>(onDoAvoidance);
		}
	}
}
