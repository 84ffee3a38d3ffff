/*
 * Plans and drives a player's run to a point on the court floor. setupRun must come first: it
 * clears the arrival flag, hands the start, the target and a run time to an Arrive steering
 * behaviour, and sorts the heading into one of six movement kinds. The movement kind fixes the
 * body's facing and which animator flag is used. Execute is then called repeatedly to step Arrive
 * until it reports arrival, which calls Abort. setAnimationParams and resetAnimationParams toggle
 * the flag for the chosen kind, and reset restores the animator speed if the run was cut short.
 */
using SquashGenerics;
using UnityEngine;
using AssemblyCSharp;

namespace SquashAICommon
{
    public class RunToPointController
    {
        private PlayerController playerController;
        /// <summary>
        /// Set true by Abort, either on arrival or when the run is cancelled from outside; only
        /// setupRun clears it.
        /// </summary>
        private bool bReachedTargetPoint;

        /// <summary>
        /// Movement kinds a heading is sorted into; each kind maps to one animator bool in
        /// setAnimationParams.
        /// </summary>
        private enum DefenseRanges
        {
            LEFT,
            RIGHT,
            FORWARD,
            BACK,
            LEFT_BACK,
            RIGHT_BACK
        }

        /// <summary>
        /// Until setupRun runs, this holds the enum default, LEFT.
        /// </summary>
        private DefenseRanges runDestination;

        private Arrive arriveBehaviour = new Arrive();

        public RunToPointController(PlayerController playerController)
        {
            this.playerController = playerController;
        }

        public void setupRun(Vector2 target, float runSpeed)
        {
            bReachedTargetPoint = false;

            // Positions are compared in the XZ plane, so world z becomes the vector's y.
            var dist = Vector2.zero;
            dist.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);
            dist = target - dist;
            // Time to cover the straight-line distance at the requested speed; for example, 6
            // units at 4 units/s gives 1.5 s.
            var runTime = dist.magnitude / runSpeed;

            arriveBehaviour.Setup(playerController.KinematicRigidBody.position, target, runTime, GameConstants.MaxPlayerRunToPointSpeed);

            var current = Vector2.zero;
            current.Set(playerController.KinematicRigidBody.position.x, playerController.KinematicRigidBody.position.z);
            var direction = (target - current).normalized;
            // The +x unit axis, the reference direction the heading angle is measured from.
            var xAxis = Vector2.zero;
            xAxis.Set(1, 0);
            var dot = Vector2.Dot(xAxis, direction);
    
            var newAngle = 0f;
            // Acos alone only yields 0 to 180 degrees. Here the cross product's z equals
            // direction.y, so a negative value marks a heading below the x axis, which is mirrored
            // into 180 to 360. Example: direction (0,-1) has dot 0 and acos 90, and z is -1, so
            // the angle is 270. A target at the current position gives a zero direction and an
            // angle of 90.
            if (Vector3.Cross(xAxis, direction).z < 0)
            {
                newAngle = 360f - (Mathf.Acos(dot) * Mathf.Rad2Deg);
            }
            else
            {
                newAngle = Mathf.Acos(dot) * Mathf.Rad2Deg;
            }

            // Ranges are tested in this order and the first match wins, so where ranges overlap,
            // the earlier kind is chosen. All four hop kinds keep the body facing world +z.
            if (newAngle >= GameConstants.LeftHopRange[0] && newAngle < GameConstants.LeftHopRange[1])
            {
                runDestination = DefenseRanges.LEFT;
                playerController.KinematicRigidBody.transform.forward = Vector3.forward;
            }
            else if (newAngle >= GameConstants.LeftBackHopRange[0] && newAngle < GameConstants.LeftBackHopRange[1])
            {
                runDestination = DefenseRanges.LEFT_BACK;
                playerController.KinematicRigidBody.transform.forward = Vector3.forward;
            }
            else if ((newAngle >= GameConstants.RightHopRange[0] && newAngle < 360f) ||
                     (newAngle >= 0f && newAngle < GameConstants.RightHopRange[1]))
            {
                runDestination = DefenseRanges.RIGHT;
                playerController.KinematicRigidBody.transform.forward = Vector3.forward;
            }
            else if (newAngle >= GameConstants.RightBackHopRange[0] && newAngle < GameConstants.RightBackHopRange[1])
            {
                runDestination = DefenseRanges.RIGHT_BACK;
                playerController.KinematicRigidBody.transform.forward = Vector3.forward;
            }
            else if (newAngle >= GameConstants.ForwardRunRange[0] && newAngle < GameConstants.ForwardRunRange[1])
            {
                runDestination = DefenseRanges.FORWARD;
                // Only a forward run turns the body to face its direction of travel.
                playerController.KinematicRigidBody.transform.forward = new Vector3(direction.x, 0, direction.y);
            }
            else
            {
                // Fallback for any angle no range caught; the facing is left as it was.
                runDestination = DefenseRanges.BACK;
            }
        }

