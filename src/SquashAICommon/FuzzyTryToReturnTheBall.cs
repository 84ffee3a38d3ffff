/*
 * Plays the swing for returning the ball and tracks whether the ball is within hit range. Under
 * the DEFAULT chase strategy, enter waits for Ball_Hit_FrontWall before marking the return
 * possible and calling onAwake; other strategies do both at once. FixedUpdate starts the swing
 * animation once, after TimeToMoveHandsToHit has passed since enter and when animator layer 0 is
 * not in a transition. Subclasses provide onAwake and report range through onBallInHitRange and
 * onBallOutOFHitRange. The animation flags are kept here directly rather than through
 * AnimationParamController because the swing needs this delay.
 */
using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;

namespace SquashAICommon
{
	public abstract class FuzzyTryToReturnTheBall : FuSMState
	{
		//------------------- Input Parameters ------------------
		protected PlayerController playerController;
		/// <summary>
		/// Set and cleared only by the two range methods and by resetActivation.
		/// </summary>
		protected bool ballInRange=false;

		private float timeAtEnter;
		protected bool willTryToReturnTheBall=false;//---------------- it is activated by try to return the ball state when returnability conditions occur
		
		//------------------- Animation Parameters ------------------
		private bool resetAnimParams;
		/// <summary>
		/// shotAnimationStarted limits the swing to one start per enter. lookAtBall is set only for
		/// medium hits and gates both the head IK and the weight reset in exit.
		/// </summary>
		private bool shotAnimationStarted;
		private bool lookAtBall;

		//----------- Can Man Player Return The Ball or not ? - decides if valid to try or not - set during enter()
		protected bool canTryToReturnTheBall = true;

		/// <summary>
		/// Called once per entry, at the moment returning the ball becomes possible.
		/// </summary>
		protected abstract void onAwake();
		
		public FuzzyTryToReturnTheBall(PlayerController playerController, bool IsTriggerable)
			:base(IsTriggerable)
		{
			this.playerController = playerController;
			resetActivation();
		}
		
		public override void enter ()
		{
			this.resetAnimParams = false;
			this.shotAnimationStarted = false;
			this.lookAtBall = false;

			//-------------------------------- Wait for the ball to hit the front wall if chasing it there else perform the return state immediately
			if(playerController.CurrentPlayer_BallChaseStrategy == PlayerController.BallChaseStrategy.DEFAULT)
			{
				// exit removes this listener under the same strategy test, so the strategy must
				// not change between enter and exit.
				EventRouter.Instance.AddListener<Ball_Hit_FrontWall>(onCanTryToReturnTheBall);
			}else
			{
				willTryToReturnTheBall = true;
				onAwake();
			}

			// Start of the swing delay. For example, entering at time 10.0 with
			// TimeToMoveHandsToHit 0.3 starts the swing on the first FixedUpdate at or after 10.3
			// that is not in a transition.
			timeAtEnter = Time.time;
			// Restored on each entry; subclasses may clear it after checking whether a return is
			// valid.
			canTryToReturnTheBall = true;

		}
		
		public override void FixedUpdate ()
		{
			//-------------------------------- set animation params
			if( ( !this.shotAnimationStarted ) && ( !playerController.AnimatorComponent.IsInTransition(0) ) && 
			    ( ( Time.time - timeAtEnter ) >= playerController.chaseInitializer.TimeToMoveHandsToHit  )  )
			{
				this.setAnimationParams(playerController.AnimatorComponent);
				this.resetAnimParams = true;
				this.shotAnimationStarted = true;
			}
		}

