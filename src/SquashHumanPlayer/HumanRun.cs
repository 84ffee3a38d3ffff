/*
 * Runs the human player under on-screen joystick control. A JoystickMoveController built once in
 * the constructor handles movement, per-frame input and animation parameters. enter reinitialises
 * it, FixedUpdate moves it after the base step, and Update hands off to it without calling the
 * base Update.
 */
using UnityEngine;

namespace SquashHumanPlayer
{
    public class HumanRun : HumanReady
    {
        SquashUtils.JoystickMoveController joystickMoveController;

        public HumanRun(PlayerController playerController): 
        this(playerController, new DefaultBallHitResponseController(playerController))
        {
            
        }

        public HumanRun(PlayerController playerController, DefaultBallHitResponseController ballHitResponseController):
         base(playerController, ballHitResponseController)
        {
            this.ID = HumanActions.RUN;
            // humanPlayerController, joystick and animParamController come from the base, so the
            // base constructor must have set them before this line.
            joystickMoveController = new SquashUtils.JoystickMoveController(humanPlayerController, joystick, animParamController);
        }

        public override void enter()
        {
            base.enter();
            // The same controller object is reused across visits, so it is reinitialised on each
            // enter.
            joystickMoveController.init();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Movement follows the base FixedUpdate, so it runs in Unity's physics step.
            joystickMoveController.Move();
        }
        public override void Update()
        {
            // This replaces the base Update entirely; only the joystick controller's per-frame
            // work runs.
            joystickMoveController.Update();
        }

        protected override void setAnimationParams(Animator AnimatorComponent)
        {
            joystickMoveController.setAnimationParams(AnimatorComponent);
        }
        protected override void resetAnimationParams(Animator AnimatorComponent)
        {
            joystickMoveController.resetAnimationParams(AnimatorComponent);
        }
    }
}
