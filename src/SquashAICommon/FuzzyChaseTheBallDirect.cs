using UnityEngine;
using SquashGenerics;
using SquashEvents;
using AssemblyCSharp;
using SquashUtils;

namespace SquashAICommon
{
	/// <summary>
	/// Runs straight toward the predicted interception point, turning to face it and spending
	/// energy each step until Arrive reports arrival.
	/// </summary>
	public abstract class FuzzyChaseTheBallDirect : FuSMState
	{
		//------------------- Input Parameters ------------------
		protected PlayerController playerController;

		private bool bReverseMove;

		//------------------- Animation Parameters ------------------
		AnimationParamController animParamController;

		//------------------- Arrive Behaviour ------------------
		protected  Arrive arriveBehaviour = new Arrive();

		//------------------- Rotation Parameters ------------------
		private Quaternion targetRotation = Quaternion.identity;

		//------------------ Fire Event for Avoidance ---------------------------
		private bool bFireEvent = true;

		public FuzzyChaseTheBallDirect(PlayerController playerController, bool IsTriggerable)
			:base(IsTriggerable)
		{
			this.playerController = playerController;
			animParamController = new AnimationParamController(playerController.AnimatorComponent,setAnimationParams,resetAnimationParams);
			resetActivation();
		}

		public override void enter ()
		{
			animParamController.init();

			Vector3 direction = Vector3.zero;
			Vector2 playerCur2DPos = Vector2.zero;

			playerCur2DPos.Set(playerController.KinematicRigidBody.position.x,
						  playerController.KinematicRigidBody.position.z);

			// When already closer than the suitable approach distance the player backs up instead
			// of running forward, which picks the RunBackwards animation flag.
			if ( Vector2.Distance(playerCur2DPos,playerController.chaseInitializer.Pb_at_tIntercept) < playerController.chaseInitializer.SuitableApproachDistance )
			{
				bReverseMove = true;
			}
			else
			{
				bReverseMove = false;
			}

			// A zero direction when already at the point would make LookRotation invalid, so
			// rotation falls back to identity, which FixedUpdate treats as "do not rotate".
			Vector2 direction2D = (playerController.chaseInitializer.Pb_at_tIntercept - playerCur2DPos).normalized;
			direction.Set(direction2D.x,0.0f,direction2D.y);
			if(direction!=Vector3.zero)
			{
				targetRotation = Quaternion.LookRotation(direction, Vector3.up);
			}
			else
			{
				targetRotation = Quaternion.identity;
			}

			Vector2 net_dR = playerController.chaseInitializer.Pb_at_tIntercept - playerCur2DPos;
			// The run stops 0.7 units short of the ball point along the approach line, e.g. a 3
			// unit gap gives a 2.3 unit run, leaving room for the swing.
			Vector2 pb_to_pi  = net_dR.normalized * GameConstants.PlayerHitLength;
			Vector2 runActual = net_dR - pb_to_pi;

			// The chosen point and time are published per side so other logic can read where each
			// player will be.
			if(playerController is HumanPlayerController)
			{
				PlayersParams.Instance.setCurrentHumanInterceptionPoint(playerCur2DPos+runActual);
				PlayersParams.Instance.setCurrentHumanInterceptionTime(playerController.chaseInitializer.TimeToReach);
			}
			else
			{
				PlayersParams.Instance.setCurrentBotInterceptionPoint(playerCur2DPos+runActual);
				PlayersParams.Instance.setCurrentBotInterceptionTime(playerController.chaseInitializer.TimeToReach);
			}

			float runSpeedLimit = playerController.adjustEnergyAsPerLimitingPercentage();
			arriveBehaviour.Setup(playerController.KinematicRigidBody.position,
								  playerCur2DPos+runActual,
								  playerController.chaseInitializer.TimeToReach,
								  runSpeedLimit);

			//----------------------------------- Do Avoid ---------------------------
			bFireEvent = true;

			playerController.PlayerisRunning();
			EventRouter.Instance.AddListener<Forward_Run_Foot_Hit_Ground> (OnForwardRunFootHit_Ground);
		}

		//-------------------- chaseTheBall sub-state can be activated from another state or from its activations state itself
		//-------------------- this is the standard code to enter in such a state where the calculations may or may not have already been performed
		public override void enterWhileInactive()
		{
			// Waits for the indirect chase to finish; the listener removes itself after one
			// trigger.
			EventRouter.Instance.AddListener<Trigger_Direct_Chase>(OnTriggerDirectChase);
		}

		public override void FixedUpdate ()
		{
			if(bFireEvent)
			{
				EventRouter.Instance.Raise<Do_Avoidance>(new Do_Avoidance());
				bFireEvent = false;
			}

			animParamController.Update();

			if(targetRotation!=Quaternion.identity)
			{
				Quaternion rotationTarget = Quaternion.Lerp(playerController.KinematicRigidBody.transform.rotation,
				                                            targetRotation,
				                                            GameConstants.TurnSmoothing * Time.deltaTime);
				playerController.KinematicRigidBody.transform.rotation = rotationTarget;
			}

			if(!arriveBehaviour.Execute(playerController.KinematicRigidBody)) //--- arriveBehaviour.Execute called with all logic
			{
				playerController.expendEnergy(arriveBehaviour.currentRunV.magnitude);
			}
			else
			{
				// Arrival drops activation to zero so the fuzzy machine leaves this state.
				activationLevel = 0.0f;
			}
		}

		public override void Update()
		{

		}
		//-------------------- chaseTheBall sub-state can be activated from another state or from its activations state itself
		private void OnTriggerDirectChase(Trigger_Direct_Chase evt)
		{
			activationLevel = 1.0f;
			EventRouter.Instance.RemoveListener<Trigger_Direct_Chase>(OnTriggerDirectChase);
		}

		private void OnForwardRunFootHit_Ground(Forward_Run_Foot_Hit_Ground evt)
		{
			playerController.Forward_Run_Foot_Hit_Ground_Audio.Play ();
		}

		//------------------- methods having the strategy pattern logic ---------------
		private void setAnimationParams(Animator AnimatorComponent)
		{
			if(!bReverseMove) //--------------------------------------- For Normal Chase
			{
				AnimatorComponent.SetBool ("ChaseTheBallDirect", true);
			}else//--------------------------------------- For AI only to case to reach to position having the right shooting stance
			{
				AnimatorComponent.SetBool ("RunBackwards", true);
			}
		}


		private void resetAnimationParams(Animator AnimatorComponent)
		{
			if(!bReverseMove) //--------------------------------------- For Normal Chase
			{
				AnimatorComponent.SetBool ("ChaseTheBallDirect", false);
			}else//--------------------------------------- For AI only to case to reach to position having the right shooting stance
			{
				AnimatorComponent.SetBool ("RunBackwards", false);
			}
		}


		public override void exit () {
			animParamController.Reset();

			//-------------------- Do tde following if player or AI is chasing using the chasetheball sub-state only directly
			if(playerController.chaseInitializer.ExecuteAStandingShot)
			{

				EventRouter.Instance.Raise<Trigger_Hit_Pose>(new Trigger_Hit_Pose());
			}

			EventRouter.Instance.RemoveListener<Forward_Run_Foot_Hit_Ground> (OnForwardRunFootHit_Ground);

		}
	}
}