		//------------------- methods having the strategy pattern logic ---------------
		private void setAnimationParams(Animator AnimatorComponent)
		{
			// A moving shot picks forehand or backhand, then a medium hit or a front hook; only
			// medium hits turn on the look-at. A standing shot picks the side and pose 0 to 2, and
			// any other index sets nothing.
			if(!playerController.chaseInitializer.ExecuteAStandingShot)
			{
				if(playerController.chaseInitializer.HitForehand)
				{
					if(!playerController.chaseInitializer.FrontHook)
					{
						AnimatorComponent.SetBool ("BallInRangeRightMediumHit", true);
						this.lookAtBall = true;
					}
					else
					{
						AnimatorComponent.SetBool ("BallInRangeRightFrontHook", true);
					}
				}else
				{
					if(!playerController.chaseInitializer.FrontHook)
					{
						AnimatorComponent.SetBool ("BallInRangeLeftMediumHit", true);
						this.lookAtBall = true;
					}
					else
					{
						AnimatorComponent.SetBool ("BallInRangeLeftFrontHook", true);
					}

				}
			}
			else
			{
				if(playerController.chaseInitializer.HitForehand)
				{
					switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
					{
					case 0:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight01", true);
						break;
					case 1:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight02", true);
						break;
					case 2:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight03", true);
						break;
					}
				}else
				{
					switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
					{
					case 0:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft01", true);
						break;
					case 1:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft02", true);
						break;
					case 2:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft03", true);
						break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Mirrors the choices in setAnimationParams and has to see the same chaseInitializer
		/// values to clear the bool that was set.
		/// </summary>
		private void resetAnimationParams(Animator AnimatorComponent)
		{
			if(!playerController.chaseInitializer.ExecuteAStandingShot)
			{
				if(playerController.chaseInitializer.HitForehand)
				{
					if(!playerController.chaseInitializer.FrontHook)
					{
						AnimatorComponent.SetBool ("BallInRangeRightMediumHit", false);
					}
					else
					{
						AnimatorComponent.SetBool ("BallInRangeRightFrontHook", false);
					}
				}else
				{
					if(!playerController.chaseInitializer.FrontHook)
					{
						AnimatorComponent.SetBool ("BallInRangeLeftMediumHit", false);
					}
					else
					{
						AnimatorComponent.SetBool ("BallInRangeLeftFrontHook", false);
					}
				}
			}
			else
			{
				if(playerController.chaseInitializer.HitForehand)
				{
					switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
					{
					case 0:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight01", false);
						break;
					case 1:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight02", false);
						break;
					case 2:
						AnimatorComponent.SetBool ("InPoseBallInRangeRight03", false);
						break;
					}
				}else
				{
					switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
					{
					case 0:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft01", false);
						break;
					case 1:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft02", false);
						break;
					case 2:
						AnimatorComponent.SetBool ("InPoseBallInRangeLeft03", false);
						break;
					}
				}
			}
		}
		
		private void onCanTryToReturnTheBall(Ball_Hit_FrontWall canTryToReturnEvent)
		{
			// The flag is set before onAwake so the subclass sees that the return is possible.
			willTryToReturnTheBall = true;
			this.onAwake();
		}

		protected void onBallInHitRange()
		{
			ballInRange = true;
			// Entering range switches the player's status to can-hit, and leaving range switches
			// it back to running.
			playerController.PlayercanHitTheBall();
		}

		protected void onBallOutOFHitRange()
		{
			ballInRange = false;
			playerController.PlayerisRunning();
		}

		//--------------- resetting properties in try to return state for reusability
		public override void resetActivation()
		{
			// Range and readiness clear here so a reused state starts fresh; the animation flags
			// are cleared in enter instead.
			base.resetActivation();
			ballInRange = false;
			willTryToReturnTheBall = false;
		}

		public override void OnAnimatorIKCallback(int layerIndex)
		{
			if(lookAtBall)
			{
				Vector3 lookAt = playerController.Ball.GetComponent<Rigidbody>().position; 
				lookAt.y = 1.0f;
				playerController.AnimatorComponent.SetLookAtPosition(lookAt);
				playerController.LookWeight = Mathf.Lerp (playerController.LookWeight, 1.0f, Time.deltaTime* GameConstants.LookAtSmooth);
				playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
			}
		}
		
		public override void exit () 
		{
			// Clears only if the swing actually started; leaving before the delay has passed
			// clears nothing.
			if(resetAnimParams)
			{
				resetAnimationParams(playerController.AnimatorComponent);
				resetAnimParams = false;
			}

			if(playerController.CurrentPlayer_BallChaseStrategy == PlayerController.BallChaseStrategy.DEFAULT)
			{
				EventRouter.Instance.RemoveListener<Ball_Hit_FrontWall>(onCanTryToReturnTheBall);
			}

			// Only medium hits raised the look weight, so only they reset it.
			if((lookAtBall))
			{
				playerController.LookWeight = 0.0f;
			}
		}
	}
}
