/*
 * Runs the first leg of a two-leg chase, along z only, to the intercept's z at the player's
 * current x. It splits TimeToReach between the two legs in proportion to dX and dZ and uses the z
 * share for the Arrive run. FixedUpdate moves the body and spends energy until Arrive reports
 * arrival, and then drops activation to zero. exit snaps the body onto the leg's end point, hands
 * the x share back through TimeToReach and raises Trigger_Direct_Chase, which the direct chase
 * state listens for to run the second leg.
 */
using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;
using SquashUtils;

namespace SquashAICommon
{
	public abstract class FuzzyChaseTheBallInDirect : FuSMState
	{
		//------------------- Input Parameters ------------------
		protected PlayerController playerController;


		/// <summary>
		/// These are the two shares of TimeToReach: tZ for this leg and tX for the following direct
		/// leg.
		/// </summary>
		private float tZ,tX;

		//------------------- Animation Parameters ------------------
		AnimationParamController animParamController;
		
		//------------------- Arrive Behaviour ------------------
		Arrive arriveBehaviour = new Arrive();
		
		//------------------- Rotation Parameters ------------------
		Vector2 runToPoint = Vector2.zero;
		Quaternion targetRotation = Quaternion.identity;

		//------------------ Fire Event for Avoidance ---------------------------
		private bool bFireEvent = true;
		
		public FuzzyChaseTheBallInDirect(PlayerController playerController, bool IsTriggerable)
			:base(IsTriggerable)
		{
			this.playerController = playerController;
			animParamController = new AnimationParamController(playerController.AnimatorComponent,setAnimationParams,resetAnimationParams);
			resetActivation();
		}
		
		public override void enter ()
		{
			animParamController.init();
			
			// Vector2.y holds world z here, as the position set in exit shows.
			runToPoint.Set(playerController.KinematicRigidBody.position.x, playerController.chaseInitializer.Pb_at_tIntercept.y);
			
			// common is the combined distance per second, so each share equals
			// TimeToReach·d/(dX+dZ). For example, dX=2, dZ=6 and TimeToReach=2 give common=4,
			// tX=0.5 and tZ=1.5. If dX+dZ is zero, both shares come out NaN.
			float common = ( playerController.chaseInitializer.dX + playerController.chaseInitializer.dZ ) / playerController.chaseInitializer.TimeToReach;
			
			tX = playerController.chaseInitializer.dX / common;
			tZ = playerController.chaseInitializer.dZ / common;
			
			if(playerController is HumanPlayerController)
			{
				PlayersParams.Instance.setCurrentHumanInterceptionPoint(runToPoint);
				// Only the time of this leg is published, not the full TimeToReach.
				PlayersParams.Instance.setCurrentHumanInterceptionTime(tZ);
			}
			else
			{
				PlayersParams.Instance.setCurrentBotInterceptionPoint(runToPoint);
				PlayersParams.Instance.setCurrentBotInterceptionTime(tZ);
			}
			
			float runSpeedLimit = playerController.adjustEnergyAsPerLimitingPercentage();
			arriveBehaviour.Setup(playerController.KinematicRigidBody.position,
			                      runToPoint,
			                      tZ,
			                      runSpeedLimit);
			
			//----------------------------------- Do Avoid ---------------------------
			bFireEvent = true;
			
			playerController.PlayerisRunning();
		}
		
		public override void FixedUpdate ()
		{
			if(bFireEvent)
			{
				EventRouter.Instance.Raise<Do_Avoidance>(new Do_Avoidance());
				bFireEvent = false;
			}

			animParamController.Update();
			
			// A true result from Execute means the run has arrived; zero activation lets the state
			// machine leave this state.
			if(!arriveBehaviour.Execute(playerController.KinematicRigidBody)) //--- arriveBehaviour.Execute called with all logic
			{
				playerController.expendEnergy(arriveBehaviour.currentRunV.magnitude);
			}
			else
			{
				activationLevel = 0.0f;
			}
		}
		
		public override void Update()
		{
			
		}
		
		//------------------- methods having the strategy pattern logic ---------------
		private void setAnimationParams(Animator AnimatorComponent)
		{
			// With HitForehand the player backs off facing right, otherwise facing left;
			// resetAnimationParams has to read the same flag to clear the same bool.
			if(playerController.chaseInitializer.HitForehand)
			{
				AnimatorComponent.SetBool ("RunBackwardsFacingRight", true);
			}else
			{
				AnimatorComponent.SetBool ("RunBackwardsFacingLeft", true);
			}
		}
		
		
		private void resetAnimationParams(Animator AnimatorComponent)
		{
			if(playerController.chaseInitializer.HitForehand)
			{
				AnimatorComponent.SetBool ("RunBackwardsFacingRight", false);
			}else
			{
				AnimatorComponent.SetBool ("RunBackwardsFacingLeft", false);
			}
		}

		/// <summary>
		/// Turns the head toward the ball at a fixed height of 1. The weight eases toward 1; for
		/// example, a step factor of 0.1 gives 0, 0.1, 0.19 over successive frames.
		/// </summary>
		public override void OnAnimatorIKCallback(int layerIndex)
		{
			Vector3 lookAt = playerController.Ball.GetComponent<Rigidbody>().position; 
			lookAt.y = 1.0f;
			playerController.AnimatorComponent.SetLookAtPosition(lookAt);
			playerController.LookWeight = Mathf.Lerp (playerController.LookWeight, 1.0f, Time.deltaTime* GameConstants.LookAtSmooth);
			playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
		}

		
		public override void exit () {
			playerController.chaseInitializer.TimeToReach = tX;
			// Snaps to the leg's end point so the direct leg starts exactly where it was planned,
			// keeping the current height.
			playerController.KinematicRigidBody.position = new Vector3 (runToPoint.x,playerController.KinematicRigidBody.position.y,runToPoint.y);
			// Must come after TimeToReach is set, since the direct chase state reads it when it
			// starts.
			EventRouter.Instance.Raise<Trigger_Direct_Chase>(new Trigger_Direct_Chase());
			
			animParamController.Reset();

			// Returns the look weight to zero so the next look-at starts easing from nothing.
			playerController.LookWeight = 0.0f;
		}
	}
}
