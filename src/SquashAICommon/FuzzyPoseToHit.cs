/*
 * Holds a player in one of three standing hit poses, chosen by side and pose index, while waiting
 * to swing. While inactive it listens for Trigger_Hit_Pose, which the direct chase raises on exit
 * for a standing shot, and that event raises activation to 1. enter marks the state as entered and
 * re-arms the animation controller; FixedUpdate then sets the pose parameter once and lets the
 * player gather energy. resetActivation removes the trigger listener only when the state was not
 * entered, because an entered state already removed it in OnTriggerHitPose.
 */
using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;

namespace SquashAICommon
{
	public abstract class FuzzyPoseToHit : FuSMState
	{
		//------------------- Input Parameters ------------------
		protected PlayerController playerController;
		
		
		//------------------- Animation Parameters ------------------
		AnimationParamController animParamController;

		/// <summary>
		/// Set false when the state begins waiting and true on enter; resetActivation uses it to
		/// decide whether a listener may still be registered.
		/// </summary>
		private bool bActivated=false;
		
		public FuzzyPoseToHit(PlayerController playerController, bool IsTriggerable)
			:base(IsTriggerable)
		{
			this.playerController = playerController;
			animParamController = new AnimationParamController(playerController.AnimatorComponent,setAnimationParams,resetAnimationParams);
			resetActivation();
		}
		
		public override void enter ()
		{
			bActivated=true;
			animParamController.init();
		}
		//-------------------- chaseTheBall sub-state can be activated from another state or from its activations state itself
		public override void enterWhileInactive()
		{
			bActivated=false;
			EventRouter.Instance.AddListener<Trigger_Hit_Pose>(OnTriggerHitPose);
		}

		public override void FixedUpdate ()
		{
			animParamController.Update();
			// Posing restores energy on every physics step, unlike the chase states, which spend
			// it.
			playerController.gatherEnergy();
		}
		
		public override void Update()
		{
			
		}
		private void OnTriggerHitPose(Trigger_Hit_Pose evt)
		{
			// A trigger fires once: the handler removes itself, so a new enterWhileInactive is
			// needed to listen again.
			activationLevel = 1.0f;
			EventRouter.Instance.RemoveListener<Trigger_Hit_Pose>(OnTriggerHitPose);
		}
		//------------------- methods having the strategy pattern logic ---------------
		private void setAnimationParams(Animator AnimatorComponent)
		{
			if(playerController.chaseInitializer.HitForehand)
			{
				// Pose indexes 0, 1 and 2 map to Pose01 to Pose03. Any other value sets no
				// parameter, but the controller still records the parameters as set.
				switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
				{
				case 0:
					AnimatorComponent.SetBool ("RightPose01", true);
					break;
				case 1:
					AnimatorComponent.SetBool ("RightPose02", true);
					break;
				case 2:
					AnimatorComponent.SetBool ("RightPose03", true);
					break;
				}
			}else
			{
				switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
				{
				case 0:
					AnimatorComponent.SetBool ("LeftPose01", true);
					break;
				case 1:
					AnimatorComponent.SetBool ("LeftPose02", true);
					break;
				case 2:
					AnimatorComponent.SetBool ("LeftPose03", true);
					break;
				}
			}
		}
		
		
		/// <summary>
		/// Has to see the same HitForehand and pose index as the set call; if either changes in
		/// between, a different bool is cleared and the first stays true.
		/// </summary>
		private void resetAnimationParams(Animator AnimatorComponent)
		{
			if(playerController.chaseInitializer.HitForehand)
			{
				switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
				{
				case 0:
					AnimatorComponent.SetBool ("RightPose01", false);
					break;
				case 1:
					AnimatorComponent.SetBool ("RightPose02", false);
					break;
				case 2:
					AnimatorComponent.SetBool ("RightPose03", false);
					break;
				}
			}else
			{
				switch(playerController.chaseInitializer.ExecuteAStandingShotInPoseN)
				{
				case 0:
					AnimatorComponent.SetBool ("LeftPose01", false);
					break;
				case 1:
					AnimatorComponent.SetBool ("LeftPose02", false);
					break;
				case 2:
					AnimatorComponent.SetBool ("LeftPose03", false);
					break;
				}
			}
		}

		//-------------------- chaseTheBall sub-state can be activated from another state or from its activations state itself
		public override void resetActivation()
		{
			base.resetActivation();
			// Cleared by enterWhileInactive, so this removes a listener that never fired.
			if(!bActivated)
			{
				EventRouter.Instance.RemoveListener<Trigger_Hit_Pose>(OnTriggerHitPose);
			}
		}

		/// <summary>
		/// Head look-at toward the ball at height 1; the weight eases toward 1 at the LookAtSmooth
		/// rate.
		/// </summary>
		public override void OnAnimatorIKCallback(int layerIndex)
		{
			Vector3 lookAt = playerController.Ball.GetComponent<Rigidbody>().position; 
			lookAt.y = 1.0f;
			playerController.AnimatorComponent.SetLookAtPosition(lookAt);
			playerController.LookWeight = Mathf.Lerp (playerController.LookWeight, 1.0f, Time.deltaTime* GameConstants.LookAtSmooth);
			playerController.AnimatorComponent.SetLookAtWeight(playerController.LookWeight);
		}
		
		public override void exit () 
		{
			animParamController.Reset();

			// Resets the eased weight so a later look-at starts from zero.
			playerController.LookWeight = 0.0f;
		}
	}
}