        public void Execute()
        {
            // A true return from Arrive.Execute is treated as arrival.
            if (!arriveBehaviour.Execute(playerController.KinematicRigidBody))
            {
                switch (runDestination)
                {
                   case DefenseRanges.LEFT:
                   case DefenseRanges.RIGHT:
                   case DefenseRanges.LEFT_BACK:
                   case DefenseRanges.RIGHT_BACK:
                    // Scales hop playback with the current run speed; for example, a velocity of 3
                    // units/s gives an animator speed of 2. Forward and back runs keep whatever
                    // speed the animator already had.
                    playerController.AnimatorComponent.speed = arriveBehaviour.currentRunV.magnitude/1.5f;
                   break;
                }
            }
            else
            {
                Abort();
            }
        }

        /// <summary>
        /// Marks the run finished and restores normal animator speed, undoing the scaling done in
        /// Execute.
        /// </summary>
        public void Abort()
        {
            bReachedTargetPoint = true;
            playerController.AnimatorComponent.speed = 1.0f;
        }

        public bool reachedTargetPoint()
        {
            return bReachedTargetPoint;
        }

        /// <summary>
        /// Raises the animator bool that matches runDestination, so it must follow setupRun.
        /// resetAnimationParams clears the same bool, which only works if runDestination has not
        /// changed in between.
        /// </summary>
        public void setAnimationParams(Animator AnimatorComponent)
        {
            switch (runDestination)
            {
                case DefenseRanges.LEFT:
                    AnimatorComponent.SetBool("HopLeft", true);
                    break;

                case DefenseRanges.RIGHT:
                    AnimatorComponent.SetBool("HopRight", true);
                    break;

                case DefenseRanges.FORWARD:
                    AnimatorComponent.SetBool("DefendForward", true);
                    break;

                case DefenseRanges.BACK:
                    AnimatorComponent.SetBool("DefendBackward", true);
                    break;

                case DefenseRanges.LEFT_BACK:
                    AnimatorComponent.SetBool("HopLeftToBack", true);
                    break;

                case DefenseRanges.RIGHT_BACK:
                    AnimatorComponent.SetBool("HopRightToBack", true);
                    break;
            }
        }

        public void resetAnimationParams(Animator AnimatorComponent)
        {
            switch (runDestination)
            {
                case DefenseRanges.LEFT:
                    AnimatorComponent.SetBool("HopLeft", false);
                    break;

                case DefenseRanges.RIGHT:
                    AnimatorComponent.SetBool("HopRight", false);
                    break;

                case DefenseRanges.FORWARD:
                    AnimatorComponent.SetBool("DefendForward", false);
                    break;

                case DefenseRanges.BACK:
                    AnimatorComponent.SetBool("DefendBackward", false);
                    break;

                case DefenseRanges.LEFT_BACK:
                    AnimatorComponent.SetBool("HopLeftToBack", false);
                    break;

                case DefenseRanges.RIGHT_BACK:
                    AnimatorComponent.SetBool("HopRightToBack", false);
                    break;
            }
        }

        public void reset()
        {
            // After Abort the speed is already 1, so only an unfinished run needs restoring.
            if(!bReachedTargetPoint)
                playerController.AnimatorComponent.speed = 1.0f;
        }
    }
}
