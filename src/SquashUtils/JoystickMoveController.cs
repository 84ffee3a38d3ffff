/*
 * Drives the human player from a virtual joystick. Update reads the stick, turns the kinematic
 * body to face the motion and picks a run mode. Move then advances the position, and the animation
 * methods set or clear the animator flag for the current mode. Update must run before Move each
 * frame, since Move uses the movement and isRunning values that Update stores.
 */
using UnityEngine;
using SquashUtils;
using SquashAICommon;

namespace SquashUtils{
	public class JoystickMoveController{
		HumanPlayerController humanPlayerController;
		AnimationParamController animParamController;
		private Vector3 movement = Vector3.zero;
		Joystick joystick;
		bool isRunning;

		private enum RunModes{
			READY = 0,
			RUN_FORWARD
		};

		RunModes runMode;
		/// <summary>
		/// Mode from the previous Update, compared with runMode to detect a change.
		/// </summary>
		RunModes runModePrev;

		public JoystickMoveController(HumanPlayerController humanPlayerController, Joystick joystick, AnimationParamController animParamController ){
			this.humanPlayerController = humanPlayerController;
			this.joystick = joystick;
			this.animParamController = animParamController;
		}

		public void init()
		{
			isRunning = false;
		}

		public void Update(){
			movement = InputUtils.GetMovementSpeed (joystick);
			if ( !movement.Equals(Vector3.zero) ) {
				Vector3 dest = humanPlayerController.KinematicRigidBody.position + movement;
				Vector2 dest2D = Vector2.zero; dest2D.Set (dest.x, dest.z);
				Vector2 src2D = Vector2.zero; src2D.Set (humanPlayerController.KinematicRigidBody.position.x, humanPlayerController.KinematicRigidBody.position.z);
				Vector2 dir = (dest2D - src2D).normalized;
				// Faces the player along the horizontal movement direction; when idle, the player
				// snaps to world forward instead.
				humanPlayerController.KinematicRigidBody.transform.forward = new Vector3 (dir.x, 0.0f, dir.y);
				runModePrev = runMode;
				runMode = RunModes.RUN_FORWARD;
				isRunning = true;
			} else {
				humanPlayerController.KinematicRigidBody.transform.forward = Vector3.forward;
				runModePrev = runMode;
				runMode = RunModes.READY;
				isRunning = false;
			}
			// On a mode change, the flag of the mode just left is cleared so the old mode's flag
			// does not stay set.
			if(runMode != runModePrev)
			{
				animParamController.init ();
				switch(runModePrev)
				{
				case RunModes.READY:
					humanPlayerController.AnimatorComponent.SetBool("GetReady",false);
					break;
				case RunModes.RUN_FORWARD:
					humanPlayerController.AnimatorComponent.SetBool ("DefendForward", false);
					break;
				}
			}
		}

		public void Move(){
			if ( isRunning ) {
				// Speed is scaled by frame time, so distance per second does not depend on frame
				// rate.
				humanPlayerController.KinematicRigidBody.position = humanPlayerController.KinematicRigidBody.position + movement * Time.deltaTime;
			}
		}

		public void setAnimationParams(Animator AnimatorComponent){
			switch(runMode)
			{
			case RunModes.READY:
				AnimatorComponent.SetBool("GetReady",true);
				break;
			case RunModes.RUN_FORWARD:
				AnimatorComponent.SetBool ("DefendForward", true);
				break;
			}
		}

		public void resetAnimationParams(Animator AnimatorComponent){
			switch(runMode)
			{
			case RunModes.READY:
				AnimatorComponent.SetBool("GetReady",false);
				break;
			case RunModes.RUN_FORWARD:
				AnimatorComponent.SetBool ("DefendForward", false);
				break;
			}
		}
	}
}
